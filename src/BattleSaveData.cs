/*
 * Groups the battle state into serializable containers, one per area: system resources and
 * settings, boss treasure, shop items, suspend timing, player, skills, enemy, weapons, allies and
 * orbs. The player, skill, weapon, ally and orb status types derive from StatusBase, which gives
 * each of them the same flags and button text. List holders keep those items in a List. The weapon
 * and ally holders are the only ones with logic: each has a lookup that searches its list by the
 * id in each item's master data. Fields are public, so a serializer can write and read them as
 * they stand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
///  Battle時に必要なゲームステータスをまとめたクラス
/// </summary>
/// <remarks>
///  セーブ用
/// </remarks>

// バトルマネージャー系
[Serializable]
public class BattleSystemStatus
{
    public NumberValue _gold;
    public NumberValue _material;
    public NumberValue _orb;
    public bool _isEnding;
    public bool _isBgmMute;
    public bool _isSeMute;
    public Localization.Langage langage;

}

[Serializable]
public class BossDropTreasure
{
    public int _boxType = -1;
    public int _reword = -1;
}


[Serializable]
public class BattleShopItemStatus
{
    public List<ShopItemStatus> statusList = new List<ShopItemStatus>();
}
[Serializable]
public class ShopItemStatus
{
    public int _itemId;
    public string _name;
    public string _info;
    public bool _isUnlock;
}

[Serializable]
public class SuspendStatus
{
    public bool _isSuspendGoldGet;
    public NumberValue _suspendGold;
    public DateTime _suspendPauseTime;
    public DateTime _suspendResumeTime;

    public NumberValue _zakoHp;
    public NumberValue _DPS;
    public NumberValue _dropGoldCount;
}

// プレイヤー系
[Serializable]
public class BattlePlayerStatus : StatusBase
{
    public NumberValue _allTapDamage = new NumberValue();       // ステータスに基づいて算出されるダメージ
    public NumberValue _playerDps = new NumberValue();
    public NumberValue _skillBonus = new NumberValue();
    public NumberValue _orbBonus = new NumberValue();
    public PlayerDataMaster _playerData = new PlayerDataMaster();
}

[Serializable]
public class BattlePlayerSkillStatus
{
    public List<SkillStatus> _playerSkillDataList = new List<SkillStatus>();        // 所有しているスキル状態をリストで管理
}

[Serializable]
public class SkillStatus : StatusBase
{
    public string _name = "[スキル名]";
    public string _info = "詳細";
    public string _nextAbilityName = "0";
    public float _currentCoolDownTime;       // UIでスキルの状態を表示させる際に宣言が必要
    public float _currentActiveTime;
    public PlayerSkillDataMaster _skillMasterData;
}

// エネミー系
[Serializable]
public class BattleEnemyStatus
{
    public int _stageCount;
    public int _zakoCount;

    public bool _isRetireBoss;

    public int _id;
    public EnemyStatus _status;
    public CharacterStageMaster _stageMaster;
}

// 武器系
[Serializable]
public class BattleWeaponStatus
{
    /// <summary>
    /// Starts at 1. GetWeaponStatus(_currentWeaponId) works only if _weaponList holds an entry
    /// whose master id matches.
    /// </summary>
    public int _currentWeaponId = 1;                                    // 現在の武器ID
    public List<WeaponStatus> _weaponList = new List<WeaponStatus>();

    public WeaponStatus GetWeaponStatus(int id)
    {
        // First throws InvalidOperationException when no weapon's _master._id equals id. The
        // lambda dereferences _master, so every entry it checks needs its master set. If ids are
        // duplicated, the earliest list entry wins.
        return _weaponList.First(c => c._master._id == id);
    }
}

[Serializable]
public class WeaponStatus : StatusBase
{
    public string _name = "[武器名]";
    public string _info;
    public WeaponDataMaster _master;
    public int _type;
}

// アライ系
[Serializable]
public class BattleAllyStatus
{
    public NumberValue _DPS = new NumberValue();     // アライ全体のDPS
    public List<AllyStatus> _allyList = new List<AllyStatus>();

    public AllyStatus GetAllyStatus(int id)
    {
        // Same lookup as GetWeaponStatus: First over _master._id, which throws
        // InvalidOperationException when no ally matches.
        return _allyList.First(c => c._master._id == id);
    }
}

[Serializable]
public class AllyStatus : StatusBase
{
    public string _name = "[アライ名]"; 
    public AllyDataMaster _master;                       // マスターデータ
    public bool _isAbilityUnlock;                               // アビリティ全解除フラグ
    public List<bool> _unlockAbilityList = new List<bool>();    // アビリティ解放フラグリスト
    public AllySkillMaster _skillMaster;
    public string _nextAbilityName = "[アビリティ名]";
}

// オーブ系
[Serializable]
public class BattleOrbStatus
{
    public List<OrbStatus> _orbList = new List<OrbStatus>();
}

[Serializable]
public class OrbStatus : StatusBase
{
    public string _name = "[オーブ名]";
    public string _info;
    public OrbDataMaster _master;

}

/// <summary>
/// Shared base for the player, skill, weapon, ally and orb status types, giving each the same four
/// flags and a button label that defaults to "text".
/// </summary>
[Serializable]
public class StatusBase
{

    public bool _isEvolution;
    public bool _isStrength;
    public bool _isActive;
    public bool _isUnlock;
    public string _buttonText = "text";
}

/// <summary>
/// Unlike the other types here it has no [Serializable] attribute. Its two HP values start as new
/// NumberValue instances.
/// </summary>
public class CharacterMaster
{
    public string _modelName;
    public NumberValue _currentHp = new NumberValue();
    public NumberValue _maxHp = new NumberValue();
}

[Serializable]
public class EnemyStatus
{
    public bool _isDead;
    public bool _isCritical;        // ヘッドショットフラグ

    public NumberValue _damage; // ヘッドショット考慮後のダメージ

    public NumberValue _currentHp;
    public NumberValue _maxHp;
    /// <summary>
    /// Stored next to _currentHp and _maxHp, but nothing here keeps the three in step. Code that
    /// writes the HP must update the percentage too.
    /// </summary>
    public float _hpPercentage;
}
