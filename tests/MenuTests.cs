/*
 * Checks the shop, the settings window and the windows it opens, the play record list, leaderboard
 * routing and the debug buttons, each inside its own Sandbox run. Purchases and restores go
 * through the Android inventory of AndroidInAppPurchaseManager, so a test marks an item as owned
 * by adding its SKU there and then pressing Restore. Leaderboard calls are checked by capturing
 * what they write to Console.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The shop, the settings window and its windows, records, the leaderboard and the debug buttons.</summary>
public class MenuTests
{
	static GameManager Game { get { return GameManager.getInstance(); } }

	[Fact]
	public void Purchases_answer_unpaid_and_restore_syncs_paid_items() => Sandbox.Run(() =>
	{
		Play.Battle();
		Play.Do("click ShopTab", "wait 0.1");
		Assert.Equal("購入", Play.Shown("ShopBuy/Text"));
		// The ninth buy button belongs to statusList[8]. With nothing owned in the inventory,
		// pressing it leaves the item locked, the purchase flag cleared and the button usable
		// again.
		Play.Do("press ShopBuy#9", "wait 0.1");
		Assert.False(GameManager._shopItemStatus.statusList[8]._isUnlock);
		Assert.False(PaymentManager.Instance.isPurchaseing);
		Assert.True(Play.Named("ShopBuy").interactable);

		AndroidInAppPurchaseManager.Instance.inventory.AddPurchase(PaymentControlForAndroid.ITEM_KOC01.SKU);
		Play.Do("click SettingButton", "click RestoreButton", "click SettingClose", "wait 0.1");
		// Restoring the owned SKU unlocks item 8, raises the attack count to 2, and relabels the
		// ninth buy text.
		Assert.True(GameManager._shopItemStatus.statusList[8]._isUnlock);
		Assert.Equal(2, Game.GetAttackNumberOfTimes());
		Assert.Equal("購入済み", Play.Do("show").Split('\n').Where(l => l.Contains("ShopBuy/Text")).ElementAt(8).Split(": ")[1].Trim());

		PaymentSegmentManager.Instance.DebugResetFlags();
		Play.Run(0.5f);
		// Resetting the payment flags locks the item again and removes it from the inventory.
		Assert.False(GameManager._shopItemStatus.statusList[8]._isUnlock);
		Assert.False(AndroidInAppPurchaseManager.Instance.inventory.IsProductPurchased(PaymentControlForAndroid.ITEM_KOC01.SKU));
		Play.NoErrors();
	});

	[Fact]
	public void Settings_mute_sound_switch_language_and_open_windows() => Sandbox.Run(() =>
	{
		Play.Battle();
		Play.Do("click SettingButton", "click BgmOn", "click SeOn");
		// The BgmOn and SeOn buttons set both volumes to 0 along with the mute flags, and BgmOff
		// brings BGM back to 1.
		Assert.Equal((0f, 0f), (AudioManager.Instance.bgmVolume, AudioManager.Instance.seVolume));
		Assert.True(GameManager._systemStatus._isBgmMute && GameManager._systemStatus._isSeMute);
		Play.Do("click BgmOff");
		Assert.Equal(1f, AudioManager.Instance.bgmVolume);

		Play.Do("click LangJapanese", "wait 0.1");
		// In this build, the LangJapanese button is expected to leave the game in English, with
		// the English heading shown.
		Assert.Equal("Tap damage", Play.Shown("Story/TapDamageHead"));
		Assert.Equal(Localization.Langage.English, GameManager._systemStatus.langage);

		foreach (string window in new[] { "Manual", "Credit", "Record" })
		{
			Play.Do("click " + window + "Button");
			Assert.Equal(0f, Time.timeScale);
			// Each window stops game time while open, and closing it restores the time scale. The
			// Credit window closes through StaffClose.
			Play.Do("click " + (window == "Credit" ? "Staff" : window) + "Close");
			Assert.Equal(1f, Time.timeScale);
		}
		Play.Do("click ManualButton");
		Assert.Equal("[setting_manual01 e]", Play.Shown("ManualImage"));
		Play.Do("click ManualClose", "click SettingButton", "click SettingClose", "quit");
		// Quitting saves the mute state, leaving BGM unmuted and SE muted.
		Assert.True(SaveDataManager.Load(new BattleSystemStatus())._isBgmMute == false && SaveDataManager.Load(new BattleSystemStatus())._isSeMute);
		Play.NoErrors();
	});

	[Fact]
	public void Records_show_13_rows_from_the_play_record() => Sandbox.Run(() =>
	{
		Play.Battle();
		Play.TapUntil(() => GameManager._enemyStatus._zakoCount == 3);
		GameManager._playRecord.StartTime = DateTime.Now.AddDays(-2);
		Play.Do("click SettingButton", "click RecordButton");
		string[] rows = Play.Do("show").Split('\n').Where(l => l.Contains("RecordRow(Clone)/Value")).Select(l => l.Split(": ")[1].Trim()).ToArray();
		// Row 0 is the best stage, row 4 the total GP and row 9 the play days. A start 2 days ago
		// counts as 3 days.
		Assert.Equal(13, rows.Length);
		Assert.Equal("1ステージ", rows[0]);
		Assert.Equal(GameManager._playRecord.ToString(PlayRecord.RECORD_TYPE.TOTAL_GP) + " GP", rows[4]);
		Assert.Equal("3日", rows[9]);
		Assert.Equal("最高ステージ", Play.Shown("RecordRow(Clone)/Title"));

		Play.Do("click RecordClose", "click LangJapanese", "click RecordButton");
		rows = Play.Do("show").Split('\n').Where(l => l.Contains("RecordRow(Clone)/Value")).Select(l => l.Split(": ")[1].Trim()).ToArray();
		Assert.Equal(("1 stage", "3 days"), (rows[0], rows[9]));
		Play.NoErrors();
	});

	static string Leaderboard(string platform)
	{
		// Sets the platform before booting, so the leaderboard button takes the branch for that
		// platform. Console output is captured only around the click.
		Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), platform);
		Play.Battle();
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		Play.Do("click LeaderboardButton", "wait 0.5");
		Console.SetOut(console);
		return output.ToString();
	}

	[Fact]
	public void Leaderboard_on_android_goes_to_play_games() => Sandbox.Run(() =>
	{
		Assert.Contains("Leaderboard YOUR_PLAY_LEADERBOARD_ID: 1", Leaderboard("Android"));
	});

	[Fact]
	public void Leaderboard_elsewhere_goes_to_game_center() => Sandbox.Run(() =>
	{
		Assert.Contains("Leaderboard YOUR_GAMECENTER_LEADERBOARD_ID: 1", Leaderboard("IPhonePlayer"));
	});

	[Fact]
	public void Debug_buttons() => Sandbox.Run(() =>
	{
		Play.Battle();
		Play.Do("click DebugLevelUp", "click DebugSkillA", "click DebugSkillA", "click DebugAddOrb");
		Play.CloseTutorials();
		Assert.Equal(2, GameManager._playerStatus._playerData._level);
		Assert.Equal(2, GameManager._playerSkillStatus._playerSkillDataList[0]._skillMasterData._level);
		Assert.False(GameManager._systemStatus._orb.CompareIsLess(new NumberValue(1, -100)));

		Play.Do("click SettingButton", "click DebugAddGold", "click DebugAddMedal", "click DebugAllWeapon", "click DebugAllAlly", "click SettingClose");
		// Unlocking all weapons leaves weapon 30 equipped.
		Assert.Equal(30, GameManager._weaponStatus._currentWeaponId);
		Assert.All(GameManager._allyStatus._allyList, a => Assert.True(a._isActive));

		Play.Do("click DebugAllAllyMaxLevel", "wait 3");
		Assert.All(GameManager._allyStatus._allyList, a => Assert.Equal((true, 1000), (a._isUnlock, a._master._level)));
		// All allies at level 1000 give a DPS of at least 10^20.
		Assert.False(GameManager._allyStatus._DPS.CompareIsLess(new NumberValue(1, -20)));

		string table = string.Join("\n", Enumerable.Range(1, 2).Select(i => i + ",DPS,1,DPS,2,DPS,3,DPS,4,DPS,5,DPS,6,DPS,7"));
		// Two rows of ally skill data parse into two entries.
		Assert.Equal(2, AllySkillData.getInstance().DebugInitAllySkillData(table).Count);

		AndroidInAppPurchaseManager.Instance.inventory.AddPurchase(PaymentControlForAndroid.ITEM_001.SKU);
		Play.CloseTutorials();
		Play.Do("click SettingButton", "click RestoreButton", "click SettingClose");
		Assert.True(GameManager._shopItemStatus.statusList[0]._isUnlock);
		Play.Do("click DebugResetPayment", "wait 0.5");
		Assert.False(GameManager._shopItemStatus.statusList[0]._isUnlock);
		Play.NoErrors();
	});
}
