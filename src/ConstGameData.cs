/*
 * Holds the game's tuning constants, loaded from the ConstGameDataObject asset at Resources path
 * Data/ConstGameData. Each CONSTDATA member's name is its string key into that asset, and values
 * are stored as scaled integers. GetValue returns the raw integer. GetValuePower and
 * GetValuePowerDouble divide by NUM_LIST at the asset's magnification, the first truncating and
 * the second keeping the fraction. Every getter reloads the asset when the field is null.
 * GetOrbMaxLevel returns a fixed cap for each orb type.
 */
using System.Collections.Generic;
using UnityEngine;

//定数系データリスト
public class ConstGameData : SingletonMonoBehaviour<ConstGameData>
{
    public ConstGameDataObject constdata = Resources.Load("Data/ConstGameData") as ConstGameDataObject;

    void Awake()
    {
        constdata = Resources.Load("Data/ConstGameData") as ConstGameDataObject;
    }

    /// <summary>
    /// The lookup key is data.ToString(), so a member renamed in the enum or in the asset no longer
    /// matches.
    /// </summary>
    public long GetValue(CONSTDATA data)
    {
        if (constdata == null)
        {
            constdata = Resources.Load("Data/ConstGameData") as ConstGameDataObject;
        }
        return constdata.getData(data.ToString());
    }

    /// <summary>
    /// The integer division truncates: with a factor of 1000, a stored 2500 returns 2 here and 2.5
    /// from GetValuePowerDouble.
    /// </summary>
    public long GetValuePower(CONSTDATA data)
    {
        if (constdata == null)
        {
            constdata = Resources.Load("Data/ConstGameData") as ConstGameDataObject;
        }
        return constdata.getData(data.ToString()) / (long)NumberValue.NUM_LIST[SingletonMonoBehaviour<ConstGameData>.getInstance().constdata.magnification];
    }

    public double GetValuePowerDouble(CONSTDATA data)
    {
        if (constdata == null)
        {
            constdata = Resources.Load("Data/ConstGameData") as ConstGameDataObject;
        }
        return (double)constdata.getData(data.ToString()) / NumberValue.NUM_LIST[SingletonMonoBehaviour<ConstGameData>.getInstance().constdata.magnification];
    }

    //オーブ最大レベル
    public int GetOrbMaxLevel(OrbDataMaster.ORBTYPE type)
    {
        // The table is rebuilt on every call, and an orb type missing from it throws
        // KeyNotFoundException.
        Dictionary<OrbDataMaster.ORBTYPE, int> orbMaxLevel = new Dictionary<OrbDataMaster.ORBTYPE, int>()
        {
            { OrbDataMaster.ORBTYPE.A , 150 },
            { OrbDataMaster.ORBTYPE.B , 150 },
            { OrbDataMaster.ORBTYPE.C , 150 },
            { OrbDataMaster.ORBTYPE.D , 75 },
            { OrbDataMaster.ORBTYPE.NOA , 30 },
            { OrbDataMaster.ORBTYPE.NOB , 30 },
            { OrbDataMaster.ORBTYPE.NOC , 10 }
        };
        return orbMaxLevel[type];
    }

    /// <summary>
    /// Member order matters as well as names. AS1 to AS20 and AKL1 to AKL7 are read by adding an
    /// offset to the first member of each run, so no member may be inserted inside those runs.
    /// </summary>
    public enum CONSTDATA
    {
        PC1,
        PC2,
        PC3,
        PK,
        ZD1,
        ZD2,
        ZHP,
        ZH1,
        ZH2,
        ZH3,
        ZH4,
        BT,
        BK1,
        BK2,
        BK3,
        BM,
        AT,
        AK1,
        AK2,
        AK3,
        AK4,
        AC,
        KC,
        OA1,
        OA2,
        OA3,
        OA4,
        OB1,
        OB2,
        OB3,
        OB4,
        OC1,
        OC2,
        OC3,
        OC4,
        OD1,
        OD2,
        OD3,
        OD4,
        NOA1,
        NOA2,
        NOA3,
        NOA4,
        NOB1,
        NOB2,
        NOB3,
        NOB4,
        NOC1,
        NOC2,
        NOC3,
        NOC4,
        KOA1,
        KOB1,
        KOB2,
        KOB3,
        KOC1,
        KOC2,
        KOD1,
        KOD2,
        KOD3,
        KOE1,
        SK,
        SL,
        KLA,
        KLB,
        KLC,
        KLD,
        KLE,
        CTA,
        CTB,
        CTC,
        CTD,
        CTE,
        SA1,
        SB1,
        SB2,
        SC1,
        SC2,
        SD1,
        SD2,
        SE1,
        MA1,
        MB1,
        MC1,
        MD1,
        CD,
        /// <summary>
        /// S1 to S10 are boss multipliers picked by stage modulo 10 in EnemyCharacterData, with S10
        /// used for stages ending in 0.
        /// </summary>
        S1,
        S2,
        S3,
        S4,
        S5,
        S6,
        S7,
        S8,
        S9,
        S10,
        BS1,
        BS2,
        BS3,
        BS4,
        BS5,
        BS6,
        BS7,
        BS8,
        BS9,
        BS10,
        BS11,
        BS12,
        BS13,
        BS14,
        BS15,
        BS16,
        BS17,
        BS18,
        BS19,
        BS20,
        BS21,
        BS22,
        BS23,
        BS24,
        BS25,
        BS26,
        BS27,
        BS28,
        BS29,
        BS30,
        /// <summary>
        /// AS1 to AS20 give, as scaled integers, the unlock stages for allies 1 to 20 in AllyData.
        /// </summary>
        AS1,
        AS2,
        AS3,
        AS4,
        AS5,
        AS6,
        AS7,
        AS8,
        AS9,
        AS10,
        AS11,
        AS12,
        AS13,
        AS14,
        AS15,
        AS16,
        AS17,
        AS18,
        AS19,
        AS20,
        /// <summary>
        /// AKL1 to AKL7 give the unlock levels of an ally's seven skills and are read by both
        /// AllySkillData and AllyData.
        /// </summary>
        AKL1,
        AKL2,
        AKL3,
        AKL4,
        AKL5,
        AKL6,
        AKL7,
        TM1,
        TM2,
        TM3,
        TM4,
        TB1,
        TB2,
        TB3,
        TB4,
        TB5,
        TB6,
        TN11,
        TN12,
        TN13,
        TN14,
        TN15,
        TN21,
        TN22,
        TN23,
        TN24,
        TN25,
        TN31,
        TN32,
        TN33,
        TN34,
        TN35,
        TN41,
        TN42,
        TN43,
        TN44,
        TN45,
        TN51,
        TN52,
        TN53,
        TN54,
        TN55,
        TN61,
        TN62,
        TN63,
        TN64,
        TN65,
        FTCO1,
        FTCO2,
        FTCO3,
        FTCT1,
        FTCT2,
        FTCT3,
        FTCT4,
        FTCT5,
        FTCT6,
        FTCT7,
        FTG,
        FTS1,
        FTS2,
        FTS3,
        FTS4,
        FTRU0,
        FTRU1,
        FTRU2,
        RTB1,
        RTB2,
        RTB3,
        RTB4,
        RTB5,
        RTB6,
        GS,
    }

}
