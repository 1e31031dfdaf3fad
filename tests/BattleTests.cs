/*
 * Drives the game through the Play helpers, each test inside its own Sandbox run, and checks
 * battle behaviour. It covers the boot building the master tables and reaching Battle, taps and
 * allies dealing damage, and bosses timing out, retreating and dropping chests. It also covers the
 * story panel and tabs, tutorials, save and resume, offline gold, play-day counting and the
 * stage-table export. Every body starts from fresh static GameManager state, so the restart test
 * passes gold between its two runs through AppContext instead of a captured variable. Most tests
 * end with Play.NoErrors, so any engine error logged during the run fails them.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Boot, the fight, the boss and its chest, the story panel and tabs, tutorials, save and resume, the table export.</summary>
public class BattleTests
{
	/// <summary>
	/// Calls getInstance on every read instead of caching it, so each test reaches the manager of
	/// its own sandbox load.
	/// </summary>
	static GameManager Game { get { return GameManager.getInstance(); } }

	[Fact]
	public void Boot_builds_every_table_then_enters_battle() => Sandbox.Run(() =>
	{
		Play.Start();
		// The boot gets just one Host.Step of run time before the log is read, so the table
		// computation must log its completion within that step.
		Play.Run(Host.Step);
		string log = Play.Shown("Log");
		Assert.Contains("[計算]完了", log);
		Assert.Contains("OA2:25 == 25", log);
		Assert.Contains("FTRU1:40 == 40", log);
		ConstGameDataObject data = ConstGameData.getInstance().constdata;
		// Expected counts of each master list, in the same order as the second array: player data,
		// character stages, weapons, allies, player skills, orbs, ally skills, encounters and
		// monsters.
		Assert.Equal(new[] { 5000, 999, 900, 20020, 150, 445, 20, 300, 44 }, new[] { data.playerDataMasterList.Count, data.characterStageMasterList.Count,
			data.weaponDataMasterList.Count, data.allyDataMasterList.Count, data.playerSkillDataMasterList.Count, data.orbDataMasterList.Count,
			data.allySkillMasterList.Count, data.encountMasterList.Count, data.monsterMasterList.Count });

		PlayerPrefs.SetString("key", "value");
		// Clear on the boot loader is expected to wipe PlayerPrefs, and the dummy key set just
		// before proves that it did.
		UnityEngine.Object.FindObjectOfType<BootLoadingManager>().Clear();
		Assert.False(PlayerPrefs.HasKey("key"));
		Play.Run(0.2f);
		Assert.Equal("Battle", Engine.ActiveScene);
		Play.NoErrors();
	});

	[Fact]
	public void Taps_kill_monsters_for_gold_and_the_stage_goes_on() => Sandbox.Run(() =>
	{
		Play.Battle();
		int monster = GameManager._enemyStatus._id;
		// The first monster must be one of the first five ids of the first encounter entry.
		Assert.Contains(monster, ConstGameData.getInstance().constdata.encountMasterList[0]._monsterIdList.Take(5));
		Play.Do("tap");
		Assert.True(GameManager._enemyStatus._status._currentHp.CompareIsLess(GameManager._enemyStatus._status._maxHp));
		Assert.NotNull(Play.Shown("FlyText(Clone)/" + GameManager._enemyStatus._status._damage.GetValue()[0]));

		Play.TapUntil(() => GameManager._enemyStatus._zakoCount == 2);
		// After the first kill (slot 2), gold equals exactly one stage drop, so the test expects
		// the battle to start with no gold.
		Assert.Equal(GameManager._enemyStatus._stageMaster._drop.GetValue(), GameManager._systemStatus._gold.GetValue());
		Play.TapUntil(() => GameManager._enemyStatus._stageCount == 2);
		// Moving to stage 2 resets the slot counter to 1.
		Assert.Equal(1, GameManager._enemyStatus._zakoCount);
		Play.Run(0.1f);
		// Labels show as bracketed keys here, so the stage progress is checked through the key
		// names it displays.
		Assert.Equal("[2_w]", Play.Shown("StageProgress/Stage3"));
		Assert.Equal("[3_w]", Play.Shown("StageProgress/Max1"));
		// A critical tap must occur within TapUntil's default limit of 2000 taps.
		Play.TapUntil(() => GameManager._enemyStatus._status._isCritical);
		Play.NoErrors();
	});

	[Fact]
	public void Unlocked_allies_deal_dps_and_throw() => Sandbox.Run(() =>
	{
		Play.Battle();
		Game.DebugAddGold();
		// The debug gold pays for raising ally 1 to level 1, which unlocks it.
		Game.LevelUpAlly(1, 1);
		Play.CloseTutorials();
		Play.Run(0.1f);
		NumberValue before = GameManager._enemyStatus._status._currentHp.Clone();
		Play.Run(1.5f);
		// Either HP fell, or the monster died and the slot moved on; both show that the ally dealt
		// damage.
		Assert.True(GameManager._enemyStatus._status._currentHp.CompareIsLess(before) || GameManager._enemyStatus._zakoCount > 1);
		// With only one ally unlocked, the team DPS equals that ally's power.
		Assert.Equal(GameManager._allyStatus._allyList[0]._master._power.GetValue(), GameManager._allyStatus._DPS.GetValue());
		Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<AllyAttackController>());
		Play.Run(3f);
		Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<AllyEffectController>().Concat<Component>(UnityEngine.Object.FindObjectsOfType<AllyAttackController>()));
		Play.NoErrors();
	});

	[Fact]
	public void Boss_times_out_retries_and_drops_a_chest() => Sandbox.Run(() =>
	{
		Play.Battle();
		// Slot 11 is the boss slot.
		Play.TapUntil(() => GameManager._enemyStatus._zakoCount == 11);
		Play.Run(1f);
		BattleManager battle = BattleManager.Instance;
		// One second into the fight, the remaining boss time lies between 28 and 30 s.
		Assert.InRange(battle.BossTime, 28f, 30f);
		Assert.Equal(GameManager._enemyStatus._stageMaster._bossHp.GetValue(), GameManager._enemyStatus._status._maxHp.GetValue());

		// Thirty more seconds run the timer out, so the fight retreats to slot 10, sets the retire
		// flag and opens tutorial 009.
		Play.Run(30f);
		Assert.Equal(10, GameManager._enemyStatus._zakoCount);
		Assert.True(GameManager._enemyStatus._isRetireBoss);
		Assert.Equal("[tutorial_popup_j_009]", Play.Shown("TutorialImage"));
		Play.CloseTutorials();

		// While retired, each BossButton click flips between the boss (slot 11) and the retreat
		// (slot 10).
		Play.Do("click BossButton", "wait 1");
		Assert.Equal(11, GameManager._enemyStatus._zakoCount);
		Play.Do("click BossButton", "wait 1");
		Assert.Equal(10, GameManager._enemyStatus._zakoCount);
		Play.Do("click BossButton", "wait 1");
		Assert.Equal(11, GameManager._enemyStatus._zakoCount);

		BossDropController chest = UnityEngine.Object.FindObjectOfType<BossDropController>();
		Play.TapUntil(() => chest.isPlaying);
		Play.Run(1f);
		Play.CloseTutorials();
		// The chest animation must finish within 20 more taps, and it must leave at least one
		// material.
		Play.TapUntil(() => !chest.isPlaying, 20);
		Assert.False(GameManager._systemStatus._material.CompareIsLess(new NumberValue(1f)));
		Play.Run(1f);
		Assert.Equal(2, GameManager._enemyStatus._stageCount);
		Play.NoErrors();
	});

	[Fact]
	public void Chest_five_brings_the_stage_weapon() => Sandbox.Run(() =>
	{
		Play.Battle();
		// Reinitialises the player and places the enemy at stage 10, slot 10, then recomputes
		// status so that the boss comes one kill later.
		Game.InitPlayerData(100);
		Game.InitEnemyData(10, 10);
		Game.UpdateStatus();
		Play.TapUntil(() => GameManager._enemyStatus._zakoCount == 11);
		// Forces the chest to box type 0 with reward 5, which the test expects to give the stage's
		// weapon, id 2 at stage 10.
		GameManager._bossDropTreasure._boxType = 0;
		GameManager._bossDropTreasure._reword = 5;
		Play.Run(1f);
		BossDropController chest = UnityEngine.Object.FindObjectOfType<BossDropController>();
		Play.TapUntil(() => chest.isPlaying);
		Play.Run(1f);
		Play.CloseTutorials();
		Play.Run(10f);
		Assert.False(chest.isPlaying);
		Assert.Equal(2, GameManager._weaponStatus._currentWeaponId);
		Assert.True(FlyWeaponIcon.isAlive);
		Assert.Equal("[icon_Weapon_02]", Play.Shown("FlyWeapon(Clone)"));
		Play.CloseTutorials();
		Play.Run(4f);
		Assert.False(FlyWeaponIcon.isAlive);
		// Beating the stage 10 boss moves the battle on to stage 11.
		Assert.Equal(11, GameManager._enemyStatus._stageCount);
		Play.NoErrors();
	});

	[Fact]
	public void A_boss_whose_chest_draw_misses_drops_none() => Sandbox.Run(() =>
	{
		Play.Battle();
		// With TB1 to TB6 all set to 0, the test expects the chest draw to miss. RuleTests shows
		// that an all-zero weight list makes Lottery.Lot return -1.
		for (int i = 1; i <= 6; i++) ConstGameData.getInstance().constdata.setData("TB" + i, "0");
		Play.TapUntil(() => GameManager._enemyStatus._zakoCount == 11);
		Play.TapUntil(() => GameManager._enemyStatus._stageCount == 2);
		Assert.False(UnityEngine.Object.FindObjectOfType<BossDropController>().isPlaying);
		// With no chest opened, material stays below 1.
		Assert.True(GameManager._systemStatus._material.CompareIsLess(new NumberValue(1f)));
		Play.NoErrors();
	});

	[Fact]
	public void Story_panel_and_one_tab_at_a_time() => Sandbox.Run(() =>
	{
		Play.Battle();
		Assert.Equal("Lyric-1", Play.Shown("Story/Lyric"));
		Assert.Equal(GameManager._playerStatus._allTapDamage.GetValue(), Play.Shown("Story/TapDamage"));
		Assert.Equal("GP", Play.Shown("Story/GoldHead"));
		uTools.uTweenPosition story = UnityEngine.Object.FindObjectOfType<StoryManager>().GetComponent<uTools.uTweenPosition>();
		Play.Do("click StoryToggle");
		Assert.True(story.isToggle);
		// After the toggle, the story panel rests at the end point of its tween.
		Assert.Equal(story.to, story.transform.localPosition);

		TabManager tabs = TabManager.Instance;
		Play.Do("click AllyTab", "wait 0.1");
		// Only one tab is active at a time, and switching hides the previous one.
		Assert.True(tabs.TabAlly.activeSelf && !tabs.TabSkill.activeSelf);
		Play.Do("click SkillTab", "wait 0.1");
		Assert.True(tabs.TabSkill.activeSelf && !tabs.TabAlly.activeSelf && !tabs.TabWeapon.activeSelf);
		Assert.True(tabs.GetComponent<uTools.uTweenPosition>().isToggle);
		// Clicking the already open tab a second time closes the tab tween.
		Play.Do("click SkillTab");
		Assert.False(tabs.GetComponent<uTools.uTweenPosition>().isToggle);
		Play.NoErrors();
	});

	[Fact]
	public void Tutorials_show_once_in_turn_and_pause_the_game() => Sandbox.Run(() =>
	{
		Play.Start();
		Play.Run(1f);
		Assert.Equal("[tutorial_popup_j_001]", Play.Shown("TutorialImage"));
		// The first tutorial stops game time while it is open.
		Assert.Equal(0f, Time.timeScale);
		NumberValue hp = GameManager._enemyStatus._status._currentHp.Clone();
		Play.Do("tap", "wait 1");
		// Taps during the pause do no damage.
		Assert.Equal(hp.GetValue(), GameManager._enemyStatus._status._currentHp.GetValue());

		// Queues STAGE10 and then START. Since START has already been seen, closing tutorial 001
		// brings up 008 only, and closing that leaves none open and restores the time scale.
		TutorialManager.Instance.Execute(TutorialFlag.TUTORIAL_TYPE.STAGE10);
		TutorialManager.Instance.Execute(TutorialFlag.TUTORIAL_TYPE.START);
		Play.Do("click TutorialClose");
		Assert.Equal("[tutorial_popup_j_008]", Play.Shown("TutorialImage"));
		Play.Do("click TutorialClose");
		Assert.Null(Play.Shown("TutorialImage"));
		Assert.Equal(1f, Time.timeScale);

		Localization.ChangeLangage(Localization.Langage.English);
		TutorialManager.Instance.Execute(TutorialFlag.TUTORIAL_TYPE.GOTO_TOWN);
		// After switching to English, the image key changes from the _j_ form to the _e_ form.
		Assert.Equal("[tutorial_popup_e_010]", Play.Shown("TutorialImage"));
		Play.NoErrors();
	});

	[Fact]
	public void A_restart_carries_on_from_the_save()
	{
		Sandbox.Run(() =>
		{
			Play.Battle();
			Play.TapUntil(() => GameManager._enemyStatus._zakoCount == 3);
			Play.Do("pause");
			// Static state and captured variables do not survive into the next sandbox, so the
			// gold value travels through AppContext instead.
			AppContext.SetData("gold", GameManager._systemStatus._gold.GetValue());
		});
		Sandbox.Run(() =>
		{
			// keepSave leaves the "save" folder setting unchanged, so this second start loads what
			// the first run saved on pause.
			Play.Start();
			Play.Run(1f);
			Assert.Equal(3, GameManager._enemyStatus._zakoCount);
			Assert.Equal((string)AppContext.GetData("gold"), GameManager._systemStatus._gold.GetValue());
			Assert.True(GameManager._tutorialFlag.Get(TutorialFlag.TUTORIAL_TYPE.START));
			Play.NoErrors();
		}, keepSave: true);
	}

	[Fact]
	public void Time_away_pays_offline_gold_and_runs_down_cooldowns() => Sandbox.Run(() =>
	{
		Play.Battle();
		GameManager._systemStatus._gold.Plus(new NumberValue(1000000f));
		Game.LevelUpAlly(1, 1);
		Game.LevelUpPlayerSkill(PlayerSkillDataMaster.SKILLTYPE.A, 1);
		Play.CloseTutorials();
		SkillManager.Instance.PlaySkill(1);
		Play.Run(2f);
		Play.CloseTutorials();
		SkillStatus skill = GameManager._playerSkillStatus._playerSkillDataList[0];
		// Two seconds after skill A is used, its cooldown reads between 55 and 60 s.
		Assert.InRange(skill._currentCoolDownTime, 55f, 60f);

		Play.Do("pause");
		SuspendStatus saved = SaveDataManager.Load(new SuspendStatus());
		// Backdating the saved pause time by an hour makes the resume treat the game as one hour
		// away.
		saved._suspendPauseTime = DateTime.Now.AddSeconds(-3600);
		SaveDataManager.Save(saved);
		NumberValue gold = GameManager._systemStatus._gold.Clone();
		Play.Do("resume", "wait 0.1");
		Assert.True(gold.CompareIsLess(GameManager._systemStatus._gold));
		Assert.Equal("[tutorial_popup_j_011]", Play.Shown("TutorialImage"));
		// An hour away is longer than the remaining cooldown, so the cooldown reads 0 and offline
		// gold is paid with tutorial 011.
		Assert.Equal(0f, GameManager._playerSkillStatus._playerSkillDataList[0]._currentCoolDownTime);
		Play.NoErrors();
	});

	[Fact]
	public void Suspend_is_saved_every_30_s_no_frame_runs_while_paused_and_a_boss_fight_retreats_on_resume() => Sandbox.Run(() =>
	{
		Play.Battle();
		// Wiping PlayerPrefs first means HasKey can only pass if a suspend save was written during
		// the 31-second run.
		PlayerPrefs.DeleteAll();
		Play.Run(31f);
		Assert.True(SaveDataManager.HasKey<SuspendStatus>());
		Play.TapUntil(() => GameManager._enemyStatus._zakoCount == 11);
		Play.Run(1f);
		float bossTime = BattleManager.Instance.BossTime;
		int frame = Time.frameCount;
		Play.Do("pause", "wait 40");
		// Forty seconds of paused waiting must advance neither the frame count nor the boss timer.
		Assert.Equal((frame, bossTime), (Time.frameCount, BattleManager.Instance.BossTime));
		Play.Do("resume", "wait 1");
		// Resuming in the middle of a boss fight retreats to slot 10 and sets the retire flag.
		Assert.Equal(10, GameManager._enemyStatus._zakoCount);
		Assert.True(GameManager._enemyStatus._isRetireBoss);
		Play.NoErrors();
	});

	[Fact]
	public void Output_file_appends_the_stage_table() => Sandbox.Run(() =>
	{
		string file = Path.Combine(Application.dataPath, "TestFile", "02_敵ステータス情報.csv");
		// The line count already in the file is noted first, so only the lines this run appends
		// are checked.
		int before = File.Exists(file) ? File.ReadAllLines(file).Length : 0;
		Play.Start("OutputFile");
		Play.Run(Host.Step);
		string[] lines = File.ReadAllLines(file).Skip(before).ToArray();
		Assert.StartsWith("ステージ数\t", lines[0]);
		// Index 0 is the header, and exactly 999 lines have nine tab-separated fields, one per
		// stage, with stage 999 at index 999.
		Assert.Equal(999, lines.Count(l => l.Split('\t').Length == 9));
		Assert.StartsWith("999\t", lines[999]);
		Play.NoErrors();
	});

	static void At(int stage, int zako)
	{
		// Places the enemy directly at a stage and slot, without any fighting.
		Game.InitEnemyData(stage, zako);
	}

	[Fact]
	public void Slots_run_to_the_boss_at_11_then_the_next_stage() => Sandbox.Run(() =>
	{
		Play.Battle();
		At(1, 10);
		// From slot 10, one step reaches the boss slot 11.
		Game.GotoNextZako(1);
		Assert.Equal(11, GameManager._enemyStatus._zakoCount);
		GameManager._bossDropTreasure._boxType = 2;
		Game.GotoNextZako(1);
		Assert.Equal((2, 1), (GameManager._enemyStatus._stageCount, GameManager._enemyStatus._zakoCount));
		// Leaving the boss slot moves to stage 2, slot 1, and resets the box type to -1.
		Assert.Equal(-1, GameManager._bossDropTreasure._boxType);
		At(1, 5);
		// From slot 5, a step of 3 lands on slot 7. From slot 9, a step of 5 stops at 11 and goes
		// no further.
		Game.GotoNextZako(3);
		Assert.Equal(7, GameManager._enemyStatus._zakoCount);
		At(1, 9);
		Game.GotoNextZako(5);
		Assert.Equal(11, GameManager._enemyStatus._zakoCount);
		At(999, 11);
		Game.GotoNextZako(1);
		// Stage 999 is the last stage: passing its boss keeps the stage at 999 and returns to slot
		// 1.
		Assert.Equal((999, 1), (GameManager._enemyStatus._stageCount, GameManager._enemyStatus._zakoCount));

		At(3, 11);
		Game.RetireBoss();
		// Retiring from stage 3's boss drops to slot 10 and sets the flag, and further steps stay
		// at slot 10.
		Assert.Equal((3, 10, true), (GameManager._enemyStatus._stageCount, GameManager._enemyStatus._zakoCount, GameManager._enemyStatus._isRetireBoss));
		Game.GotoNextZako(1);
		Assert.Equal(10, GameManager._enemyStatus._zakoCount);
		Game.ReturnBoss();
		// ReturnBoss goes back to slot 11, clears the flag and restores the boss to full HP.
		Assert.Equal((11, false), (GameManager._enemyStatus._zakoCount, GameManager._enemyStatus._isRetireBoss));
		Assert.Equal(GameManager._enemyStatus._stageMaster._bossHp.GetValue(), GameManager._enemyStatus._status._currentHp.GetValue());
	});

	static NumberValue GoldFor(int stage, int zako)
	{
		At(stage, zako);
		NumberValue before = GameManager._systemStatus._gold.Clone();
		// The damage here is 10^30 (mantissa 1, shift -30), enough to kill in one hit. The
		// function returns the gold gained from that kill.
		Game.DirectAttack(new NumberValue(1, -30));
		NumberValue gained = GameManager._systemStatus._gold.Clone();
		gained.Minus(before);
		return gained;
	}

	[Fact]
	public void A_kill_pays_the_drop_and_a_boss_its_boss_drop() => Sandbox.Run(() =>
	{
		Play.Battle();
		string zako = GoldFor(5, 3).GetValue();
		// A kill at slot 3 pays the stage's drop, and a kill at slot 11 pays its boss drop.
		Assert.Equal(GameManager._enemyStatus._stageMaster._drop.GetValue(), zako);
		string boss = GoldFor(5, 11).GetValue();
		Assert.Equal(GameManager._enemyStatus._stageMaster._bossDrop.GetValue(), boss);
		Assert.NotEqual(zako, boss);
	});

	/// <summary>Pauses, moves the saved pause time back by the seconds, resumes: the offline gold of that resume.</summary>
	static NumberValue Away(double seconds)
	{
		Play.Do("pause");
		SuspendStatus saved = SaveDataManager.Load(new SuspendStatus());
		saved._suspendPauseTime = DateTime.Now.AddSeconds(-seconds);
		SaveDataManager.Save(saved);
		// The change in _suspendGold, not in the wallet gold, is what this helper measures.
		NumberValue before = GameManager._suspendStatus._suspendGold.Clone();
		Play.Do("resume");
		NumberValue gained = GameManager._suspendStatus._suspendGold.Clone();
		gained.Minus(before);
		return gained;
	}

	[Fact]
	public void Offline_gold_follows_the_GS_formula_from_60_s_to_7_days() => Sandbox.Run(() =>
	{
		Play.Battle();
		GameManager._systemStatus._gold.Plus(new NumberValue(1000000f));
		Game.LevelUpAlly(1, 1);
		Play.CloseTutorials();
		Play.Run(1f);
		// Expected gold for one hour: 3600 × DPS ÷ stage HP × drop × GS.
		NumberValue expected = new NumberValue(3600.0);
		expected.Multiplied(GameManager._allyStatus._DPS);
		expected.Divided(GameManager._enemyStatus._stageMaster._hp);
		expected.Multiplied(GameManager._enemyStatus._stageMaster._drop);
		expected.Multiplied(new NumberValue(ConstGameData.CONSTDATA.GS));
		NumberValue hour = Away(3600.5);
		Assert.Equal(expected.GetValue(), hour.GetValue());
		Assert.True(GameManager._suspendStatus._isSuspendGoldGet);

		// A gap of 59 s pays nothing.
		Assert.Equal("0", Away(59).GetValue());
		// Eight days pay the same as seven, so the offline gold stops growing at seven days.
		Assert.Equal(Away(7 * 86400).GetValue(), Away(8 * 86400).GetValue());
		Assert.True(hour.CompareIsLess(Away(7 * 86400)));
	});

	[Fact]
	public void Play_days_count_on_through_one_day_gaps() => Sandbox.Run(() =>
	{
		Play.Battle();
		PlayRecord record = GameManager._playRecord;
		record.StartTime = DateTime.Now.AddDays(-3);
		record.SaveTime = DateTime.Now.AddDays(-1);
		// Starting 3 days ago and last saved 1 day ago, SetStartTime keeps the run going, which
		// counts 4 play days.
		Game.SetStartTime();
		record.SaveTime = DateTime.Now;
		Assert.Equal(4, Game.GetContPlayDay());

		record.SaveTime = DateTime.Now.AddDays(-2);
		// A 2-day gap since the last save restarts the count at 1.
		Game.SetStartTime();
		record.SaveTime = DateTime.Now;
		Assert.Equal(1, Game.GetContPlayDay());

		record.StartTime = DateTime.Now.AddDays(2);
		// A start time in the future counts as 1 day.
		Assert.Equal(1, Game.GetContPlayDay());
	});
}
