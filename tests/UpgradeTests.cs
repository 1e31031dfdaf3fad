/*
 * Checks the upgrade tabs, skill buttons and shop through Play clicks and direct GameManager
 * calls. Tests hand out gold, material or medals by writing GameManager's static status objects.
 * They then call UpdateStatus, or the Gold helper, so buttons and texts are recomputed before they
 * are read. Results are read back from those status objects and from Play.Shown and Play.Named.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The tabs' upgrades, the skill buttons, the shop, settings, records, leaderboard and debug buttons.</summary>
public class UpgradeTests
{
	static GameManager Game { get { return GameManager.getInstance(); } }

	/// <summary>
	/// Adds to the current gold rather than replacing it. It then recomputes status so costs and
	/// button states follow.
	/// </summary>
	static void Gold(float amount) { GameManager._systemStatus._gold.Plus(new NumberValue(amount)); Game.UpdateStatus(); }

	[Fact]
	public void Player_level_up_spends_gold_while_affordable() => Sandbox.Run(() =>
	{
		Play.Battle();
		Play.Do("click SkillTab", "wait 0.1");
		// The level-up button is disabled with the starting gold and enables after 10 gold and a
		// 0.1 s frame.
		Assert.False(Play.Named("PlayerLevelUp").interactable);
		Gold(10f);
		Play.Run(0.1f);
		Play.CloseTutorials();
		Assert.True(Play.Named("PlayerLevelUp").interactable);
		NumberValue power = GameManager._playerStatus._playerData._power.Clone();
		Play.Do("click PlayerLevelUp", "wait 0.1");
		// One click raises the level to 2, raises attack power and spends gold, leaving less than
		// 10.
		Assert.Equal(2, GameManager._playerStatus._playerData._level);
		Assert.True(power.CompareIsLess(GameManager._playerStatus._playerData._power));
		Assert.True(GameManager._systemStatus._gold.CompareIsLess(new NumberValue(10f)));
		Assert.StartsWith("レベル 2   攻撃力 2", Play.Shown("PlayerStatus"));
		Play.NoErrors();
	});

	[Fact]
	public void Skills_unlock_at_their_level_and_play_from_their_buttons() => Sandbox.Run(() =>
	{
		Play.Battle();
		Play.Do("click SkillTab", "wait 0.1");
		Gold(100000f);
		// The skill button has no text until the player reaches level 10 (1 + 9). The first press
		// unlocks skill 1 and the second raises it to Lv 2.
		Assert.Null(Play.Shown("SkillLevelUp/Text"));
		Game.LevelUpPlayer(9);
		Play.CloseTutorials();
		Assert.StartsWith("スキル解放", Play.Shown("SkillLevelUp/Text"));
		Play.Do("press SkillLevelUp#1", "wait 0.1");
		Assert.True(GameManager._playerSkillStatus._playerSkillDataList[0]._isUnlock);
		Play.Do("press SkillLevelUp#1", "wait 0.1");
		Assert.Equal("Lv 2", Play.Shown("Level"));

		Play.Do("click Skill1", "wait 0.1");
		Assert.Equal("[skill_effect_01]", Play.Shown("SkillEffect"));
		NumberValue hp = GameManager._enemyStatus._status._currentHp.Clone();
		Play.Run(1.5f);
		// The hit counts if either the enemy hp fell or the kill count moved past 1.
		Assert.True(GameManager._enemyStatus._status._currentHp.CompareIsLess(hp) || GameManager._enemyStatus._zakoCount > 1);
		// After use the button shows a 00:59 countdown and stays disabled.
		Assert.Equal("00:59", Play.Shown("Skill1/CoolDown"));
		Assert.False(Play.Named("Skill1").interactable);
		Play.NoErrors();
	});

	[Fact]
	public void Skill_actions_A_to_E() => Sandbox.Run(() =>
	{
		Play.Battle();
		Gold(1e12f);
		// Every skill type is unlocked at level 1, with ample gold, before the actions run.
		foreach (PlayerSkillDataMaster.SKILLTYPE type in Enum.GetValues(typeof(PlayerSkillDataMaster.SKILLTYPE))) Game.LevelUpPlayerSkill(type, 1);
		Play.CloseTutorials();
		SkillStatus Skill(int i) => GameManager._playerSkillStatus._playerSkillDataList[i];

		Game.InitEnemyData(100, 3);
		NumberValue hp = GameManager._enemyStatus._status._currentHp.Clone();
		// Skill A with false hits the stage 100 enemy at once and starts its full coolTime.
		Game.PlayerSkillAction(PlayerSkillDataMaster.SKILLTYPE.A, false);
		Assert.True(GameManager._enemyStatus._status._currentHp.CompareIsLess(hp));
		Assert.Equal(Skill(0)._skillMasterData._coolTime, Skill(0)._currentCoolDownTime);

		Game.LevelUpAlly(1, 1);
		Play.Run(1f);
		Play.CloseTutorials();
		NumberValue dps = GameManager._allyStatus._DPS.Clone();
		// Skills B to E with true each set 30 s of active time, and skill B's cooldown stays 0.
		for (int i = 1; i < 5; i++) Game.PlayerSkillAction((PlayerSkillDataMaster.SKILLTYPE)i, true);
		Assert.All(Enumerable.Range(1, 4), i => Assert.Equal(30f, Skill(i)._currentActiveTime));
		Assert.Equal(0f, Skill(1)._currentCoolDownTime);
		hp = GameManager._enemyStatus._status._currentHp.Clone();
		Play.Run(1f);
		Play.CloseTutorials();
		// One second later ally DPS is twice its earlier value, compared at 0 decimals, and the
		// enemy has lost hp.
		Assert.Equal(2 * float.Parse(dps.GetValue()), float.Parse(GameManager._allyStatus._DPS.GetValue()), 0);
		Assert.True(GameManager._enemyStatus._status._currentHp.CompareIsLess(hp));

		NumberValue gold = GameManager._systemStatus._gold.Clone();
		Game.InitEnemyData(1, 3);
		// Killing a stage 1 enemy with this hit pays the drop times 1 plus the _skillValue of the
		// skill at index 4.
		Game.DirectAttack(new NumberValue(1, -30));
		NumberValue gained = GameManager._systemStatus._gold.Clone();
		gained.Minus(gold);
		NumberValue doubled = GameManager._enemyStatus._stageMaster._drop.Clone();
		doubled.Multiplied(1.0 + Skill(4)._skillMasterData._skillValue);
		Assert.Equal(doubled.GetValue(), gained.GetValue());
		Play.NoErrors();
	});

	[Fact]
	public void Allies_join_by_stage_then_level_and_learn_abilities() => Sandbox.Run(() =>
	{
		Play.Battle();
		Gold(1e9f);
		Play.Do("click AllyTab", "wait 0.1");
		// Ally 1 needs stage 2, so a press at stage 1 leaves it locked.
		Assert.Equal("出会えるステージ 2", Play.Shown("AllyLevelUp/Text"));
		Play.Do("press AllyLevelUp#1");
		Assert.False(GameManager._allyStatus._allyList[0]._isUnlock);

		// Reaching stage 2 raises tutorial 005 and a new icon, which a tab switch clears.
		Game.InitEnemyData(2, 1);
		Game.UpdateStatus();
		Play.Run(0.1f);
		Assert.Equal("[tutorial_popup_j_005]", Play.Shown("TutorialImage"));
		Assert.Equal("[icon_new]", Play.Shown("AllyNewIcon"));
		Play.CloseTutorials();
		Play.Do("click OrbTab", "click AllyTab");
		Assert.Null(Play.Shown("AllyNewIcon"));

		// Ten presses give the unlock at Lv1 plus nine levels, reaching Lv10. The next press there
		// takes an ability and keeps the level.
		for (int i = 0; i < 10; i++) Play.Do("press AllyLevelUp#1", "wait 0.1");
		Play.CloseTutorials();
		Assert.Equal("Lv10", Play.Shown("Level"));
		Assert.StartsWith("アビリティ獲得", Play.Shown("AllyLevelUp/Text"));
		Play.Do("press AllyLevelUp#1", "wait 0.1");
		Assert.Equal("[icon_Ability00]", Play.Shown("Ability1"));
		Assert.Equal("Lv10", Play.Shown("Level"));

		Play.Do("click AllyIcon#1", "wait 0.1");
		string popup = Play.Do("show");
		// The ability popup for ally 1 lists 7 rows.
		Assert.Equal(7, popup.Split('\n').Count(l => l.StartsWith("Canvas/AbilityPopup/List/AbilityRow(Clone)/Name: AllyAbility1-")));
		Assert.Contains("AbilityDescription: AllyInfo-01", popup);
		Play.CloseTutorials();
		Play.Do("click AbilityClose");
		Assert.Null(Play.Shown("AbilityDescription"));
		Play.NoErrors();
	});

	[Fact]
	public void Ally_level_up_unlocks_then_takes_each_ability_at_its_level() => Sandbox.Run(() =>
	{
		Play.Battle();
		Gold(1e9f);
		AllyStatus ally = GameManager._allyStatus.GetAllyStatus(1);
		int called = 0;
		// The unlock callback receives the ally id, so called becomes 1 on the first level-up.
		GameManager._allyUnlockCallback = id => called = id;
		Assert.StartsWith("仲間にする\n", ally._buttonText);
		Game.LevelUpAlly(1, 1);
		Assert.Equal((true, 1, 1), (ally._isUnlock, ally._master._level, called));
		Assert.StartsWith("レベルアップ\n", ally._buttonText);
		while (ally._master._level < 10) Game.LevelUpAlly(1, 1);
		Assert.False(ally._isAbilityUnlock);
		// At level 10 the button offers the first ability for its GP cost, and the skill bonus is
		// still "0".
		Assert.Equal(string.Format("アビリティ獲得\n{0} GP", ally._master._unlockAbilityCost[0].GetValue()), ally._buttonText);
		Assert.Equal("0", GameManager._playerStatus._skillBonus.GetValue());

		// This call takes ability 0 instead of a level, and the skill bonus becomes 5% of attack
		// power.
		Game.LevelUpAlly(1, 1);
		Assert.Equal((10, true, false), (ally._master._level, ally._unlockAbilityList[0], ally._unlockAbilityList[1]));
		NumberValue bonus = GameManager._playerStatus._playerData._power.Clone();
		bonus.Multiplied(0.05);
		Assert.Equal(bonus.GetValue(), GameManager._playerStatus._skillBonus.GetValue());

		// Setting the second ability flag by hand leaves the bonus at 5%. The next call levels the
		// ally to 11.
		ally._unlockAbilityList[1] = true;
		Game.UpdateStatus();
		Assert.Equal(bonus.GetValue(), GameManager._playerStatus._skillBonus.GetValue());
		Game.LevelUpAlly(1, 1);
		Assert.Equal(11, ally._master._level);
	});

	[Fact]
	public void Shop_items_change_the_kill_count_and_the_attacks_a_tap() => Sandbox.Run(() =>
	{
		Play.Battle();
		Assert.Equal((1, 1), (Game.GetZakoCount(), Game.GetAttackNumberOfTimes()));
		Game.SetStoreItem((int)ShopItemData.ITEMID.KOA01, true);
		Game.SetStoreItem((int)ShopItemData.ITEMID.KOC01, true);
		Game.SetStoreItem((int)ShopItemData.ITEMID.KOC02, true);
		// KOA01, KOC01 and KOC02 raise GetZakoCount to 2 and GetAttackNumberOfTimes to 4.
		Assert.Equal((2, 4), (Game.GetZakoCount(), Game.GetAttackNumberOfTimes()));
		Game.InitEnemyData(1, 1);
		// GotoNextZako adds the given count, so from 1 the kill count becomes 3.
		Game.GotoNextZako(Game.GetZakoCount());
		Assert.Equal(3, GameManager._enemyStatus._zakoCount);
	});

	[Fact]
	public void Weapon_level_follows_material() => Sandbox.Run(() =>
	{
		Play.Battle();
		Play.Do("click WeaponTab", "wait 0.1");
		Assert.Equal("[icon_Weapon_01]", Play.Shown("WeaponIcon"));
		Assert.Equal("Lv 01 / 30", Play.Shown("WeaponLevel"));
		var rows = ConstGameData.getInstance().constdata.weaponDataMasterList.Where(w => w._id == 1).ToList();
		// Material equal to row 1's _levelUpCost lifts weapon 1 to level 3. Its power and next
		// cost then come from row 2.
		GameManager._systemStatus._material = rows[1]._levelUpCost.Clone();
		Game.UpdateStatus();
		Play.Run(0.1f);
		Assert.Equal("Lv 03 / 30", Play.Shown("WeaponLevel"));
		Assert.Equal("攻撃力 " + rows[2]._power.GetValue(), Play.Shown("WeaponPower"));
		Assert.Equal("次の強化 " + rows[2]._levelUpCost.GetValue() + " 素材", Play.Shown("WeaponNext"));
		Assert.Equal("Weapon-1", Play.Shown("WeaponName"));
		// Material from NumberValue(1, -40) takes weapon 1 to its cap of 30.
		GameManager._systemStatus._material = new NumberValue(1, -40);
		Game.UpdateStatus();
		Assert.Equal(30, GameManager._weaponStatus.GetWeaponStatus(1)._master._level);
	});

	[Fact]
	public void Player_level_stops_at_5000() => Sandbox.Run(() =>
	{
		Play.Battle();
		Game.InitPlayerData(4999);
		GameManager._systemStatus._gold = new NumberValue(1, -1000);
		Game.UpdateStatus();
		// At 4999, with enough gold, the level-up is offered. At 5000 it is withdrawn and the
		// button shows the max label.
		Assert.True(GameManager._playerStatus._isStrength);
		Game.LevelUpPlayer(1);
		Assert.Equal((5000, false, "レベル最大"), (GameManager._playerStatus._playerData._level, GameManager._playerStatus._isStrength, GameManager._playerStatus._buttonText));
	});

	[Fact]
	public void Orbs_unlock_and_level_for_medals_and_add_their_bonuses() => Sandbox.Run(() =>
	{
		Play.Battle();
		Play.Do("click OrbTab", "wait 0.1");
		// Orb buttons stay disabled with no medals. With 1,000,000 the first press unlocks orb A
		// and the second raises it to Lv2.
		Assert.False(Play.Named("OrbLevelUp").interactable);
		NumberValue tap = GameManager._playerStatus._allTapDamage.Clone();
		GameManager._systemStatus._orb = new NumberValue(1000000f);
		Game.UpdateStatus();
		Play.Run(0.1f);
		Play.Do("press OrbLevelUp#1", "wait 0.1");
		Play.Do("press OrbLevelUp#1", "wait 0.1");
		OrbStatus orbA = GameManager._orbStatus._orbList[0];
		Assert.Equal((true, 2), (orbA._isUnlock, orbA._master._level));
		Assert.Equal("Lv2", Play.Shown("OrbRow(Clone)/Level"));
		Assert.StartsWith("仲間の攻撃力 +10%", Play.Shown("OrbRow(Clone)/Info"));
		Assert.True(GameManager._systemStatus._orb.CompareIsLess(new NumberValue(1000000f)));
		// Orbs cost medals, and leveling orb A raised total tap damage.
		Assert.True(tap.CompareIsLess(GameManager._playerStatus._allTapDamage));

		foreach (OrbDataMaster.ORBTYPE type in new[] { OrbDataMaster.ORBTYPE.D, OrbDataMaster.ORBTYPE.NOA, OrbDataMaster.ORBTYPE.NOB }) Game.LevelUpOrb(type, 1);
		Assert.Equal(1f, Game.GetRawOrbValue(OrbDataMaster.ORBTYPE.NOA));
		Gold(1e6f);
		Game.LevelUpPlayerSkill(PlayerSkillDataMaster.SKILLTYPE.B, 1);
		Game.PlayerSkillAction(PlayerSkillDataMaster.SKILLTYPE.B, false);
		SkillStatus b = GameManager._playerSkillStatus._playerSkillDataList[1];
		// With these orbs leveled, skill B gets 31 s of active time, against 30 without them. Its
		// cooldown is 99% of coolTime, checked to 3 decimals.
		Assert.Equal(31f, b._currentActiveTime);
		Assert.Equal(b._skillMasterData._coolTime * 0.99f, b._currentCoolDownTime, 3);
	});
}
