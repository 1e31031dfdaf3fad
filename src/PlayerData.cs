/*
 * Builds the player level table for levels 1 to 5000, one row per level, each with a compounding
 * power and a level-up cost. Each row's figures come from multipliers carried over from the
 * previous level, so the rows must be built in ascending order.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerData : SingletonMonoBehaviour<PlayerData>, IData<PlayerDataMaster>
{
    [SerializeField]
    public ConstGameDataObject data;

    /// <summary>
    /// マスターデータ構築
    /// </summary>
    /// <returns></returns>
    public List<PlayerDataMaster> InitTableDataList()
    {
        List<PlayerDataMaster> playerDataList = new List<PlayerDataMaster> ();

        //LevelupCostMultiple
        var _PK = new NumberValue (ConstGameData.CONSTDATA.PK);
        var _pc1Power = new NumberValue (1f);
        //PowerDoublingMultiplier
        var _pc3Power = new NumberValue (1f);
        var _pc2Power = new NumberValue (1f);
        //psLP
        var _PC1 = new NumberValue (ConstGameData.CONSTDATA.PC1);
        var _PC2 = new NumberValue (ConstGameData.CONSTDATA.PC2);
        var _PC3 = new NumberValue (ConstGameData.CONSTDATA.PC3);

        int _index = 1;
        NumberValue _nextpower = new NumberValue (1f);

        // プレイヤー能力構築
        for (int _playerLevel = 1; _playerLevel <= 5000; _playerLevel++)
        {
            var playerData = new PlayerDataMaster ();
            playerData._index = _index++;
            playerData._level = _playerLevel;
            // The unmultiplied base grows by a factor of PK at each level and is saved before the
            // level factor is applied, so power is PK to the power of the level, times the level.
            // With PK at 2, level 3 gives 8 × 3 = 24.
            playerData._power = _nextpower.Clone();
            playerData._power.Multiplied(_PK);


            _nextpower = playerData._power.Clone ();
            playerData._power.Multiplied (new NumberValue(playerData._level));

            // The cost uses one growth factor per band. Levels up to 10 use PC1. The next band
            // uses PC2, with PC1 fixed at its tenth power. Levels above 100 use PC3, with PC2
            // fixed at its ninetieth power. Each cost is then multiplied by the level, so level 12
            // costs PC2² × PC1¹⁰ × 12.
            if (playerData._level <= 10)
            {
                var _psLP = _pc1Power.Clone ();
                _psLP.Multiplied (_PC1);
                _pc1Power = _psLP.Clone ();
                _psLP.Multiplied (playerData._level);
				playerData._levelUpCost = _psLP;

            }
            else if (playerData._level <= 100)
            {
                var _psLP = _pc2Power.Clone ();
                _psLP.Multiplied (_PC2);
                _pc2Power = _psLP.Clone ();
                _psLP.Multiplied (_pc1Power);
				_psLP.Multiplied (playerData._level);
				playerData._levelUpCost = _psLP;

            }
            else if (playerData._level >= 101)
            {
                var _psLP = _pc3Power.Clone ();
                _psLP.Multiplied (_PC3);
                _pc3Power = _psLP.Clone ();
                _psLP.Multiplied (_pc2Power);
				_psLP.Multiplied (_pc1Power);
				_psLP.Multiplied (playerData._level);
				playerData._levelUpCost = _psLP;
            }

            playerDataList.Add (playerData);
        }

        return playerDataList;
    }

}


[System.Serializable]
public class PlayerDataMaster : BaseData
{
    public int _level;
    public NumberValue _power;
    public NumberValue _levelUpCost;
}
