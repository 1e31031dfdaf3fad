/*
 * Writes master tables as tab-separated text into CSV files under the project's data folder. Start
 * first sets six cached master lists on the shared ConstGameData to null, then exports the enemy
 * stage table. Each Load method gets its rows from a data singleton's InitTableDataList, builds a
 * header line followed by one line per entry, and passes the text to LogSave.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;

public class OutputFile : MonoBehaviour {
	void Start () {

		// These run before LoadCharacterStage, so any of these lists that InitTableDataList reads
		// afterwards is null at that point.
		SingletonMonoBehaviour<ConstGameData>.getInstance ().constdata.playerDataMasterList = null;
		SingletonMonoBehaviour<ConstGameData>.getInstance ().constdata.characterStageMasterList = null;
		SingletonMonoBehaviour<ConstGameData>.getInstance ().constdata.weaponDataMasterList = null;
		SingletonMonoBehaviour<ConstGameData>.getInstance ().constdata.allyDataMasterList = null;
		SingletonMonoBehaviour<ConstGameData>.getInstance ().constdata.playerSkillDataMasterList = null;
		SingletonMonoBehaviour<ConstGameData>.getInstance ().constdata.orbDataMasterList = null;

		LoadCharacterStage ();
	}

	private void LoadPlayerMaster()
	{
		List<PlayerDataMaster> list = SingletonMonoBehaviour<PlayerData>.getInstance ().InitTableDataList ();
		string str = string.Format("Lv\t基礎攻撃力\tレベルアップコスト\n");

		foreach ( PlayerDataMaster data in list) {
			// Each large number takes two cells, _decimal and then _columnCount, so the three
			// header names sit over five data cells: level, a power pair and a cost pair.
			str += string.Format("{0}\t{1}\t{2}\t{3}\t{4}\n",
				data._level,
				data._power._decimal,data._power._columnCount,
				data._levelUpCost._decimal,data._levelUpCost._columnCount);
		}
		LogSave ("01_プレイヤー情報",str);
	}


	private void LoadCharacterStage()
	{
		List<CharacterStageMaster> list = SingletonMonoBehaviour<EnemyCharacterData>.getInstance ().InitTableDataList ();
		string str = string.Format("ステージ数\tザコHP\tザコゴールドドロップ\tボスHP\tボスゴールドドロップ\n");
		foreach ( CharacterStageMaster data in list) {
			// Four NumberValue fields give two cells each, so every row has nine cells under a
			// header of five names.
			str += string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}\n",
				data._stage,
				data._hp._decimal,data._hp._columnCount,
				data._drop._decimal,data._drop._columnCount,
				data._bossHp._decimal,data._bossHp._columnCount,
				data._bossDrop._decimal,data._bossDrop._columnCount);
		}
		LogSave ("02_敵ステータス情報",str);
	}

	private void LoadWeaponData()
	{
		// The doubled tabs leave an empty header cell, so each two-cell number falls under a
		// single name.
		string str = string.Format("Index\tウェポンNo\t武器レベル\t武器基礎攻撃力\t\t武器攻撃力\t\tパワーアップコスト\n");
		List<WeaponDataMaster> list = SingletonMonoBehaviour<WeaponData>.getInstance ().InitTableDataList ();
		foreach ( WeaponDataMaster data in list) {
			str += string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}\n",
				data._index,
				data._id,
				data._level,
				data._basePower._decimal,data._basePower._columnCount,
				data._power._decimal,data._power._columnCount,
				data._levelUpCost._decimal,data._levelUpCost._columnCount);
		}

		LogSave ("03_武器情報",str);
		str = string.Empty;
	}

	private void LoadAllyData()
	{
		string str = string.Format("Index\tアライID\tアライレベル\tアライ基礎攻撃力\t\tアライ攻撃力\t\tLvUpコスト\t\tアビリティ解放コスト\n");
		List<AllyDataMaster> list = SingletonMonoBehaviour<AllyData>.getInstance ().InitTableDataList ();
		foreach ( AllyDataMaster data in list ) {

			string ostr = string.Empty;
			// The number of unlock costs can differ between allies, so row widths can differ too.
			// For example, two costs add four cells to the row and no costs add none.
			foreach( NumberValue value in data._unlockAbilityCost ){
				ostr += string.Format("{0}\t{1}\t",value._decimal,value._columnCount);
			}
				
			// The prebuilt cost cells fill {9}, after the nine fixed cells, and already end with a
			// tab.
			str += string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}\t{9}\n",
				data._index,
				data._id,
				data._level,
				data._basePower._decimal,data._basePower._columnCount,
				data._power._decimal,data._power._columnCount,
				data._levelUpCost._decimal,data._levelUpCost._columnCount,
				ostr);
		}
		LogSave ("04_アライ情報",str);
		str = string.Empty;
	}

	private void LoadPlayerSkillData()
	{
		List<PlayerSkillDataMaster> list = SingletonMonoBehaviour<PlayerSkillData>.getInstance ().InitTableDataList ();
		string str = string.Format("Index\tスキルタイプ\tレベル\tスキル解放コスト\t\t効果\tLvUpコスト\t\tクールタイム\n");
		foreach ( PlayerSkillDataMaster data in list) {
			// _skillValue and _coolTime take one cell each and the two costs take two each, nine
			// cells in all.
			str += string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}\n",
				data._index,
				data._skillType,
				data._level,
				data._unlockCost._decimal,data._unlockCost._columnCount,
				data._skillValue,
				data._levelUpCost._decimal,data._levelUpCost._columnCount,
				data._coolTime);
		}
		LogSave ("05_スキル情報",str);
	}

	private void LoadOrbData()
	{
		List<OrbDataMaster> list = SingletonMonoBehaviour<OrbData>.getInstance ().InitTableDataList ();
		string str = string.Format("Index\tオーブタイプ\tレベル\t効果\tダメージUP\tLvUpコスト\n");
		foreach ( OrbDataMaster data in list) {
			// Only _levelUpCost is split into two cells here, giving seven cells under six header
			// names.
			str += string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\n",
				data._index,
				data._orbType,
				data._level,
				data._orbValue,
				data._damageValue,
				data._levelUpCost._decimal,data._levelUpCost._columnCount);
		}

		LogSave ("06_オーブ情報",str);
	}

	/// <summary>
	/// Appends to dataPath/TestFile/&lt;fileName&gt;.csv, so a second export adds a second copy of
	/// the table after the first. WriteLine also adds a newline after the text's own trailing one.
	/// </summary>
	public void LogSave(string fileName,string txt)
	{
		//ファイルパスは適宜変更して使用してください
		FileInfo fileInfo = new FileInfo(Application.dataPath + "/TestFile/"+fileName+".csv");
		// AppendText creates the file if it is missing, but the TestFile folder must already
		// exist.
		StreamWriter sw = fileInfo.AppendText();
		sw.WriteLine(txt);
		sw.Flush();
		sw.Close();
	}

}
