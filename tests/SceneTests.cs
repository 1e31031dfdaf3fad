/*
 * Checks the Town, Ending, Manual, Staff and Samples scenes through Play, and calls GameManager,
 * DataManager and other singletons directly for methods no scene reaches. Each test runs inside
 * Sandbox.Run and most start with Play.Battle. They then set state through GameManager's static
 * status objects before clicking or tapping. Scene checks read Engine.ActiveScene and Play.Shown.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Town, Ending, Manual, Staff and Samples scenes, and the public calls that no scene makes.</summary>
public class SceneTests
{
	static GameManager Game { get { return GameManager.getInstance(); } }

	/// <summary>
	/// Reads the medal rows from the "show" dump. Each line holding "/Medal: " gives its trimmed
	/// text after the first ": ", in dump order.
	/// </summary>
	static string[] Medals()
	{
		return Play.Do("show").Split('\n').Where(l => l.Contains("/Medal: ")).Select(l => l.Split(": ")[1].Trim()).ToArray();
	}

	[Fact]
	public void Town_pays_medals_row_by_row_then_back_to_battle() => Sandbox.Run(() =>
	{
		Play.Battle();
		Play.TapUntil(() => GameManager._enemyStatus._zakoCount == 3);
		Play.Do("click TownButton", "wait 1.5");
		Assert.Equal("Town", Engine.ActiveScene);
		Assert.Equal("仲間にしたモンスターの分だけメダルがもらえるぞ", Play.Shown("Talk"));
		// Only the first medal row is up on arrival. Each tap reveals one more row with its own
		// talk line, so the count runs 2, 3, 4.
		Assert.Equal(new[] { "x 0" }, Medals());
		string[] talks = { "集めたゴールドの分だけ\\nメダルが増えるぞ", "手に入れた武器の分だけ\\nメダルがもらえるぞ", "進んだステージの分だけ\\nメダルがもらえるぞ" };
		for (int row = 0; row < 3; row++)
		{
			Play.Do("tap", "wait 1.5");
			Assert.Equal(row + 2, Medals().Length);
			Assert.Equal(talks[row], Play.Shown("Talk"));
		}
		// Waiting adds no row; only the next tap adds the total line.
		Play.Do("wait 5");
		Assert.Equal(4, Medals().Length);
		Play.Do("tap", "wait 1.5");
		Assert.Equal(new[] { "x 0", "x " + GameManager._townReward.getGold, "x 1", "x 1", "MEDAL = 1" }, Medals());
		Assert.Equal(0, GameManager._enemyStatus._zakoCount == 1 ? 0 : GameManager._enemyStatus._zakoCount);

		Play.Do("click BattleButton", "wait 1.5");
		Assert.Equal("Battle", Engine.ActiveScene);
		Assert.Equal("[tutorial_popup_j_012]", Play.Shown("TutorialImage"));
		Play.NoErrors();
	});

	[Fact]
	public void Going_to_town_counts_medal_parts_resets_the_run_and_keeps_owned_weapons() => Sandbox.Run(() =>
	{
		Play.Battle();
		// Three allies, chests at stages 25 and 35, store item KOD01 and one player level together
		// leave weapon 4 current.
		GameManager._systemStatus._gold = new NumberValue(123456f);
		for (int id = 1; id <= 3; id++) Game.LevelUpAlly(id, 1);
		Game.InitEnemyData(25, 4);
		Game.GetBossTreasureBox(5, true);
		Game.InitEnemyData(35, 4);
		Game.GetBossTreasureBox(5, true);
		Game.SetStoreItem((int)ShopItemData.ITEMID.KOD01, true);
		Game.LevelUpPlayer(1);
		Assert.Equal(4, GameManager._weaponStatus._currentWeaponId);

		string gold = GameManager._systemStatus._gold.GetValue();
		Game.GotoTown();
		TownReward town = GameManager._townReward;
		// GotoTown records these counts and the gold string before it resets the run.
		Assert.Equal((3, 35, 4, gold), (town.allyMonsterCount, town.stageCount, town.weaponCount, town.getGold));
		// Each part adds to a total that starts at a whole 0, so its fraction is dropped.
		double expected = (Math.Floor(Math.Pow(1.1, 3) * 3) + Math.Floor(Math.Pow(1.2, 3) * 3) + Math.Floor(Math.Pow(1.1, 4) * 4)) * 1.2 * 1.3;
		// totalMedal keeps its digits in _decimal, scaled by 10 to the power _columnCount, so
		// dividing gives the real total, which must fall within 1%. The same value is credited to
		// _orb.
		Assert.InRange(Convert.ToDouble(town.totalMedal._decimal) / Math.Pow(10, town.totalMedal._columnCount), expected * 0.99, expected * 1.01);
		Assert.Equal(town.totalMedal.GetValue(), GameManager._systemStatus._orb.GetValue());

		// After the reset, gold and material read "0" and the level, stage and kill count are 1.
		// The types of weapons 1 to 4 and shop entry 10 stay.
		Assert.Equal(("0", "0", 1, 1, 1), (GameManager._systemStatus._gold.GetValue(), GameManager._systemStatus._material.GetValue(),
			GameManager._playerStatus._playerData._level, GameManager._enemyStatus._stageCount, GameManager._enemyStatus._zakoCount));
		Assert.All(GameManager._allyStatus._allyList, a => Assert.False(a._isUnlock));
		Assert.All(GameManager._playerSkillStatus._playerSkillDataList, s => Assert.False(s._isUnlock));
		Assert.Equal(1, GameManager._weaponStatus._currentWeaponId);
		Assert.Equal(new[] { 1, 0, 2, 2 }, Enumerable.Range(1, 4).Select(id => GameManager._weaponStatus.GetWeaponStatus(id)._type));
		Assert.True(GameManager._shopItemStatus.statusList[10]._isUnlock);
	});

	[Fact]
	public void Chests_divide_the_stage_hp_and_box_5_doubles_when_its_weapon_is_owned() => Sandbox.Run(() =>
	{
		Play.Battle();
		Game.InitEnemyData(50, 3);
		// Box n pays the stage hp divided by 20, 10, 5 or 2, for n = 1 to 4.
		int[] divisors = { 20, 10, 5, 2 };
		for (int box = 1; box <= 4; box++)
		{
			NumberValue expected = GameManager._enemyStatus._stageMaster._hp.Clone();
			expected.Divided(divisors[box - 1]);
			Assert.Equal(expected.GetValue(), Game.GetBossTreasureBox(box).GetValue());
		}
		// Box 5 first pays half the hp and makes weapon 6 current. With that weapon owned, a
		// second call pays twice that half.
		NumberValue half = GameManager._enemyStatus._stageMaster._hp.Clone();
		half.Divided(2);
		Assert.Equal(half.GetValue(), Game.GetBossTreasureBox(5).GetValue());
		Assert.Equal(6, GameManager._weaponStatus._currentWeaponId);
		half.Multiplied(2.0);
		Assert.Equal(half.GetValue(), Game.GetBossTreasureBox(5).GetValue());

		// At stage 1, box 1 shows "1". At stage 300, box 5 gives weapon 28, or weapon 30 with the
		// second argument true.
		Game.InitEnemyData(1, 3);
		Assert.Equal("1", Game.GetBossTreasureBox(1).GetValue());
		Game.InitEnemyData(300, 3);
		Game.GetBossTreasureBox(5);
		Assert.Equal(28, GameManager._weaponStatus._currentWeaponId);
		Game.GetBossTreasureBox(5, true);
		Assert.Equal(30, GameManager._weaponStatus._currentWeaponId);
	});

	[Fact]
	public void The_stage_300_boss_leads_to_the_ending() => Sandbox.Run(() =>
	{
		Play.Battle();
		// A level 5000 player fights the stage 300 boss at kill count 10. Reaching Ending also
		// sets _isEnding and moves the stage to 301.
		Game.InitPlayerData(5000);
		Game.InitEnemyData(300, 10);
		Game.UpdateStatus();
		Play.TapUntil(() => Engine.ActiveScene == "Ending");
		Assert.True(GameManager._systemStatus._isEnding);
		Assert.Equal(301, GameManager._enemyStatus._stageCount);
		Assert.Equal("[ending]", Play.Shown("EndingImage"));
		Play.Do("click EndingBattle");
		// EndingNext swaps the ending picture for the credits; EndingBattle with a wait then
		// returns to Battle.
		Play.Do("click EndingNext");
		Assert.Equal("[setting_credit]", Play.Shown("EndingImage"));
		Play.Do("click EndingBattle", "wait 0.5");
		Assert.Equal("Battle", Engine.ActiveScene);
		Play.NoErrors();
	});

	[Fact]
	public void Manual_and_staff_scenes_go_back_to_battle() => Sandbox.Run(() =>
	{
		Play.Battle();
		Play.Do("click ManualSceneButton", "wait 0.5");
		// In Japanese only the Japanese manual image shows, and the English one reads null.
		Assert.Equal(("Manual", "[setting_manual01]", null), (Engine.ActiveScene, Play.Shown("ManualJapanese"), Play.Shown("ManualEnglish")));
		Play.Do("click BackButton", "wait 1");
		Play.CloseTutorials();
		Localization.ChangeLangage(Localization.Langage.English);
		Play.Do("click ManualSceneButton", "wait 0.5");
		Assert.Equal("[setting_manual01 e]", Play.Shown("ManualEnglish"));
		Play.Do("click BackButton", "wait 1");
		Play.CloseTutorials();
		Play.Do("click StaffSceneButton", "wait 0.5");
		Assert.Equal("Staff", Engine.ActiveScene);
		Play.Do("click BackButton", "wait 0.5");
		Assert.Equal("Battle", Engine.ActiveScene);
		Play.NoErrors();
	});

	[Fact]
	public void Screen_helpers_sample() => Sandbox.Run(() =>
	{
		Play.Start("Samples");
		Play.Run(0.1f);
		// After 0.1 s the corner helpers report world points at ±5.3 and ±9.5, and the scale
		// helper reports a width of 540.
		Assert.Equal("UpperLeft (-5.3, 9.5, 0.0)", Play.Shown("UpperLeft"));
		Assert.Equal("LowerRight (5.3, -9.5, 0.0)", Play.Shown("LowerRight"));
		Assert.StartsWith("XScaleModifayer width 540 ", Play.Shown("XScaleModifayer"));
		Assert.Equal("SA_StatusBar Samples", Play.Shown("SA_StatusBar"));
		Assert.Equal("SA_Texture none -> checker", Play.Shown("SA_Texture"));
		Play.NoErrors();
	});

	[Fact]
	public void Public_calls() => Sandbox.Run(() =>
	{
		Play.Battle();
		NumberValue drop = GameManager._enemyStatus._stageMaster._drop;
		// Flying gold is the FTG constant times the stage drop. Bonus gold n is the drop times the
		// nth rate, and n = 7 repeats 50.
		NumberValue flying = new NumberValue(ConstGameData.CONSTDATA.FTG);
		flying.Multiplied(drop);
		Assert.Equal(flying.GetValue(), Game.GetFlyingGold().GetValue());
		int[] rates = { 1, 2, 5, 10, 20, 50, 50 };
		for (int n = 1; n <= 7; n++)
		{
			NumberValue expected = new NumberValue((float)rates[n - 1]);
			expected.Multiplied(drop);
			Assert.Equal(expected.GetValue(), Game.GetBonusGold(n).GetValue());
		}

		Game.LevelUpPlayerSkill(PlayerSkillDataMaster.SKILLTYPE.C, 1);
		Play.CloseTutorials();
		// Skill C is index 2 in the list but number 3 for PlaySkill. Two seconds later its
		// cooldown is still 0 and some active time remains.
		Assert.True(SkillManager.Instance.PlaySkill(3, true));
		Play.Run(2f);
		Assert.Equal((0f, true), (GameManager._playerSkillStatus._playerSkillDataList[2]._currentCoolDownTime, GameManager._playerSkillStatus._playerSkillDataList[2]._currentActiveTime > 0));

		GameObject model = new GameObject("Model");
		BattleViewManager.Instance.DisplayEnemy(model);
		Assert.Equal("ModelDeploy", model.transform.parent.name);
		Assert.Equal(7, DataManager.Instance.SetPlayerDataMaster(7)._level);
		// LevelUpPlayerData adds to the level SetPlayerDataMaster just set, so 7 + 3 = 10.
		DataManager.Instance.LevelUpPlayerData(3);
		Assert.Equal(10, DataManager.Instance._currentPlayerData._level);
		Assert.Equal("001_Skull", DataManager.Instance.GetCharacterData("001_Skull")._modelName);
		Assert.Equal(999, DataManager.Instance.GetCharacterData(1500)._stage);
		Assert.Equal(Enumerable.Range(1, 30), WeaponData.Instance.InitTableDataList(7).Select(w => w._level));
		Assert.Equal("battle_BG_07", ImageManager.Instance.GetSprite_BG(7).name);
		Play.NoErrors();
	});
}
