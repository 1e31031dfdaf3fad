/*
 * Holds the game's tuning constants as scaled integers in a serialized name-to-long table, and
 * caches the master lists that other singletons build. CSV text enters through setCsvData, which
 * passes each name and value pair to setData to be scaled and stored. When every line is read,
 * LoadTableData clears the cached lists and rebuilds them in a fixed order by calling each data
 * singleton's InitTableDataList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

[CreateAssetMenu(menuName="ScriptableObject/ConstGameData", fileName="ConstGameData")]
public class ConstGameDataObject : ScriptableObject {

	/// <summary>
	/// マスターデータテーブル
	/// </summary>
	/// <value>The player data master list.</value>
	[SerializeField]
	public List<PlayerDataMaster> playerDataMasterList;
	[SerializeField]
	public List<CharacterStageMaster> characterStageMasterList;
	[SerializeField]
	public List<WeaponDataMaster> weaponDataMasterList;
	[SerializeField]
	public List<AllyDataMaster> allyDataMasterList;
	[SerializeField]
	public List<PlayerSkillDataMaster> playerSkillDataMasterList;
	[SerializeField]
	public List<OrbDataMaster> orbDataMasterList;
	[SerializeField]
	public List<AllySkillMaster> allySkillMasterList;
	[SerializeField]
	public List<EncountMaster> encountMasterList;
	[SerializeField]
	public List<MonsterMaster> monsterMasterList;

	/// <summary>
	/// Number of fractional digits setData keeps when it scales a value.
	/// </summary>
	[SerializeField, Header("定数倍率")]
	public int magnification = 4;
	[SerializeField]
	private ConstGameTable dataTable = new ConstGameTable();

	/// <summary>
	/// Returns the scaled integer that setData stored under name, not the original decimal text.
	/// </summary>
	public long getData(string name){
		return dataTable.GetTable()[name];
	}

	/// <summary>
	/// Multiplies value by ten to the power of magnification by moving digits rather than using
	/// floating point. With magnification 4: "1.5" becomes "15" plus three padding zeros, giving
	/// 15000. "2.123456" keeps only "1234", giving 21234, and the rest is cut off. "3" becomes
	/// 30000.
	/// </summary>
	public void setData(string name, string value){
		var v = value.Split('.');
		var tmp = magnification;
		if(v.Length >= 2){
			int l = v[1].Length;
			for(int i=0; i<magnification && i<l; ++i){
				v[0] += v[1].Substring(i, 1); 
				--tmp;
			}
		}
		if(tmp >= 1){
			for(int i=0; i<tmp; ++i){
				v[0] += "0";
			}
		}
		dataTable.SetValue(name, long.Parse(v[0]));
		dataTable.Apply();

	}

	public void setCsvData(string csv){

		// Removing carriage returns lets CRLF text split cleanly. The added newline leaves an
		// empty last line, which the empty-name check below skips.
		csv = csv.Trim().Replace("\r", string.Empty) + "\n";
		var lines = csv.Split('\n').ToList();

		int i = 0;

		foreach(string rawLine in lines){

			// The counter goes up before any skip, so the line number in error logs also counts
			// comment and blank lines.
			i++;
			var line = rawLine.Replace(" ", string.Empty );
			//コメントアウト
			if(line.StartsWith("#")){
				continue;
			}

			var values = line.Split(',');
			// Lines with an empty name or no comma are ignored, and any fields after the second
			// are dropped.
			if(string.IsNullOrEmpty(values[0]) || values.Count() < 2){
				continue;
			}
			try{
				setData(values[0], values[1]);
			}catch{
				Debug.LogError(string.Format("Parse Error {0} : {1}", i, line));
			}

		}

		//更新内容をマスターデータに反映


		LoadTableData();
	}

	/// <summary>
	/// マスターデータ読み込み
	/// </summary>
	void LoadTableData()
	{
		/***************************************************
		 * 初期化
		 ***************************************************/
		playerDataMasterList = null;
		characterStageMasterList = null;
		weaponDataMasterList = null;
		allyDataMasterList = null;
		playerSkillDataMasterList = null;
		orbDataMasterList = null;
		allySkillMasterList = null;
		encountMasterList = null;
		monsterMasterList = null;

		/***************************************************
		 * テキスト読み込み初期化
		 ***************************************************/
		Localization.Load ();

		/***************************************************
		 * マスターデータ構築
		 ***************************************************/
		//プレイヤー
		DebugReadFile._instance.DebugMessage(string.Format("[計算中]{0}", "1/7"));
		// All lists were cleared first, so if a builder throws, its list and every list after it
		// stay null instead of keeping old data.
		playerDataMasterList = SingletonMonoBehaviour<PlayerData>.getInstance().InitTableDataList ();

		//敵キャラステージ
		DebugReadFile._instance.DebugMessage(string.Format("[計算中]{0}", "2/7"));
		characterStageMasterList = SingletonMonoBehaviour<EnemyCharacterData>.getInstance().InitTableDataList ();

		//武器
		DebugReadFile._instance.DebugMessage(string.Format("[計算中]{0}", "3/7"));
		weaponDataMasterList = SingletonMonoBehaviour<WeaponData>.getInstance().InitTableDataList ();

		//仲間
		DebugReadFile._instance.DebugMessage(string.Format("[計算中]{0}", "4/7"));
		allyDataMasterList = SingletonMonoBehaviour<AllyData>.getInstance().InitTableDataList ();

		//スキル
		DebugReadFile._instance.DebugMessage(string.Format("[計算中]{0}", "5/7"));
		playerSkillDataMasterList = SingletonMonoBehaviour<PlayerSkillData>.getInstance().InitTableDataList ();

		//玉
		DebugReadFile._instance.DebugMessage(string.Format("[計算中]{0}", "6/7"));
		orbDataMasterList = SingletonMonoBehaviour<OrbData>.getInstance ().InitTableDataList ();

		//仲間スキル
		DebugReadFile._instance.DebugMessage(string.Format("[計算中]{0}", "7/7"));
		allySkillMasterList = SingletonMonoBehaviour<AllySkillData>.getInstance ().InitTableDataList ();

		//敵キャラエンカウント
		DebugReadFile._instance.DebugMessage(string.Format("[計算中]{0}", "8/7"));
		encountMasterList = SingletonMonoBehaviour<MonsterEncountData>.getInstance ().InitTableDataList ();

		//敵キャラ
		DebugReadFile._instance.DebugMessage(string.Format("[計算中]{0}", "9/7"));
		monsterMasterList = SingletonMonoBehaviour<MonsterManager>.getInstance ().InitTableDataList ();

		DebugReadFile._instance.DebugMessage(string.Format("[計算]{0}", "完了"));

		DebugReadFile._instance.DebugMessage(string.Format("<{0}>", "ゲーム画面へ遷移します"));

	}
}

/// <summary>
/// Closed subclasses of the generic table and pair bases, so the table can be held in a serialized
/// field.
/// </summary>
[System.Serializable]
public class ConstGameTable : Serialize.TableBase<string, long, ConstGameDataPair>{}

[System.Serializable]
public class ConstGameDataPair : Serialize.KeyAndValue<string, long>{}
