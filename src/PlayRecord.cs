/*
 * Keeps best values and running totals for the play record, and lets callers address each one by
 * RECORD_TYPE. The indexer is the single mapping between enum and field: count-like records live
 * in int fields and are wrapped in, or read out of, a NumberValue, while large amounts live in
 * NumberValue fields. UpdateValue and AddValue both read through the indexer, compare or change
 * the value, and write back through it. ToString picks a format from the same type groups.
 * StartTime and SaveTime are outside the enum and are set directly.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class PlayRecord
{
    /// <summary>
    /// Numbering starts at 1, so MAX_ALLY_NUM, the last member, is 13. ImageManager uses that value
    /// as the upper bound for record icon ids.
    /// </summary>
    public enum RECORD_TYPE
    {
        MAX_STAGE = 1,
        MAX_DAMAGE,
        MAX_DPS,
        MAX_GP,
        TOTAL_GP,
        MAX_MATERIAL,
        TOTAL_MATERIAL,
        MAX_MEDAL,
        TOTAL_MEDAL,
        CONT_PLAY_DAY,
        MAX_LEVEL,
        MAX_WEAPON_NUM,
        MAX_ALLY_NUM
    }

    public int MaxStage;                // 最大ステージ
    public NumberValue MaxDamage;       // 最大ダメージ
    public NumberValue MaxDPS;          // 最大DPS
    public NumberValue MaxGP;           // 最大GP
    public NumberValue TotalGP;         // 通常_Gold総量
    public NumberValue MaxMaterial;     // 最大_material
    public NumberValue TotalMaterial;   // 通常_material総量
    public NumberValue MaxMedal;        // 最大_medal
    public NumberValue TotalMedal;      // _medal総量
    public int ContPlayDay;             // 初めて起動してからの日数
    public int MaxLevel;                // 最大レベル
    public int MaxWeaponNum;            // 最大武器所有数
    public int MaxAllyNum;              // 最大アライ所有数
    public DateTime StartTime;          // 開始時間
    public DateTime SaveTime;           // 最終保存時間

    public NumberValue this[RECORD_TYPE type]
    {
        get
        {
            // Int-backed records are returned as a NumberValue built with SetNumberValue(field,
            // 0), so callers get the same type for every record.
            NumberValue resultValue = new NumberValue();

            switch(type)
            {
                case RECORD_TYPE.MAX_STAGE:
                    resultValue.SetNumberValue(MaxStage, 0); 
                    break;
                case RECORD_TYPE.MAX_DAMAGE:
                    resultValue = MaxDamage;
                    break;
                case RECORD_TYPE.MAX_DPS:
                    resultValue = MaxDPS;
                    break;
                case RECORD_TYPE.MAX_GP:
                    resultValue = MaxGP;
                    break;
                case RECORD_TYPE.TOTAL_GP:
                    resultValue = TotalGP;
                    break;
                case RECORD_TYPE.MAX_MATERIAL:
                    resultValue = MaxMaterial;
                    break;
                case RECORD_TYPE.TOTAL_MATERIAL:
                    resultValue = TotalMaterial;
                    break;
                case RECORD_TYPE.MAX_MEDAL:
                    resultValue = MaxMedal;
                    break;
                case RECORD_TYPE.TOTAL_MEDAL:
                    resultValue =  TotalMedal;
                    break;
                case RECORD_TYPE.CONT_PLAY_DAY:
                    resultValue.SetNumberValue(ContPlayDay, 0);
                    break;
                case RECORD_TYPE.MAX_LEVEL:
                    resultValue.SetNumberValue(MaxLevel, 0);
                    break;
                case RECORD_TYPE.MAX_WEAPON_NUM:
                    resultValue.SetNumberValue(MaxWeaponNum, 0);
                    break;
                case RECORD_TYPE.MAX_ALLY_NUM:
                    resultValue.SetNumberValue(MaxAllyNum, 0);
                    break;
                // Reached only for an int cast outside the enum. Here the getter yields 0, and the
                // setter ignores the value.
                default:
                    resultValue.SetNumberValue(0, 0);
                    break;
            }
                
            return resultValue;
        }

        set
        {
            switch(type)
            {
                case RECORD_TYPE.MAX_STAGE:
                    // Int-backed records keep only GetInt() of the given value, while NumberValue
                    // records store value.Clone() instead of the caller's object.
                    MaxStage = value.GetInt();
                    break;
                case RECORD_TYPE.MAX_DAMAGE:
                    MaxDamage = value.Clone();
                    break;
                case RECORD_TYPE.MAX_DPS:
                    MaxDPS = value.Clone();
                    break;
                case RECORD_TYPE.MAX_GP:
                    MaxGP = value.Clone();
                    break;
                case RECORD_TYPE.TOTAL_GP:
                    TotalGP = value.Clone();
                    break;
                case RECORD_TYPE.MAX_MATERIAL:
                    MaxMaterial = value.Clone();
                    break;
                case RECORD_TYPE.TOTAL_MATERIAL:
                    TotalMaterial = value.Clone();
                    break;
                case RECORD_TYPE.MAX_MEDAL:
                    MaxMedal = value.Clone();
                    break;
                case RECORD_TYPE.TOTAL_MEDAL:
                    TotalMedal = value.Clone();
                    break;
                case RECORD_TYPE.CONT_PLAY_DAY:
                    ContPlayDay = value.GetInt();
                    break;
                case RECORD_TYPE.MAX_LEVEL:
                    MaxLevel = value.GetInt();
                    break;
                case RECORD_TYPE.MAX_WEAPON_NUM:
                    MaxWeaponNum = value.GetInt();
                    break;
                case RECORD_TYPE.MAX_ALLY_NUM:
                    MaxAllyNum = value.GetInt();
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary> 値が現在の値より大きかった場合のみ更新する </summary>
    /// <returns> 更新処理がおこなわれたらtrue </returns>
    public bool UpdateValue(RECORD_TYPE type, int value)
    {
        bool execute = false;

        // Only a strictly greater value wins. With MaxLevel 12, a value of 15 stores 15 and
        // returns true, while 12 returns false and leaves the record unchanged. For
        // NumberValue-backed types, the current value is compared through GetInt().
        if (this[type].GetInt() < value)
        {
            this[type] = new NumberValue(value, 0);
            execute = true;
        }



        return execute;
    }

    /// <summary> 値が現在の値より大きかった場合のみ更新する </summary>
    /// <returns> 更新処理がおこなわれたらtrue </returns>
    public bool UpdateValue(RECORD_TYPE type, NumberValue value)
    {
        bool execute = false;

        // The write happens only when CompareIsLess on the current value returns true for value.
        // The setter then stores a Clone for NumberValue-backed types.
        if (this[type].CompareIsLess(value))
        {
            this[type] = value;
            execute = true;
        }

        return execute;
    }

    /// <summary> 値を加算する </summary>
    public void AddValue(RECORD_TYPE type, int value)
    {
        // The getter gives a temporary copy for int records, so the sum is stored back.
        NumberValue sum = this[type];
        // With ContPlayDay 4, AddValue(CONT_PLAY_DAY, 1) builds 4 from the field, adds 1, and the
        // setter stores GetInt() = 5.
        sum.Plus(new NumberValue(value, 0));
        this[type] = sum;
    }

    /// <summary> 値を加算する </summary>
    public void AddValue(RECORD_TYPE type, NumberValue value)
    {
        // Same rule as the int overload: the sum is stored back.
        NumberValue sum = this[type];
        // For int-backed records, the setter reduces the sum to its GetInt() value.
        sum.Plus(value);
        this[type] = sum;
    }

    /// <summary>
    /// This overload takes a type; it is not an override of object.ToString. Count records print as
    /// plain integers (MaxStage 27 gives "27"), amount records use NumberValue.GetValue(), and an
    /// unknown type gives "0".
    /// </summary>
    public string ToString(RECORD_TYPE type)
    {
        string str = "";

        switch (type)
        {
            case RECORD_TYPE.MAX_STAGE:
            case RECORD_TYPE.CONT_PLAY_DAY:
            case RECORD_TYPE.MAX_LEVEL:
            case RECORD_TYPE.MAX_WEAPON_NUM:
            case RECORD_TYPE.MAX_ALLY_NUM:
                {
                    str = this[type].GetInt().ToString();
                }
                break;

            case RECORD_TYPE.MAX_DAMAGE:
            case RECORD_TYPE.MAX_DPS:
            case RECORD_TYPE.MAX_GP:
            case RECORD_TYPE.TOTAL_GP:
            case RECORD_TYPE.MAX_MATERIAL:
            case RECORD_TYPE.TOTAL_MATERIAL:
            case RECORD_TYPE.MAX_MEDAL:
            case RECORD_TYPE.TOTAL_MEDAL:
                {
                    str = this[type].GetValue();
                }
                break;

            default:
                {
                    str = "0";
                }
                break;
        }
            
        return str;
    }
}
