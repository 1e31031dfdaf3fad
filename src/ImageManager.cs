/*
 * Builds lookup tables of UI sprites once, in Awake, from Unity Resources folders. Glyph sets are
 * keyed by character and used for drawing numbers and text; icon sets are keyed by int id for
 * weapons, allies, orbs, shop items and play records. SetSprites creates every dictionary first,
 * then fills each one from sprites loaded by LoadAll, matching sprite names with Array.Find. A
 * name that matches no sprite still gets its key, with a null value, so callers must check the
 * sprite and not just the key. Battle backgrounds are the exception: GetSprite_BG loads one on
 * each call.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class ImageManager : Singleton<ImageManager>
{
    /// <summary>
    /// Glyph tables keyed by single-character strings. ReadSprite_RWY sets the full key set, and
    /// ReadSprite_B fills bText with a narrower one.
    /// </summary>
    public Dictionary<string, Sprite> rText { get; private set; }
    public Dictionary<string, Sprite> bText { get; private set; }
    public Dictionary<string, Sprite> wText { get; private set; }
    public Dictionary<string, Sprite> yText { get; private set; }
    public Dictionary<string, Sprite> blText { get; private set; }

    public Dictionary<int, Sprite> WeaponIcon { get; private set; }
    public Dictionary<int, Sprite> WeaponIconGray { get; private set; }
    public Dictionary<int, Sprite> AllyIcon { get; private set; }
    public Dictionary<int, Sprite> OrbIcon { get; private set; }
    public Dictionary<int, Sprite> ShopIcon { get; private set; }
    public Dictionary<int, Sprite> RecordIcon { get; private set; }


    void Awake()
    {
        SetSprites();
    }

    private void SetSprites()
    {

        rText = new Dictionary<string, Sprite>();
        bText = new Dictionary<string, Sprite>();
        wText = new Dictionary<string, Sprite>();
        yText = new Dictionary<string, Sprite>();
        blText = new Dictionary<string, Sprite>();

        WeaponIcon = new Dictionary<int, Sprite>();
        WeaponIconGray = new Dictionary<int, Sprite>();
        AllyIcon = new Dictionary<int, Sprite>();
        OrbIcon = new Dictionary<int, Sprite>();
        ShopIcon = new Dictionary<int, Sprite>();
        RecordIcon = new Dictionary<int, Sprite>();

       // This single LoadAll result feeds all five glyph tables, and each reader picks out its
       // sprites by name suffix.
       Sprite[] sprites = Resources.LoadAll<Sprite>("TAP_UI/text/");
        ReadSprite_RWY(sprites, rText, "_r");
        ReadSprite_RWY(sprites, wText, "_w");
        ReadSprite_RWY(sprites, yText, "_y");
        ReadSprite_RWY(sprites, blText, "_bl");

        ReadSprite_B(sprites);

        ReadSprite_WeaponIcon(Resources.LoadAll<Sprite>("TAP_UI/icon_weapon/"));
        ReadSprite_AllyIcon(Resources.LoadAll<Sprite>("TAP_UI/icon_Ally/"));
        ReadSprite_OrbIcon(Resources.LoadAll<Sprite>("TAP_UI/icon_Orb/"));
        // Shop icons are looked up in the same folder as orb icons, using the names in
        // ReadSprite_ShopIcon's table.
        ReadSprite_ShopIcon(Resources.LoadAll<Sprite>("TAP_UI/icon_Orb/"));
        ReadSprite_RecordIcon(Resources.LoadAll<Sprite>("TAP_UI/icon_Record/"));
        
    }


    #region 画像の読み取り
    /// <summary>
    /// Fills dic with 41 keys: digits "0"-"9", ".", lowercase "a"-"z" and uppercase "K", "M", "B",
    /// "T". Each maps to the sprite named by a base plus tail; for example, tail "_r" maps "7" to
    /// "7_r", "." to "period_r" and "K" to "kl_r". Dictionary.Add throws on a repeated key, so each
    /// table must be passed in empty, as SetSprites does.
    /// </summary>
    void ReadSprite_RWY(Sprite[] sprites, Dictionary<string, Sprite> dic, string tail)
    {
        for (int i = 0; i <= 9; i++)
        {
            // Array.Find returns null when no sprite has this name, and the key is added anyway.
            Sprite sprite = Array.Find(sprites, x => x.name.Equals(i.ToString() + tail));
            dic.Add(i.ToString(), sprite);
        }
        Sprite period = Array.Find(sprites, x => x.name.Equals("period" + tail));
        dic.Add(".", period);

        char moji = 'a';

        for (int i = 0; i < 26; i++)
        {
            Sprite sprite = Array.Find(sprites, x => x.name.Equals(moji.ToString() + tail));
            dic.Add(moji.ToString(), sprite);
            // Adding one to the char steps through a, b, c and so on, so after 26 passes the keys
            // run from a to z.
            moji += '\x01';                                     // '\x01'で char のモジを移動
        }

        Sprite kl = Array.Find(sprites, x => x.name.Equals("kl" + tail));
        Sprite ml = Array.Find(sprites, x => x.name.Equals("ml" + tail));
        Sprite bl = Array.Find(sprites, x => x.name.Equals("bl" + tail));
        Sprite tl = Array.Find(sprites, x => x.name.Equals("tl" + tail));

        // These uppercase keys are distinct from the lowercase letter keys, so "B" and "b" both
        // exist in the table.
        dic.Add("K", kl);
        dic.Add("M", ml);
        dic.Add("B", bl);
        dic.Add("T", tl);

    }
    void ReadSprite_B(Sprite[] sprites)
    {
        // bText gets only twelve numeric keys, "0" through "11", from sprites named like "11_b".
        // It has no period or letter keys.
        for (int i = 0; i <= 11; i++)
        {
            Sprite sprite = Array.Find(sprites, x => x.name.Equals(i + "_b"));
            bText.Add(i.ToString(), sprite);
        }
    }
    void ReadSprite_WeaponIcon(Sprite[] sprites)
    {
        // Format "00" pads to two digits, so i = 7 looks for "icon_Weapon_07". The coloured table
        // covers ids 0-30, while the gray one, whose names end in "b", starts at 1.
        for (int i = 0; i <= 30; i++)
        {
            Sprite sprite = Array.Find(sprites, x => x.name.Equals("icon_Weapon_" + i.ToString("00")));
            WeaponIcon.Add(i, sprite);
        }
        for (int i = 1; i <= 30; i++)
        {
            Sprite sprite = Array.Find(sprites, x => x.name.Equals("icon_Weapon_" + i.ToString("00") + "b"));
            WeaponIconGray.Add(i, sprite);
        }
    }
    void ReadSprite_AllyIcon(Sprite[] sprites)
    {
        for (int i = 1; i <= 20; i++)
        {
            Sprite sprite = Array.Find(sprites, x => x.name.Equals("icon_Ally_" + i.ToString("00")));
            AllyIcon.Add(i, sprite);
        }
    }
    void ReadSprite_OrbIcon(Sprite[] sprites)
    {
        // Each orb type maps to one fixed sprite name and is stored under the enum's int value, so
        // OrbIcon must be read with (int)ORBTYPE.
        Dictionary<OrbDataMaster.ORBTYPE, string> dic = new Dictionary<OrbDataMaster.ORBTYPE, string>()
        {
            {OrbDataMaster.ORBTYPE.A,"OA_001"},
            {OrbDataMaster.ORBTYPE.B,"OB_001"},
            {OrbDataMaster.ORBTYPE.C,"OC_001"},
            {OrbDataMaster.ORBTYPE.D,"OD_001"},
            {OrbDataMaster.ORBTYPE.NOA, "NOA_001" },
            {OrbDataMaster.ORBTYPE.NOB, "NOB_001" },
            {OrbDataMaster.ORBTYPE.NOC, "NOC_001" },
        };

        foreach (var data in dic)
        {
            Sprite sprite = Array.Find(sprites, x => x.name.Equals(data.Value));
            OrbIcon.Add((int)data.Key, sprite);
        }
    }
    void ReadSprite_ShopIcon(Sprite[] sprites)
    {
        // Entries are stored under (int)ITEMID, so ShopIcon lookups must use the same cast. Item
        // C01 and orb type C both resolve to the sprite "OC_001".
        Dictionary<ShopItemData.ITEMID, string> dic = new Dictionary<ShopItemData.ITEMID, string>()
        {
            {ShopItemData.ITEMID.C01,"OC_001"},
            {ShopItemData.ITEMID.C02,"OC_002"},
            {ShopItemData.ITEMID.C03,"OC_003"},
            {ShopItemData.ITEMID.C04,"OC_004"},

            {ShopItemData.ITEMID.KOA01, "KOA_001" },

            {ShopItemData.ITEMID.KOB01, "KOB_001" },
            {ShopItemData.ITEMID.KOB02, "KOB_002" },
            {ShopItemData.ITEMID.KOB03, "KOB_003" },

            {ShopItemData.ITEMID.KOC01, "KOC_001" },
            {ShopItemData.ITEMID.KOC02, "KOC_002" },

            {ShopItemData.ITEMID.KOD01, "KOD_001" },
            {ShopItemData.ITEMID.KOD02, "KOD_002" },
            {ShopItemData.ITEMID.KOD03, "KOD_003" },

            {ShopItemData.ITEMID.KOE01, "KOE_001" },
        };

        foreach (var data in dic)
        {
            Sprite sprite = Array.Find(sprites, x => x.name.Equals(data.Value));
            ShopIcon.Add((int)data.Key, sprite);
        }
    }
    void ReadSprite_RecordIcon(Sprite[] sprites)
    {
        // MAX_ALLY_NUM is the last RECORD_TYPE member, which is 13 because MAX_STAGE = 1. Keys
        // 1-13 therefore map to "record_icon_001" through "record_icon_013", matching the record
        // types' int values.
        for (int i = 1; i <= (int)PlayRecord.RECORD_TYPE.MAX_ALLY_NUM; i++)
        {
            Sprite sprite = Array.Find(sprites, x => x.name.Equals("record_icon_" + i.ToString("000")));
            RecordIcon.Add(i, sprite);
        }
    }

    #endregion

    public Sprite GetSprite_BG(int stage)
    {
        // Not cached. For stage 3, each call runs a Resources.Load of "TAP_UI/BG/battle_BG_03" and
        // returns null when no such sprite exists.
        return Resources.Load<Sprite>(string.Format("TAP_UI/BG/battle_BG_{0:00}",stage));
    }

}
