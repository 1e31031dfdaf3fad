/*
 * Runs an idle tap battle: the game's progress lives in static status objects, and this singleton
 * component loads and saves them through SaveDataManager and applies the combat and economy rules
 * to them. InitAnyData must run first: it loads or builds each status, starts the repeating ally
 * attack and the periodic suspend save, and resumes skill cooldowns. Damage from taps, skills and
 * allies goes through DirectAttack, which pays gold on the killing hit; GotoNextZako then moves
 * the enemy on, with _zakoCount 1 to 10 meaning regular enemies and 11 the boss. The upgrade and
 * reward methods end with UpdateStatus, which rebuilds button texts, affordability flags and
 * cached tap damage from the shared statics. Skill timers are coroutines kept in a dictionary by
 * key so they can be stopped and restarted together.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// GameManagerコンポーネント.
/// ゲーム管理（保存データ管理、通常アクション・スキルアクション管理）を行う
/// </summary>
public class GameManager : SingletonMonoBehaviour<GameManager> {

    /** 武器の最大数 */
    private const int WEAPON_MAX_COUNT = 30;

    /** デバッグ用モード */
    public bool isDebug = false;

	/** タップ可能フラグ */
	public bool isTapEnable = false;
	
	/**イニシャライズ終了フラグ*/
	public bool isInitEnd = true;
	
	/** バトルマネージャー */
	private BattleManager battleManager = null;
	
	/**コルーチン管理*/
	//すべての有効なコルーチン管理リスト
	private Dictionary<string, List<IEnumerator>> _activecoroutineList 
	= new Dictionary<string, List<IEnumerator>>();
	
	/** タスクキルフラグ */
	private bool taskKillFlg = true;
	
	/***戦闘力上昇のサインフラグ*/
	public static bool _isActiveSignal = false;
	
	/***********************************************/
	/** ゲームステータス */
	/***********************************************/

	/**ゲームステータス*/
	public static BattleSystemStatus _systemStatus = new BattleSystemStatus();
	/**プレイヤーステータス*/
	public static BattlePlayerStatus _playerStatus = new BattlePlayerStatus();
	/**プレイヤースキルステータス*/
	public static BattlePlayerSkillStatus _playerSkillStatus = new BattlePlayerSkillStatus();
	/**エネミーステータス*/
	public static BattleEnemyStatus _enemyStatus = new BattleEnemyStatus();
	/**アライステータス*/
	public static BattleAllyStatus _allyStatus = new BattleAllyStatus();
	/**武器ステータス*/
	public static BattleWeaponStatus _weaponStatus = new BattleWeaponStatus();
	/**オーブステータス*/
	public static BattleOrbStatus _orbStatus = new BattleOrbStatus();
	/**町報酬ステータス*/
	public static TownReward _townReward = new TownReward();
	/**ショップステータス*/
	public static BattleShopItemStatus _shopItemStatus = new BattleShopItemStatus();
	/**サスペンドステータス*/
	public static SuspendStatus _suspendStatus = new SuspendStatus();
	/**ボスドロップステータス*/
	public static BossDropTreasure _bossDropTreasure = new BossDropTreasure();
	/**プレイ記録ステータス*/
	public static PlayRecord _playRecord = new PlayRecord();
	/*チュートリアル*/
	public static TutorialFlag _tutorialFlag = new TutorialFlag();
	/*アライスキル発動による弾ダメージ*/
	public static Action<NumberValue> _skill02DamageCallback = null;
	/*アライユニットが解放された時のコールバック*/
	public static Action<int> _allyUnlockCallback = null;
	
	/// <summary>
	/// セーブ処理
	/// </summary>
	public void Save()
	{
		//ゲーム内のデータをセーブ
		SaveDataManager.Save<BattleSystemStatus> ( _systemStatus );
		// Each status is written in turn; _townReward is not among them, so its values are rebuilt
		// by GotoTown rather than restored from a save.
		SaveDataManager.Save<BattlePlayerStatus> ( _playerStatus );
		SaveDataManager.Save<BattlePlayerSkillStatus> ( _playerSkillStatus );
		SaveDataManager.Save<BattleEnemyStatus> ( _enemyStatus );
		SaveDataManager.Save<BattleAllyStatus> ( _allyStatus );
		SaveDataManager.Save<BattleWeaponStatus> ( _weaponStatus );
		SaveDataManager.Save<BattleOrbStatus> ( _orbStatus );
		SaveDataManager.Save<SuspendStatus> ( _suspendStatus );
		SaveDataManager.Save<BattleShopItemStatus> ( _shopItemStatus );
		SaveDataManager.Save<BossDropTreasure> ( _bossDropTreasure );
		// SaveTime is stamped just before PlayRecord is written, so the stored record carries this
		// save's time; SetStartTime and GetContPlayDay compare calendar dates against it.
		_playRecord.SaveTime = DateTime.Now;
		SaveDataManager.Save<PlayRecord>( _playRecord );
		SaveDataManager.Save<TutorialFlag>( _tutorialFlag );
		
		// PlayerPrefs.Save is called once after all writes so any pending PlayerPrefs changes
		// reach disk together.
		PlayerPrefs.Save();
	}
	
	/***********************************************/
	/** 時間管理 */
	/***********************************************/
	
	/// <summary>
	/// コルーチンをチェックして無かったら追加する
	/// </summary>
	/// <param name="key">Key. 処理のキー</param>
	/// <param name="value">Value. チェックするコルーチン</param>
	private void AddCoroutine(string key, IEnumerator value){
		// The list for a key is created on first use. The caller must already have started the
		// coroutine; this only tracks it so RemoveCoroutine, StopAllCoroutine and
		// StartAllCoroutine can reach it. Adding to an existing key appends, so several coroutines
		// can share one key.
		if (!_activecoroutineList.ContainsKey(key)){
			_activecoroutineList.Add(key, new List<IEnumerator>());
		}
		_activecoroutineList[key].Add(value);
	}
	
	/// <summary>
	/// コルーチンの削除処理
	/// </summary>
	/// <param name="key">Key.</param>
	private void RemoveCoroutine(string key){
		// Stops every coroutine under the key and then forgets the key; an unknown key does
		// nothing.
		if (_activecoroutineList.ContainsKey(key)){
			foreach (IEnumerator a in _activecoroutineList[key]){
				StopCoroutine(a);
			}
			_activecoroutineList.Remove(key);
		}
	}

	/// <summary>
	/// コルーチンのスタート処理
	/// </summary>
	private void StartAllCoroutine(){
		// Restarts every tracked enumerator. A C# iterator keeps its position, so a stopped
		// coroutine continues where it paused, and one that already finished ends at once.
		foreach (List<IEnumerator> a in _activecoroutineList.Values){
			foreach (IEnumerator b in a){
				StartCoroutine(b);
			}
		}
	}

	/// <summary>
	/// コルーチンの停止処理
	/// </summary>
	private void StopAllCoroutine(){
		// Unlike RemoveCoroutine, entries are kept after stopping so StartTimer can resume them
		// later.
		foreach (List<IEnumerator> a in _activecoroutineList.Values){
			foreach (IEnumerator b in a){
				StopCoroutine(b);
			}
		}
	}

	/// <summary>
	/// スキル発動時間カウント開始
	/// </summary>
	public static void StartTimer(){
		// Static entry point that forwards to the singleton, so callers without a reference can
		// pause or resume all tracked skill coroutines.
		SingletonMonoBehaviour<GameManager>.getInstance().StartAllCoroutine();
	}

	/// <summary>
	/// スキル発動時間カウント停止
	/// </summary>
	public static void StopTimer(){
		SingletonMonoBehaviour<GameManager>.getInstance().StopAllCoroutine();
	}
	/***********************************************/

	/*********************************************/
	/** Skill Activity */
	/*********************************************/
	
	
	public void GotoScene(string sceneName)
	{
		// A zako count of 11 marks the boss fight; leaving the scene then goes through RetireBoss
		// so the player comes back to regular enemies.
		if (GameManager._enemyStatus._zakoCount == 11)
		{
			RetireBoss();	// ボス状態の時だとボスから戻った時に落とし物がなくなるので、次の雑魚に設定する
		}else{
			// If the current enemy is already dead but GotoNextZako has not run yet, the enemy is
			// advanced by one now so a dead enemy is never saved as current.
			if(_enemyStatus._status._isDead){
				GotoNextZako(1);// これから撤退かマップに戻るので敵死んでるけど更新さっとく
			}
		}
        // Everything is saved through SuspendIntervalSave before the scene switch, so the suspend
        // timestamps and snapshots match the state being left.
        SuspendIntervalSave();
		SceneManager.LoadScene(sceneName);
	}

	/// <summary>
	/// Ally damage per second: the power of each unlocked ally, raised by that ally's own DPS
	/// ability percent, summed, then scaled by orb A, the party AllDamage percent, skill D while
	/// active and the boss bonus. Example: allies of power 100 (20% DPS) and 50 give 120 + 50 =
	/// 170; orb A 10% gives 187; with skill D active at value 2 the result is 374.
	/// </summary>
	private NumberValue GetAllyAttackDamage()
	{
		NumberValue ret = new NumberValue(0, 0);
        foreach (AllyStatus status in _allyStatus._allyList.Where(c => c._isUnlock == true))
        {
            NumberValue temp = status._master._power.Clone();
            // GetStatusUpPar counts the ally's learned abilities without the unlock-level filter
            // that AllyStatusUpPar applies.
            temp.Multiplied(1.0 + GetStatusUpPar(status._master._id, AllySkill.SkillType.DPS) * 0.01);

            ret.Plus ( temp );

		}
		
        var allyStatus = AllyStatusUpPar();

        ret.Multiplied((1.0 + GetOrbValue(OrbDataMaster.ORBTYPE.A)));
        ret.Multiplied ( 1.0 + allyStatus [ AllySkill.SkillType.AllDamage  ] * 0.01 );
       
        // GetSkillPoint returns 0 while skill D is inactive, so the check keeps the total from
        // being multiplied by 0 and only applies values of at least 1.
        float attackSkillPower = GetSkillPoint(PlayerSkillDataMaster.SKILLTYPE.D);
       
        if(attackSkillPower >= 1.0f){
	        ret.Multiplied( GetSkillPoint(PlayerSkillDataMaster.SKILLTYPE.D) );
        }

		// ボス戦時のダメージ上昇
		if (GameManager._enemyStatus._zakoCount == 11)
		{
			// The boss bonus is applied only while fighting the boss (zako count 11).
			ret.Multiplied ( 1.0 + allyStatus [ AllySkill.SkillType.BossDamage  ] * 0.01 );
		}
		
		return ret;
	}
	
	/// <summary>
	/// Returns the orb's percent as a fraction, e.g. 25 becomes 0.25, or 0 while the orb is locked.
	/// First throws if no orb of that type exists; InitAnyData adds an entry for every ORBTYPE.
	/// </summary>
	private double GetOrbValue(OrbDataMaster.ORBTYPE orbType)
	{
		OrbStatus status = _orbStatus._orbList.First(c => c._master._orbType == orbType);

        return (status._isUnlock) ? status._master._orbValue * 0.01 : 0;
    }

	/// <summary>
	/// Same lookup as GetOrbValue but returns the raw value unscaled, which
	/// GetSkillActiveTimeOrbEffect uses directly as extra seconds.
	/// </summary>
	public float GetRawOrbValue(OrbDataMaster.ORBTYPE orbType)
	{
		OrbStatus status = _orbStatus._orbList.First(c => c._master._orbType == orbType);
		return (status._isUnlock) ? status._master._orbValue : 0;
	}

	public CharacterTmp ChangeEnemy()
	{
		// Only the enemy id is taken from the character data; HP and stage data stay as
		// InitEnemyData set them.
		CharacterTmp characterData = CharacterManager.Instance.GetCharacterData();
		GameManager._enemyStatus._id = characterData._monsterId;
		
		return characterData;
    }

	/// <summary>
	/// The cost is read from the current level's data before InitPlayerData replaces _playerStatus,
	/// so the price paid is the one shown on the button. UpdateStatus must run before the tutorial
	/// checks because it recomputes _isEvolution from the new level.
	/// </summary>
	public void LevelUpPlayer(int levelUpCount)
	{
		SingletonMonoBehaviour<AudioManager>.getInstance().PlaySE(AudioManager.SEList.LevUP);
		//お金消費
        _systemStatus._gold.Minus(GameManager._playerStatus._playerData._levelUpCost);
		InitPlayerData(GameManager._playerStatus._playerData._level + levelUpCount);
		UpdateStatus();

        // MAX_LEVEL is updated only after the level change has been applied.
        _playRecord.UpdateValue(PlayRecord.RECORD_TYPE.MAX_LEVEL, GameManager._playerStatus._playerData._level);
		//チュートリアル
		if(GameManager._playerStatus._playerData._level >= 10){
			TutorialManager.Instance.Execute(TutorialFlag.TUTORIAL_TYPE.SKILL_UNLOCK);
		}
		if(GameManager._playerStatus._isEvolution){
			TutorialManager.Instance.Execute(TutorialFlag.TUTORIAL_TYPE.GOTO_TOWN);
		}
	}

	/// <summary>
	/// The first call on a locked skill only unlocks it and charges the unlock cost; later calls
	/// charge the level-up cost and load the master data for current level plus `level`, so `level`
	/// is an increment.
	/// </summary>
	public void LevelUpPlayerSkill(PlayerSkillDataMaster.SKILLTYPE updateSkillType, int level)
	{
		// First throws if the skill type has no entry; InitAnyData and GotoTown create one for
		// each of A to E.
		var skillStatus = GameManager._playerSkillStatus._playerSkillDataList.First(c => c._skillMasterData._skillType == updateSkillType);
		//アンロックの場合
        if (!skillStatus._isUnlock)
        {
			SingletonMonoBehaviour<AudioManager>.getInstance().PlaySE(AudioManager.SEList.aquireItem);
			skillStatus._isUnlock = true;
			//お金消費
			_systemStatus._gold.Minus(skillStatus._skillMasterData._unlockCost);
        }
        else
        {
			SingletonMonoBehaviour<AudioManager>.getInstance().PlaySE(AudioManager.SEList.LevUP);
			//お金消費
			_systemStatus._gold.Minus(skillStatus._skillMasterData._levelUpCost);
	        InitPlayerSkillData(updateSkillType, GameManager._playerSkillStatus._playerSkillDataList.First(c => c._skillMasterData._skillType == updateSkillType)._skillMasterData._level + level);
        }
		UpdateStatus();
    }

    /// <summary>
    /// An ally moves through three steps: unlock, then buying a pending ability, then ordinary
    /// level-ups. Which branch runs depends on _isUnlock and on _isAbilityUnlock, which
    /// UpdateAllyStatus sets false when the ally's level matches the next ability threshold.
    /// </summary>
    public void LevelUpAlly(int id, int levelUpCount)
    {
		var allyStatus = GameManager._allyStatus._allyList.First(c => c._master._id == id);

        if(!allyStatus._isUnlock){
			SingletonMonoBehaviour<AudioManager>.getInstance().PlaySE(AudioManager.SEList.aquireItem);
            allyStatus._isUnlock = true;
			//お金消費
			_systemStatus._gold.Minus(allyStatus._master._levelUpCost);
			//ロックを強制的に解除
			InitAllyData(id, 1);
			// Listeners are told the id after the ally has been unlocked and its level 1 data
			// loaded.
			if(_allyUnlockCallback != null){
				_allyUnlockCallback(id);
			}
        }else if(!allyStatus._isAbilityUnlock){
			SingletonMonoBehaviour<AudioManager>.getInstance().PlaySE(AudioManager.SEList.aquireItem);
            allyStatus._isAbilityUnlock = true;
            // The next ability slot is the count of set flags, which assumes flags are set from
            // index 0 upward. Example: flags T,T,F,F,F,F,F give index 2, so cost 2 is charged and
            // flag 2 is set.
            NumberValue costGold = allyStatus._master._unlockAbilityCost[
                allyStatus._unlockAbilityList.Count(c => c == true)];
            allyStatus._unlockAbilityList[
                allyStatus._unlockAbilityList.Count(c => c == true)] = true;
			//お金消費
			_systemStatus._gold.Minus(costGold);
        }else{
			SingletonMonoBehaviour<AudioManager>.getInstance().PlaySE(AudioManager.SEList.LevUP);
			//お金消費
			_systemStatus._gold.Minus(allyStatus._master._levelUpCost);
	        // Level-ups always add one level; levelUpCount is not used in this branch.
	        InitAllyData(id, allyStatus._master._level+1);
        }
		UpdateStatus();
		// MAX_ALLY_NUM is compared with the number of unlocked allies after the change.
		_playRecord.UpdateValue(PlayRecord.RECORD_TYPE.MAX_ALLY_NUM, SingletonMonoBehaviour<GameManager>.getInstance().GetAllyEmployNum());
    }

    /// <summary>
    /// Orbs are paid for with the _orb currency rather than gold; a locked orb is only unlocked, an
    /// unlocked one moves up levelUpCount levels.
    /// </summary>
    public void LevelUpOrb(OrbDataMaster.ORBTYPE type, int levelUpCount)
    {
	    var orbStatus = GameManager._orbStatus._orbList.First(c => c._master._orbType == type);
        if(!orbStatus._isUnlock){
			SingletonMonoBehaviour<AudioManager>.getInstance().PlaySE(AudioManager.SEList.aquireItem);
            _systemStatus._orb.Minus(orbStatus._master._unlockCost);
            orbStatus._isUnlock = true;
        }else{
			SingletonMonoBehaviour<AudioManager>.getInstance().PlaySE(AudioManager.SEList.LevUP);
            _systemStatus._orb.Minus(orbStatus._master._levelUpCost);
            InitOrbData(type, orbStatus._master._level+levelUpCount);
        }
        UpdateStatus();
    }
    
    /// <summary>
    /// zakoCount is the step: how many enemy slots one advance covers. While retreating from the
    /// boss the player is held at slot 10 of the same stage until ReturnBoss clears the flag.
    /// </summary>
    public void GotoNextZako(int zakoCount)
    {
		if(_enemyStatus._isRetireBoss)
		{
			_enemyStatus._zakoCount = 10;
			InitEnemyData(_enemyStatus._stageCount, _enemyStatus._zakoCount);
		}
		else
		{
			int targetZakoCount;
			if(_enemyStatus._zakoCount <= 10){
			    // Rounds the current slot down to a multiple of the step and adds one step.
			    // Example, step 3: slot 4 gives ((3/3)*3)+1+3 = 7; slot 10 gives 13, which is
			    // capped at 11 so the boss is never skipped.
			    targetZakoCount = (((_enemyStatus._zakoCount-1) / zakoCount) * zakoCount) + 1 + zakoCount;
				if(targetZakoCount > 11){
					targetZakoCount = 11;
				}
			}else{
				// From the boss (11) the target becomes 12, which rolls over to the next stage
				// below.
				targetZakoCount = _enemyStatus._zakoCount+1;
			}

			// Integer division carries 12 into the next stage at slot 1; any target below 12 stays
			// in the current stage at that slot.
			InitEnemyData(_enemyStatus._stageCount + (targetZakoCount / 12),
	            (targetZakoCount >= 12) ? 1 : targetZakoCount % 12);
	        // Recorded after InitEnemyData, which caps the stage count at 999.
	        _playRecord.UpdateValue(PlayRecord.RECORD_TYPE.MAX_STAGE, _enemyStatus._stageCount);

            // ボスキルで次倒す敵がボス以外になったら宝に情報こわす
            if ((targetZakoCount/12) >= 1 )
            {
				// Once the boss is passed, -1 marks the boss treasure as empty so it cannot be
				// claimed on the next stage.
				_bossDropTreasure._boxType = -1;
				_bossDropTreasure._reword = -1;
            }
		}
	}
	
	public void RetireBoss()
	{
		// The flag makes GotoNextZako place the player back at slot 10 of the same stage.
		_enemyStatus._isRetireBoss = true;
		GotoNextZako(1);
	}
	
	public void ReturnBoss()
	{
		// Clearing the flag lets GotoNextZako advance from slot 10 to the boss at slot 11.
		_enemyStatus._isRetireBoss = false;
		GotoNextZako(1);
	}

	/// <summary>
	/// Pays the kill reward only when the enemy is dead; DirectAttack calls it right after the
	/// killing hit. Gold = base drop (boss drop for slot 11) × (1 + shop type C) × (1 + DropGold%)
	/// × (1 + skill E while active), at least 1. Example: drop 10, shop 0.5, DropGold 20 gives 10 ×
	/// 1.5 × 1.2 = 18.
	/// </summary>
	private void GetGoldCount()
	{
		if(_enemyStatus._status._isDead)
		{
			//現在の雑魚Hpが０になったらの処理
			Dictionary<AllySkill.SkillType, double> allySkillValue = AllyStatusUpPar();
			//雑魚のドロップ数をとってくる
			NumberValue goldCount = _enemyStatus._stageMaster._drop.Clone();
			// 最後に倒すのがボスだったらボスのドロップ数
			if ( _enemyStatus._zakoCount == 11 )
			{
				goldCount = _enemyStatus._stageMaster._bossDrop.Clone();
			}
			
			// GetGoldUpPer's sum is added to 1.0 unscaled, unlike the ally percent on the next
			// line, which is multiplied by 0.01.
			goldCount.Multiplied(1.0 + GetGoldUpPer());
			goldCount.Multiplied(1.0 + allySkillValue[AllySkill.SkillType.DropGold] * 0.01);
			goldCount.Multiplied(1.0 + GetSkillPoint(PlayerSkillDataMaster.SKILLTYPE.E));
			
			// Amounts below 1 are raised to exactly 1, so every kill pays something.
			if (goldCount.CompareIsLess(new NumberValue(1f))) //最小取得ゴールドが1未満の時
			{
				goldCount = new NumberValue(1f); //取得GPは1
			}
			GetGold(goldCount);
		}
	}

	/// <summary>
	/// Adds the percent of every unlocked shop item of type C; with none unlocked it returns 0.
	/// </summary>
	private float GetGoldUpPer()
	{
		float upPer = 0;
		foreach (ShopItemStatus item in _shopItemStatus.statusList)
		{
			if(SingletonMonoBehaviour<ShopItemData>.getInstance().GetShopItemType(item._itemId) == ShopItemData.ITEMTYPE.C
                && item._isUnlock){
				upPer += SingletonMonoBehaviour<ShopItemData>.getInstance().GetShopItemPercent(
				    item._itemId);
			}
		}
		return upPer;
	}
	/// <summary>
	/// Material from a boss treasure box is the regular enemy's HP (not the boss HP) divided by the
	/// box's TM constant; box 5 uses the TM4 divisor and also tries to award a stage weapon. Box
	/// numbers outside 1 to 5 skip the division and pay the full HP.
	/// </summary>
	public NumberValue GetBossTreasureBox(int boxNo,bool isFlying = false)
	{
        var consts = SingletonMonoBehaviour<ConstGameData>.getInstance();

		NumberValue itemCount = _enemyStatus._stageMaster._hp.Clone();

		bool isSelect = true;

		if(boxNo == 1){
			itemCount.Divided((int)consts.GetValuePower(ConstGameData.CONSTDATA.TM1));
		}else if(boxNo == 2){
            itemCount.Divided((int)consts.GetValuePower(ConstGameData.CONSTDATA.TM2));
		}else if(boxNo == 3){
		    itemCount.Divided((int)consts.GetValuePower(ConstGameData.CONSTDATA.TM3));
		}else if(boxNo == 4){
		    itemCount.Divided((int)consts.GetValuePower(ConstGameData.CONSTDATA.TM4));
		}else if(boxNo == 5){
		    itemCount.Divided((int)consts.GetValuePower(ConstGameData.CONSTDATA.TM4));
			isSelect = GetStageWeapon(isFlying);
		}

		// The payout is raised to at least 1 before any doubling, so the smallest box-5 payout
		// without a weapon is 2.
		if(itemCount.CompareIsLess(new NumberValue(1f))) //最小取得ゴールドが1未満の時
		{
			itemCount = new NumberValue(1f); //取得GPは1
		}

		// When box 5 finds its weapon already owned, the material is doubled instead.
		if(!isSelect){
			itemCount.Multiplied(2.0);
		}
		// ゲットする
		GetMaterial(itemCount);

		return itemCount;
	}

	/// <summary>
	/// The stored offline gold is credited first and copied before the fields are cleared, so the
	/// returned value is what was paid.
	/// </summary>
	public NumberValue GetSuspendGold(){
		GetGold(_suspendStatus._suspendGold);
		NumberValue suspendGold = _suspendStatus._suspendGold.Clone();
		_suspendStatus._isSuspendGoldGet = false;
		_suspendStatus._suspendGold = new NumberValue(0, 0);
		return suspendGold;
	}

	/// <summary>
	/// Flying gold is the FTG constant times the current stage's drop, with none of the multipliers
	/// used for kills.
	/// </summary>
	public NumberValue GetFlyingGold(){
		NumberValue itemCount = new NumberValue(ConstGameData.CONSTDATA.FTG);
        itemCount.Multiplied(_enemyStatus._stageMaster._drop);
		GetGold(itemCount);
		return itemCount;
	}

	/// <summary>
	/// rtbn 1 to 5 choose RTB1 to RTB5; every other value, including 0 or negatives, falls to RTB6.
	/// The chosen constant is scaled by the stage drop.
	/// </summary>
	public NumberValue GetBonusGold(int rtbn){
		NumberValue itemCount;

		if(rtbn == 1){
			itemCount = new NumberValue(ConstGameData.CONSTDATA.RTB1);
		}else if(rtbn == 2){
            itemCount = new NumberValue(ConstGameData.CONSTDATA.RTB2);
		}else if(rtbn == 3){
		    itemCount = new NumberValue(ConstGameData.CONSTDATA.RTB3);
		}else if(rtbn == 4){
		    itemCount = new NumberValue(ConstGameData.CONSTDATA.RTB4);
		}else if(rtbn == 5){
		    itemCount = new NumberValue(ConstGameData.CONSTDATA.RTB5);
		}else{
		    itemCount = new NumberValue(ConstGameData.CONSTDATA.RTB6);
		}

        itemCount.Multiplied(_enemyStatus._stageMaster._drop);
		GetGold(itemCount);
		return itemCount;
	}

	private bool GetStageWeapon(bool isFlying)
	{
		// Builds weapon id → stage threshold for ids 1 to 30 from the constants BS1 onward, then
		// picks the last weapon whose threshold is at most the current stage. Non-flying boxes
		// only consider ids up to 28. Last throws if no threshold is reached.
		var stage = _enemyStatus._stageCount;
		var weaponDataList = new Dictionary<int, long>();
		for(int i = 0; i < WEAPON_MAX_COUNT; i++){
			ConstGameData.CONSTDATA v = 
                ConstGameData.CONSTDATA.BS1 + i;
			weaponDataList.Add(i + 1, SingletonMonoBehaviour<ConstGameData>.getInstance().GetValuePower(v));
		}

		KeyValuePair<int, long> getWeaponData;
		if(!isFlying){
			getWeaponData = weaponDataList
                .Where(c => c.Key <= 28)
                .Last(c => c.Value <= stage);
		}else{
			getWeaponData = weaponDataList
                .Last(c => c.Value <= stage);
		}

		// _type 1 marks a weapon obtained in the current run; GotoTown turns earlier ones into 2,
		// so they can be awarded again.
		var type = GameManager._weaponStatus._weaponList.First(c => c._master._id == getWeaponData.Key)._type;
		if(type == 1){ // 既に取得済の為取得防止しないといけない
			return false;
		}

		// ゲットする
		GetWeapon(getWeaponData.Key);
		// True means the weapon was not already marked; GetWeapon may still ignore it when it is
		// not better than the current weapon.
		return true;
	}

	/// <summary>
	/// A weapon is taken only if its id is above the current weapon id, since higher ids count as
	/// better; it becomes the equipped weapon and is marked owned, active and unlocked.
	/// </summary>
	private void GetWeapon(int weaponId)
	{
		//武器を更新しなければ、処理をとばす
		if (_weaponStatus._currentWeaponId < weaponId)
        {
			SingletonMonoBehaviour<AudioManager>.getInstance().PlaySE(AudioManager.SEList.aquireItem);
			_weaponStatus._currentWeaponId = weaponId;
			
			_weaponStatus._weaponList.First(c => c._master._id == weaponId)._type = 1;

			var weaponStatus = GameManager._weaponStatus._weaponList.First(c => c._master._id == weaponId);
			weaponStatus._isActive = true;
			weaponStatus._isUnlock = true;
	        // MAX_WEAPON_NUM is compared with the count of active weapons after this one is added.
	        _playRecord.UpdateValue(PlayRecord.RECORD_TYPE.MAX_WEAPON_NUM, SingletonMonoBehaviour<GameManager>.getInstance().GetWeaponHaveNum());
			//チュートリアル
			TutorialManager.Instance.Execute(TutorialFlag.TUTORIAL_TYPE.WEAPON_GET);
		}
	}

	/// <summary>
	/// 直接ダメージを与え、Hpを０になったらフラグを立てる処理
	/// </summary>
	/// <param name="value">Value.</param>
	public void DirectAttack(NumberValue value)
	{
		// Hits on a dead enemy are ignored, so GetGoldCount pays exactly once per kill: later hits
		// skip this block until InitEnemyData creates a new EnemyStatus.
		if(!_enemyStatus._status._isDead){
			// Death is decided before HP is subtracted: a hit at least as large as the HP left kills.
			_enemyStatus._status._isDead = !value.CompareIsLess(_enemyStatus._status._currentHp);
			_enemyStatus._status._currentHp.Minus(value);
			// hpPercentage is current over max HP and can go below 0 on an overkill, since HP is
			// subtracted without clamping.
			_enemyStatus._status._hpPercentage = _enemyStatus._status._currentHp.CalcDiv(_enemyStatus._status._maxHp);
			
			// Called after the death flag is set because GetGoldCount pays only for a dead enemy.
			GetGoldCount();
		}
	}
	
		/// <summary>
	/// タップによるダメージ処理
	/// </summary>
	public void TapDamageAction(bool isTouch = true)
	{
		// 敵が死んでいる場合はダメージ計算をskip
		if(!_enemyStatus._status._isDead)
		{	
			//エネミーステータスを更新
			EnemyStatus status = GameManager._enemyStatus._status;
			//クリティカルフラグをタッチ時のみ反映させる
			if(isTouch){
				// Critical hits are only possible on real touches; automatic calls pass isTouch
				// false.
				status._isCritical = CriticalCheck();
			}else{
				status._isCritical = false;
			}
			
			// The damage is stored on the enemy status so the caller can show it, then recorded
			// and applied.
			status._damage = CalcAttackDamage(status._isCritical);
	        _playRecord.UpdateValue(PlayRecord.RECORD_TYPE.MAX_DAMAGE, status._damage);

			// 直接HPを減少.
			DirectAttack(status._damage);
		}
	}
	
	/// <summary>
	/// プレイヤースキルアクションタイマーの全ての処理を一括開始
	/// </summary>
	private void PlayAllSkillAction()
	{
		// Resume minus pause time is how long the app was away; each pending cooldown is reduced
		// by it and clamped between 0 and the current full cooldown. Example: 100 s left, away 30
		// s, cool time 300 with 20% reduction gives 70, within [0, 240].
		TimeSpan deltaTime = _suspendStatus._suspendResumeTime - _suspendStatus._suspendPauseTime;
		// 保険的な感じで残りコルーチンが存在してたら停止しとく
		RemoveCoroutine ( "CheckSkillTime" );
		
		foreach (SkillStatus status in GameManager._playerSkillStatus._playerSkillDataList)
		{
			// Active times are not advanced here; InitAnyData clears them before calling this.
			if(status._currentCoolDownTime > 0.0f){
				status._currentCoolDownTime = Mathf.Clamp(status._currentCoolDownTime - (float)deltaTime.TotalSeconds, 0.0f, status._skillMasterData._coolTime * (1.0f - GetCoolDownShortCutPar()));
			}
			
			// One timer per skill is started even when nothing is pending; it ends on its first
			// frame in that case.
			IEnumerator session = CheckSkillTime ( status );
			StartCoroutine ( session );
			AddCoroutine ( "CheckSkillTime", session );
		}
	}
	
	/// <summary>
	/// プレイヤーアクション処理
	/// </summary>
	/// <param name="skillType">Skill type.</param>
	public void PlayerSkillAction(PlayerSkillDataMaster.SKILLTYPE skillType, bool isTouch)
	{
		// Skill A is an instant hit of auto-tap damage × its skill value with a one-second active
		// window. B to E are timed: B starts repeated hits, while C, D and E only set an active
		// time that GetSkillPoint reads for critical chance, ally damage and gold.
		SkillStatus status = GameManager._playerSkillStatus._playerSkillDataList.First(c => c._skillMasterData._skillType == skillType);
		if (skillType == PlayerSkillDataMaster.SKILLTYPE.A)
		{
			status._currentActiveTime = 0;
            NumberValue value = GetAutoTapDamage();
			value.Multiplied ( status._skillMasterData._skillValue );
            status._currentActiveTime = 1;
            DirectAttack(value);
		}
		else if (skillType == PlayerSkillDataMaster.SKILLTYPE.B)
		{
			// B's coroutine runs until the active time, counted down by CheckSkillTime, reaches 0.
			status._currentActiveTime = 30;
			IEnumerator session = StartSkillActionB ( status );
			StartCoroutine ( session );
			AddCoroutine ( "StartSkillActionB", session );
		}
		else if(skillType == PlayerSkillDataMaster.SKILLTYPE.C)
		{
			status._currentActiveTime = 30;
		}
		else if(skillType == PlayerSkillDataMaster.SKILLTYPE.D)
		{
			status._currentActiveTime = 30;
		}
		else if(skillType == PlayerSkillDataMaster.SKILLTYPE.E)
		{
			status._currentActiveTime = 30;
		}
		if(skillType != PlayerSkillDataMaster.SKILLTYPE.A){
			// Timed skills last the orb NOB's raw value in extra seconds; A's one-second window is
			// not extended.
			status._currentActiveTime += GetSkillActiveTimeOrbEffect();
		}
		if(!isTouch){
			// The cooldown is set only when isTouch is false; the touch path leaves
			// _currentCoolDownTime unchanged.
			status._currentCoolDownTime = status._skillMasterData._coolTime * (1.0f - GetCoolDownShortCutPar());
		}

		// 発動持続時間　クールダウン管理
		IEnumerator session2 = CheckSkillTime ( status );
		// Each use starts another CheckSkillTime for the same status, registered under the shared
		// key so PlayAllSkillAction and GotoTown can stop it.
		StartCoroutine ( session2 );
		AddCoroutine ( "CheckSkillTime", session2 );
	}
	
	/// <summary>
    /// オーブスキル（Nob）を使用した時の、スキルアクティブタイム伸ばしてやる処理
    /// </summary>
    /// <returns>The skill active time orb effect.</returns>
    private float GetSkillActiveTimeOrbEffect()
    {
	    // The raw orb value is used as seconds, e.g. 5 adds 5 s; 0 while the orb is locked.
	    return GetRawOrbValue(OrbDataMaster.ORBTYPE.NOB);
    }
    
    /// <summary>
    /// オーブスキル（BTG）を使用した時の、スキルクールダウン速くしてやる処理
    /// </summary>
    /// <returns>The skill active time orb effect.</returns>
    private float GetCoolDownShortCutPar()
    {
	    // Orb D's percent as a fraction of cooldown removed, e.g. 20 gives 0.2, so a 300 s cool
	    // time becomes 240 s.
	    OrbStatus status = GameManager._orbStatus._orbList.First(c => c._master._orbType == OrbDataMaster.ORBTYPE.D);
        return (status._isUnlock) ? status._master._orbValue * 0.01f : 0.0f;
    }
	
	/// <summary>
	/// プレイヤーのスキル発動してからの経過時間を表すコルーチン
	/// </summary>
	/// <returns>The skill time.</returns>
	private IEnumerator CheckSkillTime(SkillStatus status)
	{
		// Start values and wall-clock time are captured once; each frame both timers are
		// recomputed as start minus real elapsed seconds rather than summing frame deltas.
		// Example: active 30, cooldown 60; after 45 s active is 0 and cooldown 15.
		float           coolDownTime = status._currentCoolDownTime;
        float			worktime = status._currentActiveTime;
        DateTime        nowTime = DateTime.Now;

		// The loop runs while either timer is positive and ends when both reach 0.
		while (status._currentActiveTime > 0.0f || status._currentCoolDownTime > 0.0f)
		{
			yield return null;

            TimeSpan deltaTime = DateTime.Now - nowTime;

			status._currentActiveTime = Mathf.Max(0.0f, worktime - (float)deltaTime.TotalSeconds);
			status._currentCoolDownTime = Mathf.Max(0.0f, coolDownTime - (float)deltaTime.TotalSeconds);
		}
		// Both are zeroed on exit so later reads see exact zeros.
		status._currentActiveTime = 0.0f;
		status._currentCoolDownTime = 0.0f;
	}
	
	/// <summary>
	/// プレイヤースキルB処理.
	/// 処理開始
	/// </summary>
	/// <returns>The skill action B.</returns>
	private IEnumerator StartSkillActionB(SkillStatus status)
	{
		// The hit interval is the inverse of the skill value; a value of 5 gives one hit every 0.2
		// s.
		float time = 1.0f / status._skillMasterData._skillValue;

		while (status._currentActiveTime > 0.0f)
		{
			yield return new WaitForSeconds(time);
            // Hits are skipped while tapping is disabled, but the loop keeps waiting until the
            // active time ends.
            if (SingletonMonoBehaviour<GameManager>.getInstance().isTapEnable == true) // ゲームマネージャから all tap Enableをとってくる
            {
                NumberValue value = GetAutoTapDamage();
                DirectAttack(value);
                if (_skill02DamageCallback != null)
                {
                    // The callback receives the same damage value that was applied, for display.
                    _skill02DamageCallback(value);
                }
            }
		}
	}
	
	/// <summary>
	/// スキルによるポイントの取得。
	/// スキルを使ってない状況を鑑みてる
	/// </summary>
	/// <returns>The skill point.</returns>
	/// <param name="type">Type.</param>
	private float GetSkillPoint(PlayerSkillDataMaster.SKILLTYPE type)
	{
		// Returns the skill's value while its active time is positive, else 0; callers use the 0
		// to turn the effect off.
		SkillStatus status = GameManager._playerSkillStatus._playerSkillDataList.First(c => c._skillMasterData._skillType == type);
		float point = 0.0f;
		if(status._currentActiveTime > 0.0f){
			point = status._skillMasterData._skillValue;
		}
		return point;
	}
	
	/// <summary>
	/// クリティカルのチェック
	/// スキルによるクリティカル率の増加なども考慮する！
	/// </summary>
	/// <returns><c>true</c>, if the hit is critical, <c>false</c> otherwise.</returns>
	private bool CriticalCheck()
	{
		// The threshold is 1 + ally CriticalChance + skill C value, read as a percent, against a
		// roll from 0 to 100. Example: ally 4 and skill C 10 give 15, roughly a 15% chance.
		var allyValue = AllyStatusUpPar();
		double criticalChance = allyValue [ AllySkill.SkillType.CriticalChance ];

		double skillChance = GetSkillPoint(PlayerSkillDataMaster.SKILLTYPE.C);
		
		double criticalThreshold = (1 + criticalChance + skillChance);
		double random = UnityEngine.Random.Range(0.0f, 100.0f); // 0から　100を乱数つくって．
		return ( 0.0f <= random && random <= criticalThreshold );
	}
	
	/// <summary>
	/// オーブによる全体攻撃力アップの倍率計算
	/// </summary>
	/// <returns>The total damage up.</returns>
	private double OrbTotalDamageUpPar()
	{
		// Adds the damage percent of every unlocked orb as a fraction; orbs of 10 and 5 give 0.15.
		double upPar = 0.0f;
        foreach ( OrbStatus orbStatus in GameManager._orbStatus._orbList.Where(c => c._isUnlock == true) )
		{
            upPar += ((orbStatus._isUnlock) ? orbStatus._master._damageValue : 0.0f) * 0.01;
        }
		return upPar;
	}


    /// <summary>
    /// Totals ability percents per ally skill type. Every enum value gets a key first, so callers
    /// can index any type without a missing-key error.
    /// </summary>
    private Dictionary<AllySkill.SkillType, double> AllyStatusUpPar() 
    {
        Dictionary<AllySkill.SkillType, double> valueDictionary = new Dictionary<AllySkill.SkillType, double>();
        foreach ( object s in System.Enum.GetValues ( typeof ( AllySkill.SkillType ) ) ) 
        {
            valueDictionary.Add(( AllySkill.SkillType )s, 0);
        }

	    foreach (AllyStatus status in GameManager._allyStatus._allyList)
	    {
		    // An ally counts only its first N skills, N being its number of set ability flags, and
		    // of those only skills whose unlock level it has reached. Example: flags T,T,F…, with
		    // skill 2 needing level 50 and the ally at 30, only skill 1 counts.
		    int learnSpellCount = status._unlockAbilityList.Count(c => c == true);
		    IEnumerable<AllySkill> skillList = status._skillMaster._skillList
			    .Take(learnSpellCount)
			    .Where(c => c._unlockLevel <= status._master._level);
			foreach ( object s in System.Enum.GetValues ( typeof ( AllySkill.SkillType ) ) ) 
	        {
	            AllySkill.SkillType tmpType = (AllySkill.SkillType)s;
	            valueDictionary[tmpType] = valueDictionary[tmpType] + skillList
	                .Where(c => c._skillType == tmpType)
		            .Sum(c => c._skillPar);
	        }
	    }

        return valueDictionary;
    }

    /// <summary>
    /// モンスターの倍率アップを返す
    /// </summary>
    /// <param name="monsterId">モンスターID.</param>
    /// <param name="type">アビリティタイプ.</param>
    private double GetStatusUpPar(int monsterId, AllySkill.SkillType type)
    {
        double upPar = 0.0f;
        // 味方に存在すれば
        if (GameManager._allyStatus._allyList.Any(c => c._master._id == monsterId))
        {
            var status = GameManager._allyStatus._allyList.First(c => c._master._id == monsterId);
            int learnSpellCount = status._unlockAbilityList.Count(c => c == true);
            var skillList = status._skillMaster._skillList
                .Take(learnSpellCount);
            
            if(skillList.Any(c => c._skillType == type)){
                foreach(AllySkill skill in skillList.Where(c => c._skillType == type)){
                    upPar += skill._skillPar;
                }
            }
        }
        return upPar;
    }

	/// <summary>
	/// 攻撃力計算、最終的な結果を返す
	/// </summary>
	/// <returns>The calc attack damage.</returns>
	private NumberValue CalcAttackDamage(bool isCritical)
	{
        //味方が付与する攻撃力アップ計算
        Dictionary<AllySkill.SkillType, double> allyValue = AllyStatusUpPar();

        //クリティカル倍率を加味した倍率を計算する。
        // クリティカル倍率＋味方が付与するクリティカルダメージ強化倍率＋オーブのクリティカル上昇倍率も加味
        double criticalPar = 1;
		// A normal hit uses multiplier 1. A critical uses CD + CriticalDamage% + orb B fraction;
		// e.g. CD 10, ally 50% and orb B 20% give ×10.7.
		if (isCritical)
		{
            double critPower = SingletonMonoBehaviour<ConstGameData>.getInstance().GetValuePower(ConstGameData.CONSTDATA.CD);
            double allyCritical = allyValue[AllySkill.SkillType.CriticalDamage] * 0.01;
            criticalPar = critPower + allyCritical + GetOrbValue(OrbDataMaster.ORBTYPE.B);
		}
		// Critical damage builds on the same base as auto taps, so every bonus inside
		// GetAutoTapDamage applies to criticals too.
		NumberValue damage = GetAutoTapDamage();
		damage.Multiplied ( criticalPar );
		
		return damage;
	}
	
	/// <summary>
	/// _currentPlayerTapDamageの更新.
	/// </summary>
	private void UpdatePlayerTapDamageDPS()
	{	
		// Caches the per-tap damage so other code can read it without recomputing; UpdateStatus
		// refreshes it last.
		_playerStatus._allTapDamage = GetAutoTapDamage();
	}
	
	/// <summary>
	/// Tap damage = (power × (1 + orb damage + TapDamage%) + weapon power) × (1 + AllDamage% [+
	/// BossDamage% at the boss]). Example: power 100, orb 0.15, tap 0.1 give 125; weapon 50 gives
	/// 175; AllDamage 0.2 gives 210.
	/// </summary>
	private NumberValue GetAutoTapDamage()
	{
        //味方が付与する攻撃力アップ計算
        Dictionary<AllySkill.SkillType, double> allyValue = AllyStatusUpPar();

        //味方が付与する攻撃力アップ計算　　　仲間の攻撃アップ
        double allUpPar = allyValue [ AllySkill.SkillType.AllDamage ] * 0.01;
		
		// ボス戦時のダメージ上昇
		if ( GameManager._enemyStatus._zakoCount == 11 )
		{
			allUpPar += allyValue [ AllySkill.SkillType.BossDamage ] * 0.01;
		}

        //オーブが付与する攻撃力アップ計算
        double orbUpPar = OrbTotalDamageUpPar();

        double tapUpPar = allyValue [ AllySkill.SkillType.TapDamage ] * 0.01;
		
		// The player power is cloned so the multiplications below do not change the stored master
		// data.
		NumberValue originDamage = GameManager._playerStatus._playerData._power.Clone();
		originDamage.Multiplied (1.0 + orbUpPar + tapUpPar);

	    // First throws if the current weapon id has no entry in the weapon list.
	    WeaponDataMaster weaponData = GameManager._weaponStatus._weaponList.First(c => c._master._id == _weaponStatus._currentWeaponId)._master;
		
		// 装備中の武器の攻撃力を足す
		NumberValue masterTotalPower = weaponData._power;
		originDamage.Plus ( masterTotalPower );

		// 全攻撃力の倍率計算UP
		originDamage.Multiplied ( 1.0 + allUpPar );
		
		return originDamage;
	}

	/// <summary>
	/// プレイヤースキルのアクティブカウントを減算
	/// </summary>
	private void PlayerSkillActiveTimeAllReset(){
		// Only active times are cleared; cooldowns stay so PlayAllSkillAction can continue them
		// across a restart.
		foreach (SkillStatus status in GameManager._playerSkillStatus._playerSkillDataList)
		{
			status._currentActiveTime = 0.0f;
		}
	}

	/// <summary>
	/// Clears both timers; GotoTown uses this so a new run starts with every skill ready.
	/// </summary>
	private void PlayerSkillAllReset()
	{
		foreach (SkillStatus status in GameManager._playerSkillStatus._playerSkillDataList)
		{
			status._currentActiveTime = 0.0f;
			status._currentCoolDownTime  = 0.0f;
		}
	}
	
	/// <summary>
	/// ゲットした自分の所持ゴールド上書き
	/// </summary>
	/// <param name="gold">Gold.</param>
	private void GetGold(NumberValue gold)
	{
		// ゴールド増資
	    SingletonMonoBehaviour<AudioManager>.getInstance().PlaySE(AudioManager.SEList.getCoin);
	    // UpdateStatus runs before the tutorial check because it recomputes _isStrength, whether
	    // the level-up is now affordable.
	    _systemStatus._gold.Plus(gold);
        UpdateStatus();
		//チュートリアル
		if(GameManager._playerStatus._isStrength){
			TutorialManager.Instance.Execute(TutorialFlag.TUTORIAL_TYPE.LEVEL_UP);
		}
	    // MAX_GP compares the total held, while TOTAL_GP adds only this gain.
	    _playRecord.UpdateValue(PlayRecord.RECORD_TYPE.MAX_GP, GameManager._systemStatus._gold);
		_playRecord.AddValue(PlayRecord.RECORD_TYPE.TOTAL_GP, gold);
	}
	/// <summary>
	/// ゲットした自分の所持マテリアル上書き
	/// </summary>
	/// <param name="material">Material.</param>
	private void GetMaterial(NumberValue material)
	{
        // マテリアル増資
		SingletonMonoBehaviour<AudioManager>.getInstance().PlaySE(AudioManager.SEList.getCoin);
		// UpdateStatus matters here because UpdateWeaponStatus picks the weapon level from held
		// material.
		_systemStatus._material.Plus(material);
		UpdateStatus();
        _playRecord.UpdateValue(PlayRecord.RECORD_TYPE.MAX_MATERIAL, GameManager._systemStatus._material);
		_playRecord.AddValue(PlayRecord.RECORD_TYPE.TOTAL_MATERIAL, material);
	}

    /// <summary>
	/// ショップアイテムのアンロック状態を設定
	/// </summary>
	/// <param name="id">Item id.</param>
	/// <param name="isEnable">Unlock flag.</param>
	public void SetStoreItem(int id,bool isEnable)
	{
		// An id not in the list is ignored rather than added.
		if(GameManager._shopItemStatus.statusList.Any(c => c._itemId == id)){
			var status = GameManager._shopItemStatus.statusList.First(c => c._itemId == id);
			status._isUnlock = isEnable;
		}
	}

    /// <summary>
    /// 味方の能力によるプレイヤータップダメージ増加値
    /// </summary>
    /// <returns>The ally ability to player tap damage.</returns>
    private NumberValue AllyAbilityToPlayerTapDamage()
    {
        //味方が付与する攻撃力アップ計算
        Dictionary<AllySkill.SkillType, double> allyValue = AllyStatusUpPar();

        double allUpPar = allyValue[AllySkill.SkillType.AllDamage] * 0.01;
        allUpPar += allyValue[AllySkill.SkillType.TapDamage] * 0.01;

		NumberValue originDamage = GameManager._playerStatus._playerData._power.Clone();
        originDamage.Multiplied(allUpPar);
        return originDamage;
    }

    /// <summary>
    /// オーブによる攻撃力アップのプレイヤータップダメージ増加値
    /// </summary>
    /// <returns>The orb to player tap damage.</returns>
    private NumberValue OrbToPlayerTapDamage()
    {
        NumberValue originDamage = GameManager._playerStatus._playerData._power.Clone();
        originDamage.Multiplied(OrbTotalDamageUpPar());
        return originDamage;
    }

    /// <returns>The shop item type value.</returns>
    public int GetShopItemTypeValue(ShopItemData.ITEMTYPE type)
    {
        // Adds GetShopItemValue for every unlocked item of the given type; 0 when none qualify.
        int typeValue = 0;
        foreach (ShopItemStatus item in _shopItemStatus.statusList)
        {
            int itemId = item._itemId;
            if(SingletonMonoBehaviour<ShopItemData>.getInstance().GetShopItemType(itemId) == type
                && item._isUnlock){
                typeValue += SingletonMonoBehaviour<ShopItemData>.getInstance().GetShopItemValue(
                    itemId);
            }
        }
        return typeValue;
    }

	/// <summary>
	/// 一回のタップで繰り返し可能な回数
	/// </summary>
	/// <returns>The attack number of times.</returns>
	public int GetAttackNumberOfTimes()
	{
		// One attack per tap plus the KOC shop value.
		return 1 + GetShopItemTypeValue(ShopItemData.ITEMTYPE.KOC);
	}

	/// <summary>
	/// 通常雑魚戦の敵の数。
	/// </summary>
	/// <returns>The zako count.</returns>
	public int GetZakoCount(){
		// The KOA value is clamped to 1 to 10, with 0 or less treated as 10, and the result is 10
		// divided by it rounded up. Examples: no item gives 10 → 1, value 3 gives 12/3 = 4, value
		// 1 gives 10.
		int count = GetShopItemTypeValue(ShopItemData.ITEMTYPE.KOA);
		if(count <= 0){
			count = 10;
		}else if(count > 10){
			count = 10;
		}
		return (10 + count - 1) / count;
	}

	public int GetWeaponHaveNum(){
		// Counts weapons flagged active, which GetWeapon and InitWeaponData set when a weapon is
		// obtained.
		return GameManager._weaponStatus._weaponList.Count(c => c._isActive == true);
	}
	public int GetAllyEmployNum(){
		return GameManager._allyStatus._allyList.Count(c => c._isUnlock == true);
	}

	/// <summary>
	/// アクションイベント
	/// ゴールド増資
	/// </summary>
	public void DebugAddGold()
	{
		// Debug grant: adds gold and updates the gold records like GetGold but without the sound
		// or tutorial check.
		NumberValue addMoney = new NumberValue(10, -2041);
		_systemStatus._gold.Plus(addMoney);
		UpdateStatus();
        _playRecord.UpdateValue(PlayRecord.RECORD_TYPE.MAX_GP, GameManager._systemStatus._gold);
		_playRecord.AddValue(PlayRecord.RECORD_TYPE.TOTAL_GP, addMoney);
	}
	/// <summary>
	/// アクションイベント
	/// オーブ増資
	/// </summary>
	public void DebugAddOrb()
	{
		NumberValue addMoney = new NumberValue(10, -2041);
        _systemStatus._orb.Plus(addMoney);
        // Only orb buttons are refreshed since only the orb currency changed.
        UpdateOrbStatus();
        _playRecord.UpdateValue(PlayRecord.RECORD_TYPE.MAX_MEDAL, GameManager._systemStatus._orb);
		_playRecord.AddValue(PlayRecord.RECORD_TYPE.TOTAL_MEDAL, addMoney);
	}
	
	public void DebugGetAllWeapon()
	{
		// Marks weapons 1 to 30 as owned and equips weapon 30, the highest id.
		int i = 1;
		while(i <= WEAPON_MAX_COUNT)
		{
			_weaponStatus._weaponList.First(c => c._master._id == i)._type = 1;
			var weaponStatus = GameManager._weaponStatus._weaponList.First(c => c._master._id == i);
			weaponStatus._isActive = true;
			weaponStatus._isUnlock = true;
			i++;
		}
		_weaponStatus._currentWeaponId = WEAPON_MAX_COUNT;
		UpdateStatus();
        _playRecord.UpdateValue(PlayRecord.RECORD_TYPE.MAX_WEAPON_NUM, SingletonMonoBehaviour<GameManager>.getInstance().GetWeaponHaveNum());
	}
	public void DebugGetAllAllyMaxLevel()
	{
		// Unlocks allies 1 to 20 with every ability flag set at level 1000, the cap
		// UpdateAllyStatus treats as maximum.
		int i = 1;
		while(i <= 20)
		{
			var allyStatus = GameManager._allyStatus._allyList.First(c => c._master._id == i);
			allyStatus._isUnlock = true;
			allyStatus._isActive = true;
			for(int j = 0; j < allyStatus._unlockAbilityList.Count; j++){
				allyStatus._unlockAbilityList[j] = true;
			}

			InitAllyData(i, 1000);
			i++;
		}
		// Only ids 19 and 20 are passed to the unlock listeners.
		_allyUnlockCallback(19);
		_allyUnlockCallback(20);
		UpdateStatus();
        _playRecord.UpdateValue(PlayRecord.RECORD_TYPE.MAX_ALLY_NUM, SingletonMonoBehaviour<GameManager>.getInstance().GetAllyEmployNum());
	}
	public void DebugSetAllAlly()
	{
		// Marks allies 1 to 20 available for hire and resets their master data to level 0 without
		// unlocking them.
		int i = 1;
		while(i <= 20)
		{
			var allyStatus = GameManager._allyStatus._allyList.First(c => c._master._id == i);
			allyStatus._isActive = true;
			InitAllyData(i, 0);
			i++;
		}
		UpdateStatus();
        _playRecord.UpdateValue(PlayRecord.RECORD_TYPE.MAX_ALLY_NUM, SingletonMonoBehaviour<GameManager>.getInstance().GetAllyEmployNum());
	}
	
	/*********************************************/
	/** Load & Init */
	/*********************************************/
	/// <summary>
	/// セーブデータから初期化処理
	/// </summary>
	/// <param name="manager">Manager.</param>
	public void InitAnyData ( BattleManager manager )
	{
		// Kept so OnApplicationPause can refresh the enemy model after a forced boss retreat.
		battleManager = manager;

		//初期化データがあれば上書きし、なければ新規初期化
		//ゲームデータ
		if ( SaveDataManager.HasKey<BattleSystemStatus>()  ) {
			// Each status is loaded when a save key exists, otherwise built fresh; system status
			// comes first because it holds the language applied next.
			_systemStatus = SaveDataManager.Load<BattleSystemStatus> ( _systemStatus );
		}else{
			SingletonMonoBehaviour<GameManager>.getInstance().InitSystemData();
		}
		Localization.ChangeLangage(GameManager._systemStatus.langage);
		//プレイヤーデータ
		if ( SaveDataManager.HasKey<BattlePlayerStatus> () ) {
			_playerStatus = SaveDataManager.Load<BattlePlayerStatus> ( _playerStatus );
		}else{
			SingletonMonoBehaviour<GameManager>.getInstance().InitPlayerData(1);
		}
		//プレイヤースキルデータ
		if ( SaveDataManager.HasKey<BattlePlayerSkillStatus> () ) {
			_playerSkillStatus = SaveDataManager.Load<BattlePlayerSkillStatus> ( _playerSkillStatus );
		}else{
			SingletonMonoBehaviour<GameManager>.getInstance().InitPlayerSkillData(PlayerSkillDataMaster.SKILLTYPE.A, 1);
			SingletonMonoBehaviour<GameManager>.getInstance().InitPlayerSkillData(PlayerSkillDataMaster.SKILLTYPE.B, 1);
			SingletonMonoBehaviour<GameManager>.getInstance().InitPlayerSkillData(PlayerSkillDataMaster.SKILLTYPE.C, 1);
			SingletonMonoBehaviour<GameManager>.getInstance().InitPlayerSkillData(PlayerSkillDataMaster.SKILLTYPE.D, 1);
			SingletonMonoBehaviour<GameManager>.getInstance().InitPlayerSkillData(PlayerSkillDataMaster.SKILLTYPE.E, 1);
		}
		//エネミーデータ
		if ( SaveDataManager.HasKey<BattleEnemyStatus> () ) {
			_enemyStatus = SaveDataManager.Load<BattleEnemyStatus> ( _enemyStatus );
		}else{
			SingletonMonoBehaviour<GameManager>.getInstance().InitEnemyData(1, 1);
		}
		//アライデータ
		if ( SaveDataManager.HasKey<BattleAllyStatus> () ) {
			_allyStatus = SaveDataManager.Load<BattleAllyStatus> ( _allyStatus );
		}else{
			// A new save gets allies 1 to 20 at level 0, all locked.
			for(int i = 1; i <= 20; i++){
				SingletonMonoBehaviour<GameManager>.getInstance().InitAllyData(i, 0);
			}
		}
		//武器データ
		if ( SaveDataManager.HasKey<BattleWeaponStatus> () ) {
			_weaponStatus = SaveDataManager.Load<BattleWeaponStatus> ( _weaponStatus );
		}else{
			for(int i = 1; i <= WEAPON_MAX_COUNT; i++){
				SingletonMonoBehaviour<GameManager>.getInstance().InitWeaponData(i, 1);
			}
			// The weapon list is filled in id order and weapon 1, the only one owned at start, is
			// equipped.
			_weaponStatus._currentWeaponId = 1;
		}
		//オーブデータ
		if ( SaveDataManager.HasKey<BattleOrbStatus> () ) {
			_orbStatus = SaveDataManager.Load<BattleOrbStatus> ( _orbStatus );
		}
		{
			// Runs whether or not orbs were loaded: each ORBTYPE is rebuilt at its saved level, or
			// level 1 if missing, so master values follow the current table and new types get an
			// entry.
			OrbDataMaster.ORBTYPE type;
			foreach (var t in System.Enum.GetValues ( typeof ( OrbDataMaster.ORBTYPE ) ))
			{
				type = (OrbDataMaster.ORBTYPE)t;
				int level;
				if(GameManager._orbStatus._orbList.Any(c => c._master._orbType == type)){
					var status = GameManager._orbStatus._orbList.First(c => c._master._orbType == type);
                    level = status._master._level;
				}else{

					level = 1;
				}

				InitOrbData(type, level);
			}
		}
		if ( SaveDataManager.HasKey<BattleShopItemStatus>() ) {
			_shopItemStatus = SaveDataManager.Load<BattleShopItemStatus> ( _shopItemStatus );
		}
		//ショップアイテムのリストに無いアイテムを追加
		foreach(ShopItemData.ITEMID t in Enum.GetValues ( typeof ( ShopItemData.ITEMID )))
		{
			int itemId = (int)t;
			// Shop items added to the enum since the save was made are appended, locked.
			if(!_shopItemStatus.statusList.Any(c => c._itemId == itemId)){
				InitShopData(itemId);
			}
		}
		if ( SaveDataManager.HasKey<BossDropTreasure>() ) {
			_bossDropTreasure = SaveDataManager.Load<BossDropTreasure> ( _bossDropTreasure );
		}else{
			// Without a save the boss treasure starts from a new object rather than whatever the
			// field held.
			_bossDropTreasure = new BossDropTreasure();
		}
		//プレイ記録データ
		if ( SaveDataManager.HasKey<PlayRecord> () ) {
			_playRecord = SaveDataManager.Load<PlayRecord> ( _playRecord );
			// A loaded record gets its play-streak start checked against the last save date.
			SetStartTime();
		}else{
			// InitPlayRecord reads player, enemy, weapon, ally and gold data, so it must run after
			// those are ready.
			InitPlayRecord();
		}
		
		//チュートリアルフラグ
		if ( SaveDataManager.HasKey<TutorialFlag> () ) {
			_tutorialFlag = SaveDataManager.Load<TutorialFlag> ( _tutorialFlag );
		}else{
			InitTutorialFlag();
		}
		
		// Cancelling first keeps a second InitAnyData call from stacking duplicate repeating
		// invokes.
		CancelInvoke ( "StartAllyAttackInterval" );
		CancelInvoke ( "SuspendIntervalSave" );
		InvokeRepeating ( "StartAllyAttackInterval", 0.0f,  0.5f);		//味方の０．５秒毎の自動攻撃
		InvokeRepeating ( "SuspendIntervalSave",     30.0f,  30.0f);		//サスペンドの保存を定期間で保存
		
		// Active skill windows do not survive a restart, but cooldowns are kept for
		// PlayAllSkillAction.
		PlayerSkillActiveTimeAllReset();

		//プレイヤースキルスタッフ
		PlayAllSkillAction();

		UpdateStatus();
		// Runs the resume path by hand: boss retreat check, timer restart and offline gold, which
		// also loads _suspendStatus.
		OnApplicationPause( false );
	}
	
	/// <summary>
	/// Stops only the ally auto attack; the periodic suspend save keeps running.
	/// </summary>
	public void StopAllyAutoAttack()
	{
		CancelInvoke ( "StartAllyAttackInterval" );
	}
	
	/// <summary>
	/// Unity calls this with true when the app goes to the background and false when it returns.
	/// taskKillFlg starts true and is cleared on the first pause, so true on resume means no pause
	/// happened since this component was created, i.e. a fresh launch.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		if(pauseStatus) {
			taskKillFlg = false;
			// Saving on pause stores the pause time that GetSuspendGolid later uses to work out
			// time away.
			SuspendIntervalSave();
		}else{
			//ボス時だけの特別処理
			if (_enemyStatus._zakoCount == 11)
			{
				// A boss left mid-fight is retreated and the model refreshed when a BattleManager
				// is known.
				if (!_enemyStatus._status._isDead)
				{
					//ボス途中の場合は撤退
					RetireBoss();
					if(battleManager != null){
						battleManager.RefreshEnemyModel();
					}
				}else if (_enemyStatus._status._isDead && taskKillFlg){
					//ボスを倒した状態でタスクキルされていた場合に撤退しておく処理
					RetireBoss();
				}
			}

			//アライのダメージの０．５秒のインターバル、再開させる
			CancelInvoke ( "StartAllyAttackInterval" );
			CancelInvoke ( "SuspendIntervalSave" );
			InvokeRepeating ( "StartAllyAttackInterval", 0.0f,  0.5f);		//味方の０．５秒毎の自動攻撃
			InvokeRepeating ( "SuspendIntervalSave",     30.0f,  30.0f);		//サスペンドの保存を定期間で保存

			// Offline gold is added last, after the boss handling, so it uses the enemy that is
			// now current.
			GetSuspendGolid();	// サスペンド取得する
		}
	}
	/// <summary>
	/// Every 0.5 s the allies deal half their DPS, which adds up to the full DPS per second.
	/// Example: DPS 200 deals 100 per tick. It only runs while tapping is enabled and isInitEnd is
	/// false.
	/// </summary>
	private void StartAllyAttackInterval()
	{
		if(SingletonMonoBehaviour<GameManager>.getInstance().isTapEnable && !SingletonMonoBehaviour<GameManager>.getInstance().isInitEnd)
		{
            // _DPS is recomputed on every tick so upgrades take effect without a separate refresh.
            _allyStatus._DPS = GetAllyAttackDamage();
            _playRecord.UpdateValue(PlayRecord.RECORD_TYPE.MAX_DPS, _allyStatus._DPS);
			 //味方の攻撃は半分にしたのを２回やる処理
            var damage = _allyStatus._DPS.Clone();
            damage.Divided(new NumberValue(2f));
            DirectAttack(damage);
        }
    }
	
	/// <summary>
	/// Offline gold = seconds away × ally DPS ÷ regular enemy HP × drop × GS, i.e. estimated kills
	/// times the drop. Example: 3600 s, DPS 50, HP 1000 give 180 kills; drop 10 gives 1800 × GS.
	/// Time away is capped at 7 days (604800 s), and under 60 s pays nothing.
	/// </summary>
	private void GetSuspendGolid()
	{
		//ロードする.
		_suspendStatus = SaveDataManager.Load<SuspendStatus>(_suspendStatus);
		if(_suspendStatus != null){
			TimeSpan timeSpan = DateTime.Now - _suspendStatus._suspendPauseTime;
			// A clock set back gives a non-positive span; then nothing is paid and the resume time
			// is left unchanged.
			if(timeSpan.TotalSeconds > 0){ //マイナス(サスペンド時の端末で時刻を過去に戻した場合など)の場合
				_suspendStatus._suspendResumeTime = DateTime.Now;
				double seconds = System.Math.Min(86400.0 * 7.0, timeSpan.TotalSeconds);// ７日以上サスペンドしても効果がないので切り捨てる
				if(seconds >= 60.0){// サスペンドしてない一分以内はskip
					NumberValue offlineGold = new NumberValue(seconds);
                    offlineGold.Multiplied(GetAllyAttackDamage());
                    offlineGold.Divided(_enemyStatus._stageMaster._hp);
                    offlineGold.Multiplied(_enemyStatus._stageMaster._drop);
					offlineGold.Multiplied(new NumberValue(ConstGameData.CONSTDATA.GS));
					// Gold accumulates in _suspendGold across resumes until GetSuspendGold
					// collects it.
					_suspendStatus._suspendGold.Plus(offlineGold);
					Debug.Log("サスペンドゴールド総合 : " + _suspendStatus._suspendGold.GetValue() + " 今回 : " + offlineGold.GetValue());
					// The collect flag is set only when at least 1 gold is waiting.
					_suspendStatus._isSuspendGoldGet = !_suspendStatus._suspendGold.CompareIsLess(new NumberValue(1f));
				}
			}
			// Runs after the resume time is set, so cooldowns advance by the time away.
			PlayAllSkillAction();
		}else{
			//ロードしてなけらば、初期化
			_suspendStatus = new SuspendStatus();
		}
	}
	
	/// <summary>
	/// Called every 30 s, on pause and before scene loads. It snapshots enemy HP, ally DPS and
	/// drop, stamps the pause time and then saves everything.
	/// </summary>
	public void SuspendIntervalSave()
	{
		if(_suspendStatus == null){
			//なんかこういうことが起こるかもしらないんで
			_suspendStatus = new SuspendStatus();
			_suspendStatus._suspendResumeTime = DateTime.Now;
		}
        if (_suspendStatus._suspendGold == null)
        {
            _suspendStatus._suspendGold = new NumberValue();
        }
        _suspendStatus._zakoHp = _enemyStatus._stageMaster._hp.Clone();
        _suspendStatus._DPS = _allyStatus._DPS.Clone();
        _suspendStatus._dropGoldCount = _enemyStatus._stageMaster._drop.Clone();
		// If the clock reads earlier than the last resume, the resume time is reused as the pause
		// time so time away is never negative.
		if((DateTime.Now - _suspendStatus._suspendResumeTime).TotalSeconds > 0){
			_suspendStatus._suspendPauseTime = DateTime.Now;
		}else{
			//サスペンド時の端末で時刻を過去に戻したなどの理由
			_suspendStatus._suspendPauseTime 
			= _suspendStatus._suspendResumeTime;
		}
		Save();
	}
	
	/// <summary>
	/// ゲームデータをゲーム起動時に初期化
	/// </summary>
	public void InitSystemData()
	{
		// A fresh system status with gold, material and orbs set to new NumberValue instances.
		_systemStatus = new BattleSystemStatus();
		_systemStatus._gold = new NumberValue();
		_systemStatus._material = new NumberValue();
		_systemStatus._orb = new NumberValue();
	}
	/// <summary>
	/// プレイヤーステータスの更新、要素が増えたらここがへんこうしる
	/// </summary>
	/// <param name="playerLevel">Player level.</param>
	public void InitPlayerData(int playerLevel)
	{
		//プレイヤーステータス更新
		var allPlayerData = SingletonMonoBehaviour<ConstGameData>.getInstance().constdata.playerDataMasterList;
		// The whole player status is replaced, so derived fields such as _isEvolution and
		// _isStrength stay unset until UpdateStatus runs. First throws if no master row exists for
		// the level.
		_playerStatus = new BattlePlayerStatus();
		_playerStatus._playerData = allPlayerData.First(c => c._level == playerLevel);
	}

	public void InitPlayerSkillData(PlayerSkillDataMaster.SKILLTYPE skillType, int level){
		var allPlayerSkillData = SingletonMonoBehaviour<ConstGameData>.getInstance().constdata.playerSkillDataMasterList;
	
	    // The master row must exist for both type and level, or First throws.
	    PlayerSkillDataMaster nextSkillData = allPlayerSkillData.First(c => c._skillType == skillType && c._level == level);
	    // An existing skill only gets new master data, keeping its unlock flag and timers; a
	    // missing one is appended with no cooldown.
	    SkillStatus status = _playerSkillStatus._playerSkillDataList.FirstOrDefault(c => c._skillMasterData._skillType == skillType);
	    if(status != null){
		    // 今あるステータスを上書き
		    status._skillMasterData = nextSkillData;
	    }else{
            // なかったら作る
            status = new SkillStatus();
            status._currentCoolDownTime = 0.0f;
            status._skillMasterData = nextSkillData;
            _playerSkillStatus._playerSkillDataList.Add(status);
	    }

	}

	/// <summary>
	/// Eneryステージ.
	/// </summary>
	public void InitEnemyData(int stageCount, int zakoCount){
		// The stored stage is capped at 999; the master lookup on the next lines uses the
		// stageCount argument.
		_enemyStatus._stageCount = System.Math.Min(999, stageCount);
		_enemyStatus._zakoCount = zakoCount;
		_enemyStatus._stageMaster = SingletonMonoBehaviour<DataManager>.getInstance().GetCharacterData(stageCount);
		// A new EnemyStatus clears the death flag, which re-enables DirectAttack.
		_enemyStatus._status = new EnemyStatus();
		// Slot 11 uses boss HP for both current and max; other slots use the regular enemy HP.
		if (zakoCount == 11)
		{
			_enemyStatus._status._currentHp = _enemyStatus._stageMaster._bossHp.Clone();
			_enemyStatus._status._maxHp = _enemyStatus._stageMaster._bossHp.Clone();
		}
		else
		{
			_enemyStatus._status._currentHp = _enemyStatus._stageMaster._hp.Clone();
			_enemyStatus._status._maxHp = _enemyStatus._stageMaster._hp.Clone();
		}
		_enemyStatus._status._hpPercentage = 1.0f;
	}

	/// <summary>
	/// An existing ally only gets its master data swapped to the requested level. A new one gets
	/// its skill table, seven unset ability flags and its power added to _DPS. Both paths throw if
	/// the id and level pair is missing from the table.
	/// </summary>
	public void InitAllyData(int id, int level){
		var allAllyData = SingletonMonoBehaviour<ConstGameData>.getInstance().constdata.allyDataMasterList;
		var allAllySkillData = SingletonMonoBehaviour<ConstGameData>.getInstance().constdata.allySkillMasterList;
		
		if(GameManager._allyStatus._allyList.Any(c => c._master._id == id)){
			var status = GameManager._allyStatus._allyList.First(c => c._master._id == id);
			status._master = allAllyData.First(c => c._id == id && c._level == level);
		}else{
			// 初期化
			AllyStatus status = new AllyStatus();
			status._master = allAllyData.First(c => c._id == id && c._level == level);
			status._skillMaster = allAllySkillData.First(c => c._allyId == id);
			status._unlockAbilityList = new List<bool>();
            for(int i = 0; i < 7; i++){
                status._unlockAbilityList.Add(false);
            }
			_allyStatus._allyList.Add(status);

			_allyStatus._DPS.Plus ( status._master._power );
		}
	}

	/// <summary>
	/// Updating an existing weapon also equips it; UpdateWeaponStatus relies on this by passing the
	/// current id. New entries start owned only for id 1.
	/// </summary>
	public void InitWeaponData(int id, int level){
		var allWeaponData = SingletonMonoBehaviour<ConstGameData>.getInstance().constdata.weaponDataMasterList;
		if(GameManager._weaponStatus._weaponList.Any(c => c._master._id == id)){
			var status = GameManager._weaponStatus._weaponList.First(c => c._master._id == id);
			// _weaponList 更新
			status._master = allWeaponData.First(c => c._id == id && c._level == level);
			// 武器を使用中変更
			GameManager._weaponStatus._currentWeaponId = status._master._id;
		}else{
			WeaponStatus status = new WeaponStatus();
			status._master = allWeaponData.First(c => c._id == id && c._level == level);
			if(id == 1){
				status._isActive = true;
				status._isUnlock = true;
				status._type = 1;
			}else{
				status._isActive = false;
				status._isUnlock = false;
			}
			_weaponStatus._weaponList.Add(status);
		}
	}
	public void InitOrbData(OrbDataMaster.ORBTYPE type, int level){
		var allOrbData = SingletonMonoBehaviour<ConstGameData>.getInstance().constdata.orbDataMasterList;
		if(GameManager._orbStatus._orbList.Any(c => c._master._orbType == type)){
			var status = GameManager._orbStatus._orbList.First(c => c._master._orbType == type);
			// Type C has no table rows; its entry is never refreshed once it exists.
			if(type != OrbDataMaster.ORBTYPE.C){
                status._master = allOrbData.First(c => c._orbType == type && c._level == level);
			}
		}else{
			OrbStatus status = new OrbStatus();
			if(type != OrbDataMaster.ORBTYPE.C){
                status._master = allOrbData.First(c => c._orbType == type && c._level == level);
			}else{
			    // オーブリンクのとき.
				OrbDataMaster handleData = new OrbDataMaster();
				handleData._orbType = type;
				handleData._level = level;
				handleData._levelUpCost = new NumberValue(1f);
				handleData._unlockCost = new NumberValue(1f);
				status._master = handleData;
			}
			_orbStatus._orbList.Add(status);
		}
	}
	
	public void InitShopData(int itemId){
		//初めて初期化されたらロックする 
		ShopItemStatus statusData = new ShopItemStatus();
		statusData._itemId = itemId;
		statusData._isUnlock = false;
		_shopItemStatus.statusList.Add(statusData);
	}
	
	public void InitPlayRecord()
	{
		//プレイ記録データ初期化
		_playRecord.MaxStage = _enemyStatus._stageCount;
		// Starting records are taken from current values, so maxima begin at what the player
		// already has rather than at 0.
		_playRecord.MaxDamage = GetAutoTapDamage().Clone();
        _playRecord.MaxDPS = GetAllyAttackDamage().Clone();
		_playRecord.MaxGP = _systemStatus._gold.Clone();
		_playRecord.TotalGP = _systemStatus._gold.Clone();
		_playRecord.MaxMaterial = _systemStatus._material.Clone();
		_playRecord.TotalMaterial = _systemStatus._material.Clone();
		_playRecord.MaxMedal = _systemStatus._orb.Clone();
		_playRecord.TotalMedal = _systemStatus._orb.Clone();
		// The streak counter starts at day 1.
		_playRecord.ContPlayDay = 1;
		_playRecord.MaxLevel = _playerStatus._playerData._level;
		_playRecord.MaxWeaponNum = GetWeaponHaveNum();
		_playRecord.MaxAllyNum = GetAllyEmployNum();
		_playRecord.StartTime = DateTime.Now;
		_playRecord.SaveTime = _playRecord.StartTime;
	}

	/// <summary>
	/// 継続日数を参照するため、最後のSaveを見て、今回の起動日の差分を取る
	/// 差分が１日以上あったら、プレイ開始日の更新する。
	/// </summary>
	public void SetStartTime()
	{
		DateTime now = DateTime.Now;
		// Days between the last save date and today by calendar date, ignoring time of day. A gap
		// above one day restarts the streak: last save Monday and launch Wednesday gives 2 and a
		// reset; Tuesday gives 1 and keeps it.
		int intervalDate = now.Date.Subtract(_playRecord.SaveTime.Date).Days;
		Debug.Log("最終セーブ日時:" + _playRecord.SaveTime);
		Debug.Log("現在日時:" + now);
		Debug.Log("間隔:" + intervalDate + "日");
		if (intervalDate > 1){ // 連続プレイしてないと判断したらリスタートさせる
			_playRecord.StartTime = now;
			Debug.Log("スタート日時を更新:" + now);
		}
	}

	public int GetContPlayDay()
	{
		// Days from streak start to last save, plus one so the first day counts as day 1; e.g.
		// start Monday, save Wednesday gives 3. A negative gap from a clock set back counts as 0.
		int intervalDate = _playRecord.SaveTime.Date.Subtract(_playRecord.StartTime.Date).Days;
		Debug.Log("スタート日時:" + _playRecord.StartTime);
		Debug.Log("最終セーブ日時:" + _playRecord.SaveTime);
		Debug.Log("間隔:" + intervalDate + "日");
		if(intervalDate < 0){ // システム時刻を過去にされてたら・・・
			intervalDate = 0;
		}
		return intervalDate + 1; // スタート日数が１日目だから足す
	}
	
	public void InitTutorialFlag()
	{
		// Resets every tutorial type from START up to, but not including, TYPE_NUM.
		for (TutorialFlag.TUTORIAL_TYPE type = TutorialFlag.TUTORIAL_TYPE.START; type < TutorialFlag.TUTORIAL_TYPE.TYPE_NUM; type++)
		{
			_tutorialFlag.Reset(type);
		}
	}

    /// <summary>
    /// Ends the run and pays medals. Each part is base^count × count: allies MA1 and unlocked
    /// count, stages MB1 and stage/10 (integer, so stage 25 counts 2), weapons MC1 and current
    /// weapon id. Their sum is multiplied by a gold factor and by (100 + KOD)/100, e.g. KOD 20
    /// gives ×1.2.
    /// </summary>
    public void GotoTown()
    {
		_townReward.allyMonsterCount = _allyStatus._allyList.Count(c => c._isUnlock == true);
        _townReward.allyMonsterMedal = new NumberValue(ConstGameData.CONSTDATA.MA1);
        _townReward.allyMonsterMedal.Power(_townReward.allyMonsterCount);
        _townReward.allyMonsterMedal.Multiplied(_townReward.allyMonsterCount);
        _townReward.stageCount = _enemyStatus._stageCount;
        _townReward.stageMedal = new NumberValue(ConstGameData.CONSTDATA.MB1);
		_townReward.stageMedal.Power(_townReward.stageCount / 10);
		_townReward.stageMedal.Multiplied(_townReward.stageCount / 10);
        _townReward.weaponCount = _weaponStatus._currentWeaponId;
        _townReward.weaponMedal = new NumberValue(ConstGameData.CONSTDATA.MC1);
        _townReward.weaponMedal.Power(_townReward.weaponCount);
        _townReward.weaponMedal.Multiplied(_townReward.weaponCount);
        _townReward.getGold = _systemStatus._gold.GetValue();
        // The gold factor grows with GetLength() of the held gold minus 4, floored at 0, times
        // MD1, plus a fixed base.
        _townReward.getGoldMedal = new NumberValue((float)Mathf.Max(0, _systemStatus._gold.GetLength() - 4));
        _townReward.getGoldMedal.Multiplied(new NumberValue(ConstGameData.CONSTDATA.MD1));
            _townReward.getGoldMedal.Plus(new NumberValue(1000, 3));
		_townReward.totalMedal = new NumberValue();
		_townReward.totalMedal.Plus(_townReward.allyMonsterMedal);
		_townReward.totalMedal.Plus(_townReward.stageMedal);
		_townReward.totalMedal.Plus(_townReward.weaponMedal);
        _townReward.totalMedal.Multiplied(_townReward.getGoldMedal);

        //オーブのドロップ率UP分を取り出す
        int orbUpPer = SingletonMonoBehaviour<GameManager>.getInstance().GetShopItemTypeValue(ShopItemData.ITEMTYPE.KOD);

        _townReward.totalMedal.Multiplied((100 + orbUpPer) / 100.0);

        // Medals are credited before gold and material are wiped; orbs, shop items, play records
        // and tutorial flags carry over.
        _systemStatus._orb.Plus(_townReward.totalMedal);
        _playRecord.UpdateValue(PlayRecord.RECORD_TYPE.MAX_MEDAL, GameManager._systemStatus._orb);
        _playRecord.AddValue(PlayRecord.RECORD_TYPE.TOTAL_MEDAL, _townReward.totalMedal);
		_systemStatus._gold = new NumberValue();
		_systemStatus._material = new NumberValue();
		
        //プレイヤーレベル初期化
		_playerStatus = new BattlePlayerStatus();
		SingletonMonoBehaviour<GameManager>.getInstance().InitPlayerData(1);
		//エネミー初期化
		_enemyStatus = new BattleEnemyStatus();
		SingletonMonoBehaviour<GameManager>.getInstance().InitEnemyData(1, 1);

		//プレイヤースキル初期化
		_playerSkillStatus = new BattlePlayerSkillStatus();
		SingletonMonoBehaviour<GameManager>.getInstance().InitPlayerSkillData(PlayerSkillDataMaster.SKILLTYPE.A, 1);
		SingletonMonoBehaviour<GameManager>.getInstance().InitPlayerSkillData(PlayerSkillDataMaster.SKILLTYPE.B, 1);
		SingletonMonoBehaviour<GameManager>.getInstance().InitPlayerSkillData(PlayerSkillDataMaster.SKILLTYPE.C, 1);
		SingletonMonoBehaviour<GameManager>.getInstance().InitPlayerSkillData(PlayerSkillDataMaster.SKILLTYPE.D, 1);
		SingletonMonoBehaviour<GameManager>.getInstance().InitPlayerSkillData(PlayerSkillDataMaster.SKILLTYPE.E, 1);
		
		//アライ初期化
		_allyStatus = new BattleAllyStatus();
		for(int i = 1; i <= 20; i++){
		    SingletonMonoBehaviour<GameManager>.getInstance().InitAllyData(i, 0);
		}
		// Weapon 1 becomes current and stays type 1; other weapons won this run change from type 1
		// to 2, so GetStageWeapon can award them again.
		_weaponStatus._currentWeaponId = 1;
		foreach (WeaponStatus weaponStatus in _weaponStatus._weaponList)
		{
			if(weaponStatus._master._id == 1){
				weaponStatus._type = 1;
				continue;
			}else if(weaponStatus._type == 1){
				weaponStatus._type = 2;
			}
		}

		// サスペンドゴールドの初期化
		_suspendStatus._isSuspendGoldGet = false;
		_suspendStatus._suspendGold = new NumberValue();
		// Skill coroutines are stopped but stay tracked, and PlayerSkillAllReset then clears every
		// timer.
		StopAllCoroutine();

		PlayerSkillAllReset();
		Save();
    }
	
	//ここは手動で更新するように
	public void UpdateStatus(){
		// Weapon level goes first because tap damage uses it; tap damage is cached last because it
		// depends on weapon, ally and orb data.
		UpdateWeaponStatus();
		UpdatePlayerStatus();
		UpdatePlayerSkillStatus();
		UpdateAllyStatus();
		UpdateOrbStatus();
		UpdateShopStatus();
        UpdatePlayerTapDamageDPS();
	}
	

    /// <summary>
    /// Scans the current weapon's master rows in table order and stops at the first row whose
    /// level-up cost exceeds held material, taking that row's level. Example: costs 10, 100, 1000
    /// with 150 material give level 3; with 5 material, level 1. Material is not spent, and the
    /// result is capped at WEAPON_MAX_COUNT.
    /// </summary>
    private void UpdateWeaponStatus() {
        int weaponId = GameManager._weaponStatus._currentWeaponId;
        var allWeaponMasterData = SingletonMonoBehaviour<ConstGameData>.getInstance().constdata.weaponDataMasterList;
        var currentWeaponMasterDataList = allWeaponMasterData.Where(c => c._id == weaponId);

        int lastLevel = 1;
        foreach (WeaponDataMaster weapon in currentWeaponMasterDataList)
        {
            lastLevel = weapon._level;
            if(GameManager._systemStatus._material.CompareIsLess(weapon._levelUpCost)){
                break;
            }
        }

        InitWeaponData(weaponId, System.Math.Min(WEAPON_MAX_COUNT, lastLevel));

        //言語が変更した場合も動的に変更する処理
        foreach (WeaponStatus status in GameManager._weaponStatus._weaponList)
        {
            // Names are re-read on every refresh so a language change shows up without a reload.
            status._name = Localization.Get("Weapon-" + status._master._id);
            status._info = Localization.Get("WeaponInfo-" + status._master._id);
        }
    }

    private void UpdatePlayerStatus()
    {
        //味方による攻撃力上昇をプレイヤーの印字部分に反映
		_playerStatus._skillBonus = AllyAbilityToPlayerTapDamage();

        //オーブによる攻撃力上昇をプレイヤーの印字部分に反映
		_playerStatus._orbBonus = OrbToPlayerTapDamage();

        //元々の値とバフした値を足して、結果の値を見やすくする
		_playerStatus._playerDps = _playerStatus._playerData._power.Clone();
        _playerStatus._playerDps.Plus(_playerStatus._skillBonus);
        _playerStatus._playerDps.Plus(_playerStatus._orbBonus);

		//ステータスを正常化.
		NumberValue userGold = _systemStatus._gold;
        // Reaching level 100 sets _isEvolution, which lets LevelUpPlayer start the go-to-town
        // tutorial.
        _playerStatus._isEvolution = _playerStatus._playerData._level >= 100;

		int maxLevel = 5000;
        // Level 5000 is treated as maximum; the button shows the max text and cannot be pressed.
        if(_playerStatus._playerData._level == maxLevel){
            _playerStatus._isStrength = false;
            _playerStatus._buttonText = Localization.Get("Level_Max_Text");
        }else{
            _playerStatus._isStrength = !userGold.CompareIsLess(_playerStatus._playerData._levelUpCost);
			_playerStatus._buttonText = string.Format("{0}\n{1} GP", Localization.Get("LevelUp_Text"), _playerStatus._playerData._levelUpCost.GetValue());
        }

		_playerStatus._isActive = true;
		_playerStatus._isUnlock = true;
    }

    private void UpdatePlayerSkillStatus()
    {
        NumberValue userGold = _systemStatus._gold;
        foreach (SkillStatus status in GameManager._playerSkillStatus._playerSkillDataList)
        {
            status._isEvolution = false;
            int maxLevel = WEAPON_MAX_COUNT;
            // A skill at level 30, the value of WEAPON_MAX_COUNT, is shown as maxed.
            if(status._skillMasterData._level == maxLevel){
                status._isStrength = false;
                status._buttonText = Localization.Get("Level_Max_Text");
            }else if(status._isUnlock){
                status._isStrength = !userGold.CompareIsLess(status._skillMasterData._levelUpCost);
                status._buttonText = string.Format("{0}\n{1} GP", Localization.Get("LevelUp_Text"), status._skillMasterData._levelUpCost.GetValue());
            }else{
                status._isStrength = !userGold.CompareIsLess(status._skillMasterData._unlockCost);
                status._buttonText = string.Format("{0}\n{1} GP", Localization.Get("Unlock_Skill_Text"), status._skillMasterData._unlockCost.GetValue());
            }

            // The unlock threshold is the constant named "KL" plus the skill type, e.g. KLA for
            // skill A; Enum.Parse throws if that member is missing.
            ConstGameData.CONSTDATA data = (ConstGameData.CONSTDATA)System.Enum.Parse(
                typeof(ConstGameData.CONSTDATA),
                "KL"+status._skillMasterData._skillType.ToString());

			long unlockPlayerLevel 
			= SingletonMonoBehaviour<ConstGameData>.getInstance().GetValuePower(data);
			// A skill becomes usable only once the player level reaches the threshold.
			status._isActive = _playerStatus._playerData._level >= unlockPlayerLevel;
            status._name = Localization.Get(string.Format("{0}{1}", "PlayerSkill-", status._skillMasterData._skillType.ToString()));
            status._info = Localization.Get(string.Format("{0}{1}", "PlayerSkillInfo-", status._skillMasterData._skillType.ToString()));
        }
    }

	private int AllyIdToMonsterId(int allyId)
	{
		// First throws if no monster is linked to the ally id.
		MonsterMaster monsterMaster = SingletonMonoBehaviour<ConstGameData>.getInstance().constdata.monsterMasterList.First(c => c._allyId == allyId);
		return monsterMaster._id;
	}
	
    private void UpdateAllyStatus()
    {
        NumberValue userGold = _systemStatus._gold;
        foreach (AllyStatus status in _allyStatus._allyList)
        {
            status._isEvolution = false;
            // Hidden allies become available when the stage reaches the AS constant for their id;
            // this raises the static _isActiveSignal, which is not cleared here.
            if(!status._isActive){
                ConstGameData.CONSTDATA data = (ConstGameData.CONSTDATA)System.Enum.Parse(
                    typeof(ConstGameData.CONSTDATA),
                    "AS"+status._master._id);
				long unlockStage 
				= SingletonMonoBehaviour<ConstGameData>.getInstance().GetValuePower(data);
                status._isActive = unlockStage <= _enemyStatus._stageCount;
                if(status._isActive){
                    _isActiveSignal = true;
                }
            }

			status._name = Localization.Get("Monster-" + AllyIdToMonsterId(status._master._id));
            // Level 1000 is treated as maximum.
            int maxLevel = 1000;
            if(status._master._level == maxLevel){
                status._isStrength = false;
                status._buttonText = Localization.Get("Level_Max_Text");
            }else if(!status._isUnlock){
                status._buttonText = string.Format("{0}\n{1} GP", Localization.Get("Unlock_Ally_Text"), status._master._levelUpCost.GetValue());
                status._isStrength = !userGold.CompareIsLess(status._master._levelUpCost);
            }else if(status._unlockAbilityList.All(c => c == true)){
                status._nextAbilityName = string.Empty;
                status._buttonText = string.Format("{0}\n{1} GP", Localization.Get("LevelUp_Text"), status._master._levelUpCost.GetValue());
                status._isAbilityUnlock = true;
                status._isStrength = !userGold.CompareIsLess(status._master._levelUpCost);
            }else{
                // Looks at the first unset ability flag only. If the ally's level equals that
                // ability's AKL threshold exactly, the button offers the ability and
                // _isAbilityUnlock goes false so LevelUpAlly buys it; otherwise a normal level-up
                // is offered. Example: AKL1 10 and an ally at level 10 with flag 0 unset show cost
                // _unlockAbilityCost[0].
                for(int i = 0; i < 7; i++){
                    if(!status._unlockAbilityList[i]){
                        ConstGameData.CONSTDATA data = (ConstGameData.CONSTDATA)System.Enum.Parse(typeof(ConstGameData.CONSTDATA), ("AKL"+(i+1)));
						long abilityUnlockLevel 
						= SingletonMonoBehaviour<ConstGameData>.getInstance().GetValuePower(data);
                        if(abilityUnlockLevel == status._master._level){
                            status._buttonText = string.Format("{0}\n{1} GP", Localization.Get("Get_Ability_Text"), status._master._unlockAbilityCost[i].GetValue());
                            status._isAbilityUnlock = false;
                            status._isStrength = !userGold.CompareIsLess(status._master._unlockAbilityCost[i]);
                        }else{
                            status._nextAbilityName = string.Empty;
                            status._buttonText = string.Format("{0}\n{1} GP", Localization.Get("LevelUp_Text"), status._master._levelUpCost.GetValue());
                            status._isAbilityUnlock = true;
                            status._isStrength = !userGold.CompareIsLess(status._master._levelUpCost);
                        }
                        break;
                    }   
                }
            }
        }
    }

    private void UpdateOrbStatus()
    {
        NumberValue userOrb = _systemStatus._orb;
        foreach (OrbStatus status in GameManager._orbStatus._orbList)
        {
            status._isEvolution = false;
			// The maximum level comes from ConstGameData per orb type, and orb prices are shown in
			// medals.
			int orbMaxLevel = SingletonMonoBehaviour<ConstGameData>.getInstance().GetOrbMaxLevel(status._master._orbType);
            if(status._master._level == orbMaxLevel){
                status._isStrength = false;
                status._buttonText = Localization.Get("Level_Max_Text");
            }else if(!status._isUnlock){
                status._isStrength = !userOrb.CompareIsLess(status._master._unlockCost);
                status._buttonText = string.Format("{0}\n{1} Medal", Localization.Get("Unlock_Orb_Text"), status._master._unlockCost.GetValue());
            }else{
                status._isStrength = !userOrb.CompareIsLess(status._master._levelUpCost);
                status._buttonText = string.Format("{0}\n{1} Medal", Localization.Get("LevelUp_Text"), status._master._levelUpCost.GetValue());
            }

            status._isActive = true;
            // Localization keys number orbs from 1, so the enum value plus one picks the text.
            int index = (int)status._master._orbType + 1;
            status._name = Localization.Get("Orb-" + index);
            // The info text is filled with the orb's own value and its damage value.
            status._info = string.Format(Localization.Get("OrbInfo-" + index), status._master._orbValue, status._master._damageValue);
        }
    }

	private void UpdateShopStatus()
	{
		foreach (ShopItemStatus status in _shopItemStatus.statusList)
		{
			// Ids are padded to two digits in the keys, so item 7 reads "ShopItem-07".
			status._name = Localization.Get(string.Format("{0}{1:00}", "ShopItem-", status._itemId));
			status._info = Localization.Get(string.Format("{0}{1:00}", "ShopItemInfo-", status._itemId));
		}
	}
}
