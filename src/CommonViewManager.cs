/*
 * Runs the battle screen's shared display each frame: it redraws the stage number when it changes,
 * and it collects the gold stored while suspended when that flag is set. Each unlocked ally gets
 * one endless coroutine that throws a projectile every interval while taps are enabled and the
 * enemy is alive. Start registers the unlock callback and then starts loops for allies that are
 * already unlocked; the id set keeps both paths from starting a second loop for one ally.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// バトル画面の共通表示：アライの攻撃演出、ステージ表示、サスペンド中に貯まったゴールドの受け取り
/// </summary>
public class CommonViewManager : Singleton<CommonViewManager>
{
	// アライの弾とエフェクトを置くレイヤー
	[SerializeField]
	private GameObject allyEffectDisp;
	// アライの弾
	[SerializeField]
	private GameObject prefAllyAttack;
	[SerializeField]
	private StageProgressController stageProgress;
	// デバッグ用：アライの攻撃範囲を表示する
	[SerializeField]
	private bool isDispAllyAttackArea;
	// 広告（作り直さない。持っていれば消すだけ）
	[SerializeField]
	private GameObject chartBoost;
	// アライが弾を投げる間隔（秒）
	[SerializeField]
	private float allyAttackInterval = 2.0f;

	private HashSet<int> attackAllyList = new HashSet<int>();
	/// <summary>
	/// Starts at -1 so that the first Update draws the stage.
	/// </summary>
	private int dispStage = -1;

	void Start()
	{
		GameManager._allyUnlockCallback = OnAllyUnlock;
		foreach (AllyStatus status in GameManager._allyStatus._allyList.Where(c => c._isUnlock))
		{
			OnAllyUnlock(status._master._id);
		}
	}

	void Update()
	{
		if (dispStage != GameManager._enemyStatus._stageCount)
		{
			dispStage = GameManager._enemyStatus._stageCount;
			// Pads to three digits: stage 7 shows 007, and 1000 or more shows every digit.
			stageProgress.SetValue(dispStage.ToString("000"));
		}

		if (GameManager._suspendStatus._isSuspendGoldGet)
		{
			SingletonMonoBehaviour<GameManager>.getInstance().GetSuspendGold();
			TutorialManager.Instance.Execute(TutorialFlag.TUTORIAL_TYPE.SUSPEND_GOLD);
		}
	}

	private void OnAllyUnlock(int allyId)
	{
		// Each ally throws from one loop only, however often it is reported.
		if (attackAllyList.Add(allyId))
		{
			StartCoroutine(AllyAttack(allyId));
		}
	}

	/// <summary>
	/// 戦闘中、アライが一定間隔で弾を投げる
	/// </summary>
	private IEnumerator AllyAttack(int allyId)
	{
		// 投げるタイミングをアライごとにずらす
		yield return new WaitForSeconds(allyAttackInterval * allyId / 20f);
		// The first throw comes after interval × id / 20 seconds, for example 0.5 s for ally 5
		// with the default of 2 s, and then one comes every interval.
		while (true)
		{
			if (SingletonMonoBehaviour<GameManager>.getInstance().isTapEnable && !GameManager._enemyStatus._status._isDead)
			{
				GameObject obj = Instantiate(prefAllyAttack);
				obj.transform.SetParent(allyEffectDisp.transform, false);
				// Allies sit 50 units apart around x = 0, so ally 10 is at -25 and ally 11 at +25,
				// all at y -600.
				obj.transform.localPosition = new Vector3((allyId - 10.5f) * 50f, -600f, 0f);
				obj.GetComponent<Image>().sprite = Singleton<ImageManager>.Instance.AllyIcon[allyId];
				obj.GetComponent<AllyAttackController>().SetAllyId(allyId);
			}
			yield return new WaitForSeconds(allyAttackInterval);
		}
	}

	public GameObject GetAllyEffectDisp()
	{
		return allyEffectDisp;
	}

	public bool IsDispAllyAttackArea()
	{
		return isDispAllyAttackArea;
	}

	/// <summary>
	/// UIは高さ1920を基準に作られている
	/// </summary>
	public float GetScreenScale()
	{
		// Example: a screen 960 pixels high gives 0.5.
		return (float)Screen.height / 1920;
	}

	public void ChartBoostDestroy()
	{
		if (chartBoost != null)
		{
			Destroy(chartBoost);
			// Clearing the field makes any later call do nothing.
			chartBoost = null;
		}
	}
}
