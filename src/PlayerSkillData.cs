/*
 * Builds the player skill table: thirty levels for each of five skill types, appended in A-to-E
 * order to a single list. Each Setting method continues numbering from the largest index already
 * in the list, so A gets 1 to 30, B gets 31 to 60, and so on up to 150. Reordering the calls
 * changes which rows get which indexes. Each row gets an unlock cost that depends only on the
 * skill's KL constant, a level-up cost that grows with level, and a skill value and cool time from
 * that skill's own constants.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PlayerSkillData : SingletonMonoBehaviour<PlayerSkillData>, IData<PlayerSkillDataMaster>
{
    /// <summary>
    /// マスターデータ構築
    /// </summary>
    /// <returns></returns>
    public List<PlayerSkillDataMaster> InitTableDataList()
    {
        List<PlayerSkillDataMaster> playerSkillDataList = new List<PlayerSkillDataMaster> ();

        //スキルA
        playerSkillDataList = SkillASetting(playerSkillDataList);
        //スキルB
        playerSkillDataList = SkillBSetting(playerSkillDataList);
        //スキルC
        playerSkillDataList = SkillCSetting(playerSkillDataList);
        //スキルD
        playerSkillDataList = SkillDSetting(playerSkillDataList);
        //スキルE
        playerSkillDataList = SkillESetting(playerSkillDataList);

        return playerSkillDataList;
    }

    /// <summary>
    /// 解放コストを求める.
    /// </summary>
    /// <returns>The skill unlock cost.</returns>
    /// <param name="KLn">Kl.</param>
    private NumberValue GetSkillUnlockCost(ConstGameData.CONSTDATA KLn)
    {
        var PK = ConstGameData.CONSTDATA.PK;
        var SK = ConstGameData.CONSTDATA.SK;
        var magnification = SingletonMonoBehaviour<ConstGameData>.getInstance().constdata.magnification;

        // The KLn value is divided by the NUM_LIST entry for the current magnification using
        // integer division, so any fraction is dropped before it becomes the exponent.
        long data = SingletonMonoBehaviour<ConstGameData>.getInstance().GetValue(KLn) / (long)NumberValue.NUM_LIST[magnification];

        // The unlock cost is PK raised to that whole exponent, times KLn and SK. It does not
        // depend on level, so all thirty rows of a skill share it.
        NumberValue power = new NumberValue (PK);
        power.Power (data);
        power.Multiplied (new NumberValue(KLn));
        power.Multiplied (new NumberValue(SK));
        return power;
    }

    /// <summary>
    /// レベルアップコストを求める.
    /// </summary>
    /// <returns>The skill level up cost.</returns>
    /// <param name="KLn">Kl.</param>
    /// <param name="level">Level.</param>
    private NumberValue GetSkillLevelUpCost(ConstGameData.CONSTDATA KLn, int level)
    {
        // PK ^ (KLn / 定数倍率) * KLn * (自由定数 ^ レベル値)
        var PK = ConstGameData.CONSTDATA.PK;
        var SK = ConstGameData.CONSTDATA.SK;
        var SL = ConstGameData.CONSTDATA.SL;

        // Uses the same truncated exponent as the unlock cost.
        long data = SingletonMonoBehaviour<ConstGameData>.getInstance().GetValue(KLn) / (long)NumberValue.NUM_LIST[SingletonMonoBehaviour<ConstGameData>.getInstance().constdata.magnification];

        NumberValue power = new NumberValue (PK);
        power.Power (data);
        power.Multiplied (new NumberValue(KLn));

        // SL
        var sl_power = new NumberValue (SL);
        // SL to the power of the level, times the base and SK, equals the unlock cost times SL to
        // the power of the level. Level 1 costs unlock × SL and level 2 costs unlock × SL², so
        // each level costs SL times the one before.
        sl_power.Power (level);
        sl_power.Multiplied (power);
        sl_power.Multiplied (new NumberValue(SK));

        return sl_power;
    }

    /// <summary>
    /// スキルAの設定.
    /// </summary>
    /// <returns>The skill a setting.</returns>
    /// <param name="_playerSkillDataList">Player skill data list.</param>
    private List<PlayerSkillDataMaster> SkillASetting(List<PlayerSkillDataMaster> _playerSkillDataList)
    {
        int _index = 1;

        // If rows are already present, numbering resumes after the highest existing index; on an
        // empty list it starts at 1.
        if (_playerSkillDataList.Count > 0){
            // skill list index
            _index = _playerSkillDataList.Max(c => c._index) + 1;
        }

        // skill index
        double SA1 = (double)SingletonMonoBehaviour<ConstGameData>.getInstance().GetValue(ConstGameData.CONSTDATA.SA1)
            / (double)NumberValue.NUM_LIST[SingletonMonoBehaviour<ConstGameData>.getInstance().constdata.magnification];
        // cool time
        double CTA = (double)SingletonMonoBehaviour<ConstGameData>.getInstance().GetValue(ConstGameData.CONSTDATA.CTA)
            / (double)NumberValue.NUM_LIST[SingletonMonoBehaviour<ConstGameData>.getInstance().constdata.magnification];

        // SA1 and CTA are divided as doubles, so their fractions survive, unlike the integer
        // division used for skills B, C and E. With a divisor of 10000, a stored SA1 of 15000 is
        // 1.5, and level 4 gives a skill value of 6.
        for (int SLn = 1; SLn <= 30; SLn++) {
            var playerSkillDataMaster = new PlayerSkillDataMaster ();

            // SA
            playerSkillDataMaster._index = _index;
            playerSkillDataMaster._skillType = PlayerSkillDataMaster.SKILLTYPE.A;
            playerSkillDataMaster._level = SLn;
            // KLA
            playerSkillDataMaster._unlockCost = GetSkillUnlockCost (ConstGameData.CONSTDATA.KLA);
            // ＳＡレベル × 手数料
            playerSkillDataMaster._skillValue = (float)SA1 * playerSkillDataMaster._level;
            // スキルレベルアップコスト
            playerSkillDataMaster._levelUpCost = GetSkillLevelUpCost (ConstGameData.CONSTDATA.KLA, playerSkillDataMaster._level);
            // クールタイム
            playerSkillDataMaster._coolTime = (float)CTA;

            // Rows go into the caller's list and that same list is returned, so the reassignments
            // in InitTableDataList keep working on one list.
            _playerSkillDataList.Add (playerSkillDataMaster);

            _index++;
        }

        return _playerSkillDataList;
    }

    /// <summary>
    /// スキルBの設定.
    /// </summary>
    /// <returns>The skill b setting.</returns>
    /// <param name="_playerSkillDataList">Player skill data list.</param>
    private List<PlayerSkillDataMaster> SkillBSetting(List<PlayerSkillDataMaster> _playerSkillDataList)
    {
        int _index = 1;

        if (_playerSkillDataList.Count > 0){
            // skill list index
            _index = _playerSkillDataList.Max(c => c._index) + 1;
        }

        // SB1 stays at its scaled size, while SB2 and CTB are reduced to whole numbers at once, so
        // the cool time loses any fraction.
        long _LongSCnt = (long)NumberValue.NUM_LIST[SingletonMonoBehaviour<ConstGameData>.getInstance().constdata.magnification];
        long _SB1 = SingletonMonoBehaviour<ConstGameData>.getInstance().GetValue(ConstGameData.CONSTDATA.SB1);
        long _SB2 = SingletonMonoBehaviour<ConstGameData>.getInstance().GetValue(ConstGameData.CONSTDATA.SB2) / _LongSCnt;
        long _CTB = SingletonMonoBehaviour<ConstGameData>.getInstance().GetValue(ConstGameData.CONSTDATA.CTB) / _LongSCnt;

        // スキルレベル
        for (int SLn = 1; SLn <= 30; SLn++) {
            var playerSkillDataMaster = new PlayerSkillDataMaster ();

            // SB
            playerSkillDataMaster._index = _index;
            playerSkillDataMaster._skillType = PlayerSkillDataMaster.SKILLTYPE.B;
            // The skill value multiplies SB1 by the level before dividing, so fractions add up
            // across levels before they are cut off. With a divisor of 10000 and SB1 stored as
            // 2500, level 3 gives 7500 / 10000 = 0 and level 4 gives 1, and SB2 is then added.
            playerSkillDataMaster._level = SLn;
            // KLB
            playerSkillDataMaster._unlockCost = GetSkillUnlockCost (ConstGameData.CONSTDATA.KLB);
            // (SBＳ * レベル値) + スキルＳＢ
            playerSkillDataMaster._skillValue = (_SB1 * playerSkillDataMaster._level / _LongSCnt) + _SB2;
            // スキルレベルアップコスト
            playerSkillDataMaster._levelUpCost = GetSkillLevelUpCost (ConstGameData.CONSTDATA.KLB, playerSkillDataMaster._level);
            // クールタイム
            playerSkillDataMaster._coolTime = _CTB;

            _playerSkillDataList.Add (playerSkillDataMaster);

            _index++;
        }

        return _playerSkillDataList;
    }

    /// <summary>
    /// スキルCの設定.
    /// </summary>
    /// <returns>The skill c setting.</returns>
    /// <param name="_playerSkillDataList">Player skill data list.</param>
    private List<PlayerSkillDataMaster> SkillCSetting(List<PlayerSkillDataMaster> _playerSkillDataList)
    {
        int _index = 1;

        if (_playerSkillDataList.Count > 0){
            // skill list index
            _index = _playerSkillDataList.Max(c => c._index) + 1;
        }

        // Built the same way as skill B: SC1 stays scaled while SC2 and CTC are cut to whole
        // numbers, so these values also step in whole units.
        long _LongSCnt = (long)NumberValue.NUM_LIST[SingletonMonoBehaviour<ConstGameData>.getInstance().constdata.magnification];
        long _SC1 = SingletonMonoBehaviour<ConstGameData>.getInstance().GetValue(ConstGameData.CONSTDATA.SC1);
        long _SC2 = SingletonMonoBehaviour<ConstGameData>.getInstance().GetValue(ConstGameData.CONSTDATA.SC2) / _LongSCnt;
        long _CTC = SingletonMonoBehaviour<ConstGameData>.getInstance().GetValue(ConstGameData.CONSTDATA.CTC) / _LongSCnt;

        // スキルレベル
        for (int SLn = 1; SLn <= 30; SLn++) {
            var playerSkillDataMaster = new PlayerSkillDataMaster ();

            // SC
            playerSkillDataMaster._index = _index;
            playerSkillDataMaster._skillType = PlayerSkillDataMaster.SKILLTYPE.C;
            playerSkillDataMaster._level = SLn;
            // KLC
            playerSkillDataMaster._unlockCost = GetSkillUnlockCost (ConstGameData.CONSTDATA.KLC);
            // (SCＳ * レベル値) + スキルＳＣ
            playerSkillDataMaster._skillValue = (_SC1 * playerSkillDataMaster._level / _LongSCnt)+ _SC2;
            // スキルレベルアップコスト
            playerSkillDataMaster._levelUpCost = GetSkillLevelUpCost (ConstGameData.CONSTDATA.KLC, playerSkillDataMaster._level);
            //クールタイム
            playerSkillDataMaster._coolTime = _CTC;

            _playerSkillDataList.Add (playerSkillDataMaster);

            _index++;
        }

        return _playerSkillDataList;
    }

    /// <summary>
    /// スキルDの設定.
    /// </summary>
    /// <returns>The skill d setting.</returns>
    /// <param name="_playerSkillDataList">Player skill data list.</param>
    private List<PlayerSkillDataMaster> SkillDSetting(List<PlayerSkillDataMaster> _playerSkillDataList)
    {
        int _index = 1;

        if (_playerSkillDataList.Count > 0){
            // skill list index
            _index = _playerSkillDataList.Max(c => c._index) + 1;
        }

        long _LongSCnt = (long)NumberValue.NUM_LIST[SingletonMonoBehaviour<ConstGameData>.getInstance().constdata.magnification];
        long _SD1 = SingletonMonoBehaviour<ConstGameData>.getInstance().GetValue(ConstGameData.CONSTDATA.SD1) / _LongSCnt;
        // SD2 is divided as a float and keeps its fraction, while SD1 and CTD are truncated. The
        // value is (SD1 + level) × SD2, so SD1 of 5 and SD2 of 0.5 give 4 at level 3.
        float _SD2 = ((float)(SingletonMonoBehaviour<ConstGameData>.getInstance().GetValue(ConstGameData.CONSTDATA.SD2))) / (float)_LongSCnt;
        long _CTD = SingletonMonoBehaviour<ConstGameData>.getInstance().GetValue(ConstGameData.CONSTDATA.CTD) / _LongSCnt;

        // スキルレベル
        for (int SLn = 1; SLn <= 30; SLn++) {
            var playerSkillDataMaster = new PlayerSkillDataMaster ();

            // SD
            playerSkillDataMaster._index = _index;
            playerSkillDataMaster._skillType = PlayerSkillDataMaster.SKILLTYPE.D;
            playerSkillDataMaster._level = SLn;
            // KLD
            playerSkillDataMaster._unlockCost = GetSkillUnlockCost (ConstGameData.CONSTDATA.KLD);
            // (SDＳ + レベル値) * スキルＳＤ
            playerSkillDataMaster._skillValue = (_SD1 + playerSkillDataMaster._level ) * _SD2;
            // スキルレベルアップコスト
            playerSkillDataMaster._levelUpCost = GetSkillLevelUpCost (ConstGameData.CONSTDATA.KLD, playerSkillDataMaster._level);
            // クールタイム
            playerSkillDataMaster._coolTime = _CTD;

            _playerSkillDataList.Add (playerSkillDataMaster);

            _index++;
        }

        return _playerSkillDataList;
    }

    /// <summary>
    /// スキルEの設定.
    /// </summary>
    /// <returns>The skill e setting.</returns>
    /// <param name="_playerSkillDataList">Player skill data list.</param>
    private List<PlayerSkillDataMaster> SkillESetting(List<PlayerSkillDataMaster> _playerSkillDataList)
    {
        int _index = 1;

        if (_playerSkillDataList.Count > 0){
            // skill list index
            _index = _playerSkillDataList.Max(c => c._index) + 1;
        }

        long _LongSCnt = (long)NumberValue.NUM_LIST[SingletonMonoBehaviour<ConstGameData>.getInstance().constdata.magnification];
        // SE1 stays scaled and there is no constant term. The value is SE1 × level, divided down
        // with integer division, so it stays 0 until SE1 × level reaches the divisor.
        long _SE1 = SingletonMonoBehaviour<ConstGameData>.getInstance().GetValue(ConstGameData.CONSTDATA.SE1);
        long _CTE = SingletonMonoBehaviour<ConstGameData>.getInstance().GetValue(ConstGameData.CONSTDATA.CTE) / _LongSCnt;

        // スキルレベル
        for (int SLn = 1; SLn <= 30; SLn++) {
            var playerSkillDataMaster = new PlayerSkillDataMaster ();

            // SE
            playerSkillDataMaster._index = _index;
            playerSkillDataMaster._skillType = PlayerSkillDataMaster.SKILLTYPE.E;
            playerSkillDataMaster._level = SLn;
            // KLE
            playerSkillDataMaster._unlockCost = GetSkillUnlockCost (ConstGameData.CONSTDATA.KLE);
            // SL * SEＳ
            playerSkillDataMaster._skillValue = (_SE1 * playerSkillDataMaster._level ) / _LongSCnt;
            // スキルレベルアップコスト
            playerSkillDataMaster._levelUpCost = GetSkillLevelUpCost (ConstGameData.CONSTDATA.KLE, playerSkillDataMaster._level);
            // CTE, like CTB, CTC and CTD, was cut to a whole number before the loop.
            playerSkillDataMaster._coolTime = _CTE;

            _playerSkillDataList.Add (playerSkillDataMaster);

            _index++;
        }

        return _playerSkillDataList;
    }


}


/// <summary>
/// One row of the skill table, identified by _index and also by its type and level pair.
/// </summary>
[System.Serializable]
public class PlayerSkillDataMaster : BaseData
{
    public int _level;
    public SKILLTYPE _skillType;
    public NumberValue _unlockCost;
    public float _skillValue;
    public NumberValue _levelUpCost;
    public float _coolTime;

    /// <summary>
    /// The declaration order matches the order in which the Setting methods append rows, starting
    /// with A.
    /// </summary>
    public enum SKILLTYPE{
        A,
        B,
        C,
        D,
        E
    }
}
