/*
 * Builds the weapon table: a base power per weapon from piecewise exponential curves, then a power
 * and a level-up cost for each level. GetBaseWeaponPointList computes thirty base values.
 * InitTableDataList scales each one through GetWeaponPoint by a growth factor chosen by weapon
 * band, and the cost is that power times BM. The full table covers weapons 1 to 30 and levels 1 to
 * 30, while the overload builds the thirty levels of a single weapon.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponData : SingletonMonoBehaviour<WeaponData>, IData<WeaponDataMaster>
{
    /// <summary>
    /// マスターデータ構築
    /// </summary>
    /// <returns></returns>
    public List<WeaponDataMaster> InitTableDataList()
    {
        var basePointList =  GetBaseWeaponPointList();
        List<WeaponDataMaster> weaponDataList = new List<WeaponDataMaster> ();

        int _index = 1;

        // 武器に強化倍率加算、ベースと設置できる数 30 * 30
        for (int _weaponId = 1; _weaponId <= 30; _weaponId++)
        {
            for (int _weaponLevel = 1; _weaponLevel <= 30; _weaponLevel++)
            {

                var weaponData = new WeaponDataMaster ();

                // Indexes run weapon by weapon: weapon 1 holds 1 to 30, weapon 2 starts at 31, and
                // so on up to 900.
                weaponData._index = _index++;

                weaponData._id = _weaponId;

                weaponData._level = _weaponLevel;

                // The base list has keys 1 to 30, so every weapon in this loop finds an entry.
                if(basePointList.ContainsKey(weaponData._id)){
                    weaponData._basePower = basePointList[_weaponId].Clone ();
                }

                weaponData._power = GetWeaponPoint (weaponData._id, weaponData._basePower, weaponData._level);
                var cost = weaponData._power.Clone ();
                cost.Multiplied((new NumberValue(ConstGameData.CONSTDATA.BM)));

                weaponData._levelUpCost = cost;


                weaponDataList.Add (weaponData);
            }
        }

        return weaponDataList;
    }

    /// <summary>
    /// Indexes restart at 1 here, so they do not match the full table's indexes for the same
    /// weapon. weaponId must be 1 to 30, because other ids get no base power and GetWeaponPoint
    /// needs one to clone.
    /// </summary>
    public List<WeaponDataMaster> InitTableDataList(int weaponId)
    {
        var basePointList =  GetBaseWeaponPointList();
        List<WeaponDataMaster> weaponDataList = new List<WeaponDataMaster> ();

        // 指定武器IDのみ
        int _index = 1;

        // 武器に強化倍率加算、レベル 30
        for (int _weaponLevel = 1; _weaponLevel <= 30; _weaponLevel++)
        {

            var weaponData = new WeaponDataMaster ();

            weaponData._index = _index++;

            weaponData._id = weaponId;

            weaponData._level = _weaponLevel;

            if(basePointList.ContainsKey(weaponData._id)){
                weaponData._basePower = basePointList[weaponId].Clone ();
            }

            weaponData._power = GetWeaponPoint (weaponData._id, weaponData._basePower, weaponData._level);
            var cost = weaponData._power.Clone ();
            cost.Multiplied((new NumberValue(ConstGameData.CONSTDATA.BM)));

            weaponData._levelUpCost = cost;


            weaponDataList.Add (weaponData);
        }

        return weaponDataList;
    }



    /// <summary>
    /// 武器ID別 定数倍率と強化倍率から求める
    /// </summary>
    /// <returns>The weapon point.</returns>
    /// <param name="id">Identifier.</param>
    /// <param name="basePower">Base power.</param>
    /// <param name="level">Level.</param>
    private NumberValue GetWeaponPoint(int id, NumberValue basePower, int level)
    {
        // Level 1 returns the base unchanged because the factor is raised to level minus 1, and
        // level 3 is base × factor². Weapons 1 to 10 use BK1, 11 to 20 use BK2, and higher ids use
        // BK3; ids of 0 or below fall into the BK1 band.
        var power = basePower.Clone ();
        if (id <= 10) {
            var lBK = new NumberValue (ConstGameData.CONSTDATA.BK1);
            lBK.Power (level - 1);
            power.Multiplied (lBK);
        } else if (id <= 20) {
            var lBK = new NumberValue (ConstGameData.CONSTDATA.BK2);
            lBK.Power (level - 1);
            power.Multiplied (lBK);

        } else if (id >= 21) {
            var lBK = new NumberValue (ConstGameData.CONSTDATA.BK3);
            lBK.Power (level - 1);
            power.Multiplied (lBK);
        }
        return power;
    }


    /// <summary>
    /// 武器毎の初期設定値を入れた辞書リストを返す
    /// </summary>
    /// <returns>The base weapon point list.</returns>
    private Dictionary<int, NumberValue> GetBaseWeaponPointList()
    {

        // ZHP
        var ZHP = new NumberValue(ConstGameData.CONSTDATA.ZHP);

        //範囲
        var ZH1 = ConstGameData.CONSTDATA.ZH1;
        var ZH2 = ConstGameData.CONSTDATA.ZH2;
        var ZH3 = ConstGameData.CONSTDATA.ZH3;
        var ZH4 = ConstGameData.CONSTDATA.ZH4;


        long magnification = (long)NumberValue.NUM_LIST[SingletonMonoBehaviour<ConstGameData>.getInstance().constdata.magnification];
        long BT = SingletonMonoBehaviour<ConstGameData>.getInstance().GetValue (ConstGameData.CONSTDATA.BT) / magnification;


        Dictionary<int, NumberValue> result = new Dictionary<int, NumberValue> ();

        // Each rangeTmp is the curve's value at the end of a band, at 100, 200 and 300 points.
        // Starting the next band from that value keeps the curve continuous while its growth
        // factor changes.
        var rangeTmp1 = new NumberValue(ZH1);
        rangeTmp1.Power(100L);
        rangeTmp1.Multiplied(ZHP);

        var rangeTmp2 = new NumberValue(ZH2);
        rangeTmp2.Power(100L);
        rangeTmp2.Multiplied(rangeTmp1);

        var rangeTmp3 = new NumberValue(ZH3);
        rangeTmp3.Power(100L);
        rangeTmp3.Multiplied(rangeTmp2);

        for (int n = 0; n < 30; ++n) {

            //n + BS1 を CONSTDATA.CONSTDATAIdに変換する
            ConstGameData.CONSTDATA weaponId = ConstGameData.CONSTDATA.BS1 + n;

            var pointData = SingletonMonoBehaviour<ConstGameData>.getInstance ().GetValue (weaponId) / magnification;


            var tmp = new NumberValue ();

            // Points up to 100, including zero or negative, use ZH1. A value of 150 points gives
            // ZH2⁵⁰ × ZH1¹⁰⁰ × ZHP.
            if (pointData <= 100) {
                tmp = new NumberValue(ZH1);
                tmp.Power (pointData);
                tmp.Multiplied (ZHP);
            } else if (pointData <= 200) {
                tmp = new NumberValue(ZH2);
                tmp.Power (pointData - 100);
                tmp.Multiplied (rangeTmp1);
            } else if (pointData <= 300) {
                tmp = new NumberValue(ZH3);
                tmp.Power (pointData - 200);
                tmp.Multiplied (rangeTmp2);
            } else if (pointData >= 301) {
                tmp = new NumberValue(ZH4);
                tmp.Power (pointData - 300);
                tmp.Multiplied (rangeTmp3);
            }


            // BT was divided by the NUM_LIST entry as a long and is narrowed to int here, so its
            // fraction is already gone when the base is divided by it.
            tmp.Divided ((int)BT);

            // The keys are weapon ids 1 to 30, matching the n + 1 offset from BS1.
            result.Add (n + 1, tmp);
        }

        return result;
    }


}


[System.Serializable]
public class WeaponDataMaster : BaseData
{
    public int _id;
    public int _level;
    public NumberValue _basePower;
    public NumberValue _power;
    public NumberValue _levelUpCost;
}
