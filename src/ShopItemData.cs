/*
 * Maps shop item IDs to an item category and to the game constant that holds each item's amount,
 * then reads that constant through the ConstGameData singleton. The constructor fills the lookup
 * table once, and no other member here writes to it. Callers use the type getter to choose how to
 * treat an item, and the value or percent getter to read its amount.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopItemData : SingletonMonoBehaviour<ShopItemData>
{

    public enum ITEMID
    {
        /// <summary>
        /// IDs start at 1 and count up in declaration order, so KOA01 is 5 and KOE01 is 14. Callers
        /// pass them as plain ints.
        /// </summary>
        C01 = 1,
        C02,
        C03,
        C04,
        KOA01,
        KOB01,
        KOB02,
        KOB03,
        KOC01,
        KOC02,
        KOD01,
        KOD02,
        KOD03,
        KOE01,
    }

    public enum ITEMTYPE
    {
        C,
        KOA,
        KOB,
        KOC,
        KOD,
        KOE,
    }

    struct ItemData
    {
        public ITEMTYPE Type;
        public ConstGameData.CONSTDATA Data;

        public ItemData(ITEMTYPE type, ConstGameData.CONSTDATA data)
        {
            Type = type;
            Data = data;
        }
    }

    Dictionary<int, ItemData> shopItemList;

    public ShopItemData()
    {
        var addData = new Dictionary<int, ItemData>();

        addData.Add((int)ITEMID.C01, new ItemData(ITEMTYPE.C, ConstGameData.CONSTDATA.OC1));
        addData.Add((int)ITEMID.C02, new ItemData(ITEMTYPE.C, ConstGameData.CONSTDATA.OC2));
        addData.Add((int)ITEMID.C03, new ItemData(ITEMTYPE.C, ConstGameData.CONSTDATA.OC3));
        addData.Add((int)ITEMID.C04, new ItemData(ITEMTYPE.C, ConstGameData.CONSTDATA.OC4));

        addData.Add((int)ITEMID.KOA01, new ItemData(ITEMTYPE.KOA, ConstGameData.CONSTDATA.KOA1));

        addData.Add((int)ITEMID.KOB01, new ItemData(ITEMTYPE.KOB, ConstGameData.CONSTDATA.KOB1));
        addData.Add((int)ITEMID.KOB02, new ItemData(ITEMTYPE.KOB, ConstGameData.CONSTDATA.KOB2));
        addData.Add((int)ITEMID.KOB03, new ItemData(ITEMTYPE.KOB, ConstGameData.CONSTDATA.KOB3));

        addData.Add((int)ITEMID.KOC01, new ItemData(ITEMTYPE.KOC, ConstGameData.CONSTDATA.KOC1));
        addData.Add((int)ITEMID.KOC02, new ItemData(ITEMTYPE.KOC, ConstGameData.CONSTDATA.KOC2));

        addData.Add((int)ITEMID.KOD01, new ItemData(ITEMTYPE.KOD, ConstGameData.CONSTDATA.KOD1));
        addData.Add((int)ITEMID.KOD02, new ItemData(ITEMTYPE.KOD, ConstGameData.CONSTDATA.KOD2));
        addData.Add((int)ITEMID.KOD03, new ItemData(ITEMTYPE.KOD, ConstGameData.CONSTDATA.KOD3));

        addData.Add((int)ITEMID.KOE01, new ItemData(ITEMTYPE.KOE, ConstGameData.CONSTDATA.KOE1));

        shopItemList = addData;
    }

    /// <summary>
    /// An ID with no entry throws KeyNotFoundException from the dictionary lookup; this holds for
    /// all three getters.
    /// </summary>
    public ITEMTYPE GetShopItemType(int itemId)
    {
        return shopItemList[itemId].Type;
    }

    public int GetShopItemValue(int itemId)
    {
        // The constant's value is narrowed to int here.
        return (int)SingletonMonoBehaviour<ConstGameData>.getInstance().GetValuePower(shopItemList[itemId].Data);
    }

    public float GetShopItemPercent(int itemId)
    {
        // The value is treated as a percentage and turned into a fraction, so 25 becomes 0.25.
        return (float)SingletonMonoBehaviour<ConstGameData>.getInstance().GetValuePowerDouble(shopItemList[itemId].Data) / 100.0f;
    }

}
