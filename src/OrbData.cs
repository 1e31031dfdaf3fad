/*
 * Builds the orb master table: one OrbDataMaster per level for each orb type except C, with level
 * values and costs worked out from ConstGameData entries. InitTableDataList maps each type to four
 * constant keys and passes them, along with the list being built, to CommonOrbSetting, which
 * appends that type's levels and returns the same list. Types run in enum order, A, B, D, NOA,
 * NOB, NOC, and _index keeps counting across them from 1.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using System.Linq;

/// <summary>
/// orbのマスタデータ設定
/// </summary>
public class OrbData :  SingletonMonoBehaviour<OrbData>, IData<OrbDataMaster>
{
	public   List<OrbDataMaster> InitTableDataList()
	{
        //どのorbの要素をどの順に並び変えるかを格納
        var _resetOrbIndexData = new Dictionary<OrbDataMaster.ORBTYPE, ConstGameData.CONSTDATA[]>()
    	{
    		{OrbDataMaster.ORBTYPE.A , new ConstGameData.CONSTDATA[]{ConstGameData.CONSTDATA.OA1, ConstGameData.CONSTDATA.OA2, ConstGameData.CONSTDATA.OA3, ConstGameData.CONSTDATA.OA4} },
    		{OrbDataMaster.ORBTYPE.B , new ConstGameData.CONSTDATA[]{ConstGameData.CONSTDATA.OB1, ConstGameData.CONSTDATA.OB2, ConstGameData.CONSTDATA.OB3, ConstGameData.CONSTDATA.OB4} },
    		{OrbDataMaster.ORBTYPE.D , new ConstGameData.CONSTDATA[]{ConstGameData.CONSTDATA.OD1, ConstGameData.CONSTDATA.OD2, ConstGameData.CONSTDATA.OD3, ConstGameData.CONSTDATA.OD4} },
    		{OrbDataMaster.ORBTYPE.NOA , new ConstGameData.CONSTDATA[]{ConstGameData.CONSTDATA.NOA1, ConstGameData.CONSTDATA.NOA2, ConstGameData.CONSTDATA.NOA3, ConstGameData.CONSTDATA.NOA4} },
    		{OrbDataMaster.ORBTYPE.NOB , new ConstGameData.CONSTDATA[]{ConstGameData.CONSTDATA.NOB1, ConstGameData.CONSTDATA.NOB2, ConstGameData.CONSTDATA.NOB3, ConstGameData.CONSTDATA.NOB4} },
    		{OrbDataMaster.ORBTYPE.NOC , new ConstGameData.CONSTDATA[]{ConstGameData.CONSTDATA.NOC1, ConstGameData.CONSTDATA.NOC2, ConstGameData.CONSTDATA.NOC3, ConstGameData.CONSTDATA.NOC4} }
    	};

        //オーブ獲得価格データの設定
        List<OrbDataMaster> _orbDataMasterDatalist=new List<OrbDataMaster>();
        // C has no entry in the key table, so it has to be skipped, or the lookup would throw
        // KeyNotFoundException. Enum.GetValues returns the types sorted by value, which fixes the
        // order of _index.
        foreach(OrbDataMaster.ORBTYPE type in Enum.GetValues(typeof(OrbDataMaster.ORBTYPE)) ){
        	if(type == OrbDataMaster.ORBTYPE.C) continue;
        	_orbDataMasterDatalist=CommonOrbSetting(_orbDataMasterDatalist, _resetOrbIndexData[type][0],_resetOrbIndexData[type][1],_resetOrbIndexData[type][2],_resetOrbIndexData[type][3], type);
        }
        return _orbDataMasterDatalist;
    }
     
      
    private List<OrbDataMaster> CommonOrbSetting(List<OrbDataMaster> _orbDataMasterDatalist, ConstGameData.CONSTDATA On1,ConstGameData.CONSTDATA On2,ConstGameData.CONSTDATA On3,ConstGameData.CONSTDATA On4, OrbDataMaster.ORBTYPE OrbType)
    {
        int _index = 1;

        if (_orbDataMasterDatalist.Count > 0)
        {
            // Numbering continues after the highest _index already in the list, so if A has 10
            // levels, B starts at 11.
            _index = _orbDataMasterDatalist.Max(c => c._index) + 1;
  
        }
        long orbBaseUP = ConstGameData.getInstance().GetValue(On1);
        long damageUp = ConstGameData.getInstance().GetValue(On2);
        long unlock=ConstGameData.getInstance().GetValue(On4);

       
        NumberValue _levelUpCost1 = new NumberValue(1f);
        for (int level = 1; level <= ConstGameData.getInstance().GetOrbMaxLevel(OrbType); level++)
        {


            OrbDataMaster _orbDataMaster = new OrbDataMaster();
            _orbDataMaster._index = _index++;
            _orbDataMaster._orbType= OrbType;
            _orbDataMaster._level = level;
            // Level values grow linearly and are scaled down by the magnification: raw 150,
            // magnification 2 and level 3 give 450 / 100 = 4.5.
            _orbDataMaster._orbValue = _orbDataMaster._level * orbBaseUP;
            _orbDataMaster._orbValue /= NumberValue.NUM_LIST[ConstGameData.getInstance().constdata.magnification];
            _orbDataMaster._damageValue = _orbDataMaster._level * damageUp;
            _orbDataMaster._damageValue /= NumberValue.NUM_LIST[ConstGameData.getInstance().constdata.magnification];


            // The running cost is multiplied by On3's value once per level, so at level n it holds
            // that factor to the nth power. A factor of 1.5 gives 1.5 at level 1 and 2.25 at level
            // 2.
            _levelUpCost1.Multiplied(new NumberValue(On3));
            // The clone keeps the running product apart from the per-level multiply below.
            _orbDataMaster._levelUpCost = _levelUpCost1.Clone();


            // Each level's cost is then multiplied by On4's value plus the level.
            NumberValue _levelUpCost2 = new NumberValue(On4);
            _levelUpCost2.Plus(new NumberValue(_orbDataMaster._level));
            _orbDataMaster._levelUpCost.Multiplied(_levelUpCost2);
            // The unlock cost is 1 when the raw On4 value is 0, and On4's value otherwise.
            _orbDataMaster._unlockCost = (unlock == 0 ? new NumberValue(1f) : new NumberValue(On4));


            _orbDataMasterDatalist.Add(_orbDataMaster);
        }

        return _orbDataMasterDatalist;


    }


}
