/*
 * Picks and builds the enemy for the current stage from master data. The stage count is folded
 * into stages 1 to 300 of the encounter table, whose monster id list gives five ordinary enemies
 * and, sixth, the boss. Model prefabs come from Resources and are cached by model name, so a model
 * is loaded once whether it is preloaded or first needed when an enemy is built.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 敵モデルの読み込みと、現在の敵キャラクターの生成
/// </summary>
public class CharacterManager : Singleton<CharacterManager>
{
	private Dictionary<string, GameObject> models = new Dictionary<string, GameObject>();

	/// <summary>
	/// 現在のステージに出るモデルを1フレームに1体ずつ読み込み、終わったら初期化終了にする
	/// </summary>
	public void ModelPreloadSplit()
	{
		StartCoroutine(Preload(GetEncount()._monsterIdList));
	}

	private IEnumerator Preload(List<int> monsterIdList)
	{
		foreach (int id in monsterIdList)
		{
			LoadModel(GetMonster(id));
			yield return null;
		}
		GameManager.getInstance().isInitEnd = false;
	}

	/// <summary>
	/// 現在の敵。1〜10体目はステージの最初の5体から抽選、ボス（11体目）は6番目
	/// </summary>
	public CharacterTmp GetCharacterData()
	{
		List<int> monsterIdList = GetEncount()._monsterIdList;
		// A _zakoCount of 11 takes index 5, and any other count draws index 0 to 4, since the
		// integer Random.Range leaves out its upper bound; the id list needs at least six entries.
		int monsterId = GameManager._enemyStatus._zakoCount == 11 ? monsterIdList[5] : monsterIdList[UnityEngine.Random.Range(0, 5)];
		MonsterMaster master = GetMonster(monsterId);

		GameObject root = new GameObject("Character_" + master._modelName);
		CharacterTmp character = root.AddComponent<CharacterTmp>();
		character._modelRoot = root;
		character._monsterId = monsterId;
		// The cached prefab is cloned, so each call gets a fresh model under a new root and the
		// cache entry stays untouched.
		GameObject model = Instantiate(LoadModel(master));
		model.transform.SetParent(root.transform, false);
		return character;
	}

	private EncountMaster GetEncount()
	{
		// 301ステージ以降は1〜300の行を繰り返す
		int stage = (GameManager._enemyStatus._stageCount - 1) % 300 + 1;
		// First throws when no row has this stage.
		return ConstGameData.getInstance().constdata.encountMasterList.First(c => c._stage == stage);
	}

	private MonsterMaster GetMonster(int monsterId)
	{
		// First throws when no monster has this id.
		return ConstGameData.getInstance().constdata.monsterMasterList.First(c => c._id == monsterId);
	}

	private GameObject LoadModel(MonsterMaster master)
	{
		GameObject model;
		// Monsters that share a model name share one load; a name that Resources cannot find is
		// cached as null as well.
		if (!models.TryGetValue(master._modelName, out model))
		{
			model = Resources.Load<GameObject>("Models/" + master._modelName);
			models[master._modelName] = model;
		}
		return model;
	}
}
