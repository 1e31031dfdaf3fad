/*
 * Builds the ally master table from the ConstGameData tuning constants: for each of 20 allies, a
 * level-0 row plus one row for each level from 1 to 1000. An ally's base power is looked up by its
 * unlock stage in a table that repeats the enemy HP curve divided by AT. Level power multiplies
 * that base by a per-level multiplier, which GetAllyPoint builds into ak1List on its first call.
 * Level-up and ability-unlock costs multiply the base by powers of AC. LogSave writes CSV lines
 * and is not called on that path.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class AllyData : SingletonMonoBehaviour<AllyData>, IData<AllyDataMaster>
{
    private const int ALLY_MAX_COUNT = 20;
    /// <summary>
    /// Power multipliers for levels 1 to 1000, at indices 0 to 999. The list is filled on the first
    /// GetAllyPoint call and reused by every later call on this instance.
    /// </summary>
    private List<NumberValue> ak1List = new List<NumberValue>();

    /// <summary>
    /// Appends txt as one line to fileName.csv in a TestFile folder under the data path. AppendText
    /// creates the file if it is absent, but the folder must already exist.
    /// </summary>
    public void LogSave(string fileName, string txt)
    {
        StreamWriter sw;
        FileInfo fi = new FileInfo(Application.dataPath + "/TestFile/" + fileName + ".csv");

        sw = fi.AppendText();
        sw.WriteLine(txt);
        sw.Flush();
        sw.Close();
    }

    public List<AllyDataMaster> InitTableDataList()
    {
        // Keyed by stage from 1 to 1000. Each ally's unlock stage must fall in that range, or the
        // lookups below throw.
        Dictionary<int, NumberValue> baseAllyValuesList = GetBaseAllyPointList();
        var masterList = new List<AllyDataMaster>();
        // A running index shared across allies: ally 1's levels get 1 to 1000, ally 2's get 1001
        // to 2000, and every level-0 row uses 0.
        int index = 1;

        ConstGameData.CONSTDATA ak1 = ConstGameData.CONSTDATA.AK1;
        ConstGameData.CONSTDATA ak2 = ConstGameData.CONSTDATA.AK2;
        ConstGameData.CONSTDATA ak3 = ConstGameData.CONSTDATA.AK3;
        // These are the full products of the AK1, AK2 and AK3 bands of the level multiplier.
        // GetAllyPoint uses them so that each later band starts where the previous one ended.
        NumberValue allyValue5 = new NumberValue(ak1);
        allyValue5.Power(5);
        NumberValue allyValue10 = new NumberValue(ak2);
        allyValue10.Power(10);
        NumberValue allyValue35 = new NumberValue(ak3);
        allyValue35.Power(35);

        // sumValues[k] holds AC^k for k from 0 to 1000, so entry 0 is 1 and there are 1001
        // entries. It serves as the cost multiplier by level here and in GetAllyUnlockAbilityCost.
        List<NumberValue> sumValues = new List<NumberValue>();
        var value = new NumberValue(1f);
        sumValues.Add(value.Clone());
        for (int i = 2; i <= 1001; i++) // 1001 = 1000 + 1
        {
            value.Multiplied(new NumberValue(ConstGameData.CONSTDATA.AC));
            sumValues.Add(value.Clone());
        }

        for (int i = 1; i <= ALLY_MAX_COUNT; i++)
        {
            // The AS1 to AS20 constants are read by offset from AS1, so this relies on AS2 to AS20
            // following AS1 in the CONSTDATA enum.
            ConstGameData.CONSTDATA unlockStageKey = ConstGameData.CONSTDATA.AS1 + i - 1;
            long v = SingletonMonoBehaviour<ConstGameData>.getInstance().GetValue(unlockStageKey);
            // The constant is stored as a scaled integer, and dividing by the factor for the
            // current magnification gives the stage. For example, with a factor of 100, a stored
            // 5000 gives stage 50; any remainder is dropped.
            int unlockStage = (int)v / (int)NumberValue.NUM_LIST[SingletonMonoBehaviour<ConstGameData>.getInstance().constdata.magnification];

            AllyDataMaster master = new AllyDataMaster();
            // The level-0 row has zero power and no ability costs. Its level-up cost is AC^0 times
            // base power, which is the base power itself. It is built apart from the loop because
            // GetAllyPoint cannot take level 0.
            master._index = 0;
            master._id = i;

            master._level = 0;
            master._basePower = baseAllyValuesList[unlockStage].Clone();
            master._power = new NumberValue(0f);
            master._levelUpCost = sumValues[master._level].Clone();
            master._levelUpCost.Multiplied(master._basePower);
            masterList.Add(master);

            for (int j = 1; j <= 1000; j++)
            {
                AllyDataMaster childMaster = new AllyDataMaster();
                childMaster._index = index;
                childMaster._id = i;

                childMaster._level = j;
                // The key checked here is the ally number 1 to 20, not unlockStage, so the branch is
                // always taken; the power itself is looked up by unlockStage.
                if (baseAllyValuesList.ContainsKey(childMaster._id))
                {
                    childMaster._basePower = baseAllyValuesList[unlockStage].Clone();
                }
                childMaster._power = GetAllyPoint(childMaster._basePower, childMaster._level, allyValue5, allyValue10, allyValue35);
                // The cost to level up from j is AC^j times base power, so level 3 costs AC^3 ×
                // basePower.
                childMaster._levelUpCost = sumValues[childMaster._level].Clone();
                childMaster._levelUpCost.Multiplied(childMaster._basePower);
                // The unlock costs depend only on base power, so every level row of one ally gets
                // an equal list.
                childMaster._unlockAbilityCost = GetAllyUnlockAbilityCost(childMaster._basePower, sumValues);

                masterList.Add(childMaster);
                index++;
            }
        }
        return masterList;
    }

    /// <summary>
    /// Returns seven costs in AKL1 to AKL7 order, each AC^(L-1) × basePower × KC, where L is that
    /// constant's unlock level; L = 10 reads tmpList[9]. Each L must lie between 1 and the length
    /// of tmpList, or the index throws. The order matches AllySkillMaster._skillList, whose unlock
    /// levels come from the same constants.
    /// </summary>
    public List<NumberValue> GetAllyUnlockAbilityCost(NumberValue basePower, List<NumberValue> tmpList)
    {
        List<ConstGameData.CONSTDATA> costdataList = new List<ConstGameData.CONSTDATA>() {
                                                        ConstGameData.CONSTDATA.AKL1, ConstGameData.CONSTDATA.AKL2, ConstGameData.CONSTDATA.AKL3, 
                                                        ConstGameData.CONSTDATA.AKL4, ConstGameData.CONSTDATA.AKL5, ConstGameData.CONSTDATA.AKL6, ConstGameData.CONSTDATA.AKL7 };
        ConstGameData.CONSTDATA kc = ConstGameData.CONSTDATA.KC;

        List<NumberValue> skillCostPowerList = new List<NumberValue>();
        foreach (var cost in costdataList)
        {
            int v = (int)SingletonMonoBehaviour<ConstGameData>.getInstance().GetValuePower(cost);
            NumberValue value = tmpList[v-1].Clone();
            value.Multiplied(basePower);
            value.Multiplied(new NumberValue(kc));
            skillCostPowerList.Add(value);
        }
        return skillCostPowerList;
    }

    /// <summary>
    /// Returns the cached multiplier for a level from 1 to 1000 times basePower; level 0 or a level
    /// above 1000 falls outside the cache and throws. The three band products are read only while
    /// the cache is being built.
    /// </summary>
    private NumberValue GetAllyPoint(NumberValue basePower, int level, NumberValue allyValue5, NumberValue allyValue10, NumberValue allyValue35)
    {
        ConstGameData.CONSTDATA ak1 = ConstGameData.CONSTDATA.AK1;
        ConstGameData.CONSTDATA ak2 = ConstGameData.CONSTDATA.AK2;
        ConstGameData.CONSTDATA ak3 = ConstGameData.CONSTDATA.AK3;
        ConstGameData.CONSTDATA ak4 = ConstGameData.CONSTDATA.AK4;
        if (ak1List.Count == 0)
        {
            // 作成されていないなら登録する.

            //AK1の計算だけ値が大きいので、パフォーマンスを考慮して事前に作っておくようにする
            NumberValue ak1Val = new NumberValue(1f);
            //1~1000
            for (int i = 1; i <= 1000; i++)
            {
                // Each band's first level is the previous level times the new band's own base.
                // Level 5 is AK1^4 and level 6 is AK1^5, level 16 is level 15 times AK2, and level
                // 51 is level 50 times AK3, so the curve never jumps at a boundary.
                if (i <= 5)
                {
                    //1~5
                    NumberValue value = new NumberValue(ak1);
                    value.Power(i - 1);
                    ak1List.Add(value);
                }
                else if (i <= 15)
                {
                    //6~15
                    NumberValue value = new NumberValue(ak2);
                    value.Power(i - 6);
                    value.Multiplied(allyValue5);
                    ak1List.Add(value);
                }
                else if (i <= 50)
                {
                    //16~50
                    NumberValue value = new NumberValue(ak3);
                    value.Power(i - 16);
                    value.Multiplied(allyValue10);
                    value.Multiplied(allyValue5);
                    ak1List.Add(value);
                }
                else if (i >= 51)
                {
                    if (i == 51)
                    {
                        // 巨大な数値になると誤差が発生するため、こちらで対応.
                        NumberValue value = ak1Val.Clone();
                        value.Multiplied(allyValue35);
                        value.Multiplied(allyValue10);
                        value.Multiplied(allyValue5);
                        ak1List.Add(value);
                    }
                    else
                    {
                        //51~
                        ak1Val.Multiplied(new NumberValue(ak4));
                        // ak1Val is a running product that holds AK4^(i-51) at level i. Each level
                        // therefore costs one multiplication instead of a fresh power.
                        NumberValue value = ak1Val.Clone();
                        value.Multiplied(allyValue35);
                        value.Multiplied(allyValue10);
                        value.Multiplied(allyValue5);
                        ak1List.Add(value);
                    }
                }
            }
        }
        var ret = ak1List[level - 1].Clone();
        ret.Multiplied(basePower);// * basepower.
        return ret;
    }

    /// <summary>
    /// Maps each stage from 1 to 1000 to the enemy HP formula of EnemyCharacterData divided by AT.
    /// The formula has four bands with growth rates ZH1 to ZH4, and each band starts from the
    /// previous band's final value. The a1 to a4 running products give ZH^k with one multiplication
    /// per stage.
    /// </summary>
    Dictionary<int, NumberValue> GetBaseAllyPointList()
    {
        ConstGameData.CONSTDATA COST = ConstGameData.CONSTDATA.ZHP;
        ConstGameData.CONSTDATA ZH1 = ConstGameData.CONSTDATA.ZH1;
        ConstGameData.CONSTDATA ZH2 = ConstGameData.CONSTDATA.ZH2;
        ConstGameData.CONSTDATA ZH3 = ConstGameData.CONSTDATA.ZH3;
        ConstGameData.CONSTDATA ZH4 = ConstGameData.CONSTDATA.ZH4;
        // AT is reduced from its scaled integer to a whole number in the same way as the unlock
        // stages.
        int AT = (int)SingletonMonoBehaviour<ConstGameData>.getInstance().GetValue(ConstGameData.CONSTDATA.AT) / (int)NumberValue.NUM_LIST[SingletonMonoBehaviour<ConstGameData>.getInstance().constdata.magnification];

        var allyValuesList = new Dictionary<int, NumberValue>();

        var par1 = new NumberValue(ZH1);
        par1.Power(100);
        par1.Multiplied(new NumberValue(COST)); // (ZH1 ^ 100) * COST

        var par2 = new NumberValue(ZH2);
        par2.Power(100);
        par2.Multiplied(par1); // (ZH2 ^ 100) * (ZH1 ^ 100) * COST

        var par3 = new NumberValue(ZH3);
        par3.Power(100);
        par3.Multiplied(par2); // (ZH3 ^ 100) * (ZH2 ^ 100) * (ZH1 ^ 100) * COST

        var a1 = new NumberValue(1f);
        for (int i = 1; i <= 100; i++)
        {
            a1.Multiplied(new NumberValue(ZH1));
            var value = a1.Clone();
            value.Multiplied(new NumberValue(COST));
            value.Divided(AT);
            allyValuesList.Add(i, value); // ((ZH1 ^ i) * COST) / AT
        }

        var a2 = new NumberValue(1f);
        for (int i = 101; i <= 200; i++)
        {
            a2.Multiplied(new NumberValue(ZH2));
            var value = a2.Clone();
            value.Multiplied(par1);
            value.Divided(AT);
            allyValuesList.Add(i, value); // ((ZH2 ^ (i - 100)) * (ZH1 ^ 100) * COST) / AT
        }

        var a3 = new NumberValue(1f);
        for (int i = 201; i <= 300; i++)
        {
            a3.Multiplied(new NumberValue(ZH3));
            var value = a3.Clone();
            value.Multiplied(par2);
            value.Divided(AT);
            allyValuesList.Add(i, value); // ((ZH3 ^ (i - 200)) * (ZH2 ^ 100) * (ZH1 ^ 100) * COST) / AT
        }

        var a4 = new NumberValue(1f);
        for (int i = 301; i <= 1000; i++)
        {
            a4.Multiplied(new NumberValue(ZH4));
            var value = a4.Clone();
            value.Multiplied(par3);
            value.Divided(AT);
            allyValuesList.Add(i, value); // ((ZH4 ^ (i - 300)) * (ZH3 ^ 100) * (ZH2 ^ 100) * (ZH1 ^ 100) * COST) / AT
        }
        return allyValuesList;
    }
}

/// <summary>
/// One ally at one level, where _id is the ally number from 1 to 20. Level-0 rows have zero power
/// and null ability costs.
/// </summary>
[System.Serializable]
public class AllyDataMaster : BaseData
{
    public int _id;
    public int _level;
    public NumberValue _basePower;
    public NumberValue _power;
    //UPコスト
    public NumberValue _levelUpCost;
    //解除能力コスト
    public List<NumberValue> _unlockAbilityCost;
}
