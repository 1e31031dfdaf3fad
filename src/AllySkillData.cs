/*
 * Turns twenty built-in CSV rows into one skill entry per ally. The first field of a row is the
 * ally id, and the next fourteen are seven pairs of skill type name and parameter. Each skill's
 * unlock level comes from AKL1 to AKL7, the same constants AllyData uses for ability-unlock costs,
 * so _skillList[k] lines up with _unlockAbilityCost[k]. DebugInitAllySkillData parses the same
 * layout from a newline-separated string.
 */
using System.Collections.Generic;
using UnityEngine;

public class AllySkillData : SingletonMonoBehaviour<AllySkillData>, IData<AllySkillMaster>
{
    public List<AllySkillMaster> InitTableDataList()
    {
        int index = 1;
        var masterList = new List<AllySkillMaster>();
        var _csvData = ImportData();
        foreach(var line in _csvData)
        {
            AllySkillMaster master = new AllySkillMaster();
            string[] values = line.Split(',');
            // _index follows row order starting at 1; it is not taken from the ally id column.
            master._index = index++;

            int column = 0;
            master._allyId = int.Parse(values[column++]);
            master._skillList = new List<AllySkill>();
            // Each row needs at least 15 fields. Fewer makes the array index throw, and extra
            // fields are ignored.
            for(int j = 0; j < 7; j++)
            {
                AllySkill allySkill = new AllySkill();
                // AKL1 to AKL7 are read by offset, so those members must stay consecutive in
                // CONSTDATA.
                ConstGameData.CONSTDATA cons = ConstGameData.CONSTDATA.AKL1 + j;
                allySkill._unlockLevel = (int)SingletonMonoBehaviour<ConstGameData>.getInstance().GetValuePower(cons);
                // Enum.Parse is case-sensitive here and throws on any name that is not a SkillType
                // member, so CSV names must match the enum exactly.
                allySkill._skillType = (AllySkill.SkillType)System.Enum.Parse (typeof(AllySkill.SkillType), values[column++]);
                allySkill._skillPar = double.Parse(values[column++]);
                master._skillList.Add(allySkill);
            }
            masterList.Add(master);
        }
        return masterList;
    }

    /// <summary>
    /// Each row lists one ally's seven skills in unlock order. The ally id is read from the leading
    /// field, not from the row's position.
    /// </summary>
    List<string> ImportData()
    {
        var tmpList = new List<string>();
        tmpList.Add("1,TapDamage,5,TapDamage,10,TapDamage,20,AllDamage,10,BossDamage,5,TapDamage,50,TapDamage,1000");
        tmpList.Add("2,DPS,200,TapDamage,10,DropGold,10,TapDamage,30,AllDamage,10,BossDamage,5,TapDamage,1000");
        tmpList.Add("3,DPS,200,DropGold,30,AllDamage,5,TapDamage,30,CriticalDamage,10,CriticalChance,1,AllDamage,25");
        tmpList.Add("4,DPS,200,TapDamage,10,DropGold,10,CriticalDamage,10,AllDamage,10,DropGold,20,TapDamage,1000");
        tmpList.Add("5,TapDamage,5,TapDamage,10,CriticalDamage,15,DropGold,10,AllDamage,10,TapDamage,100,TapDamage,1000");
        tmpList.Add("6,DPS,200,TapDamage,50,BossDamage,5,TapDamage,100,CriticalChance,2,AllDamage,15,TapDamage,1000");
        tmpList.Add("7,DPS,200,BossDamage,5,TapDamage,100,BossDamage,5,TapDamage,500,AllDamage,20,AllDamage,20");
        tmpList.Add("8,DPS,200,DropGold,10,TapDamage,100,CriticalDamage,20,AllDamage,10,DropGold,10,AllDamage,30");
        tmpList.Add("9,DPS,200,TapDamage,50,BossDamage,5,TapDamage,300,CriticalChance,1,CriticalDamage,20,TapDamage,1000");
        tmpList.Add("10,DPS,200,TapDamage,50,AllDamage,5,DropGold,15,AllDamage,10,DropGold,20,TapDamage,1000");
        tmpList.Add("11,TapDamage,50,BossDamage,5,TapDamage,100,BossDamage,5,CriticalChance,1,TapDamage,1000,TapDamage,5000");
        tmpList.Add("12,TapDamage,50,TapDamage,80,CriticalDamage,20,AllDamage,5,TapDamage,500,DropGold,10,DropGold,20");
        tmpList.Add("13,TapDamage,50,TapDamage,80,TapDamage,100,AllDamage,5,AllDamage,10,CriticalDamage,10,TapDamage,5000");
        tmpList.Add("14,TapDamage,50,TapDamage,80,DropGold,10,CriticalChance,2,DropGold,10,CriticalDamage,15,AllDamage,20");
        tmpList.Add("15,TapDamage,50,TapDamage,80,AllDamage,5,TapDamage,500,CriticalChance,2,DropGold,10,TapDamage,5000");
        tmpList.Add("16,TapDamage,100,BossDamage,5,TapDamage,500,BossDamage,5,CriticalDamage,10,AllDamage,10,AllDamage,20");
        tmpList.Add("17,TapDamage,100,TapDamage,250,DropGold,10,TapDamage,800,AllDamage,10,TapDamage,5000,TapDamage,10000");
        tmpList.Add("18,TapDamage,100,TapDamage,250,TapDamage,500,CriticalDamage,10,BossDamage,5,AllDamage,15,AllDamage,15");
        tmpList.Add("19,TapDamage,100,TapDamage,250,CriticalDamage,10,AllDamage,5,BossDamage,5,TapDamage,5000,TapDamage,10000");
        tmpList.Add("20,TapDamage,100,TapDamage,250,DropGold,10,TapDamage,1000,AllDamage,10,BossDamage,5,TapDamage,10000");
        return tmpList;
    }
    public List<AllySkillMaster> DebugInitAllySkillData(string csv)
    {
        int index = 1;
        var masterList = new List<AllySkillMaster>();
        // Every piece between newlines is parsed as a row. An empty line, such as the one after a
        // trailing newline, makes int.Parse throw.
        var _csvData = csv.Split('\n');
        foreach (var line in _csvData)
        {
            AllySkillMaster master = new AllySkillMaster();
            string[] values = line.Split(',');
            master._index = index++;

            int column = 0;
            master._allyId = int.Parse(values[column++]);
            master._skillList = new List<AllySkill>();
            for (int j = 0; j < 7; j++)
            {
                AllySkill allySkill = new AllySkill();
                ConstGameData.CONSTDATA cons = ConstGameData.CONSTDATA.AKL1 + j;
                allySkill._unlockLevel = (int)SingletonMonoBehaviour<ConstGameData>.getInstance().GetValuePower(cons);
                allySkill._skillType = (AllySkill.SkillType)System.Enum.Parse(typeof(AllySkill.SkillType), values[column++]);
                allySkill._skillPar = double.Parse(values[column++]);
                master._skillList.Add(allySkill);

                // This runs once per parsed skill, so it sends seven messages for each row.
                DebugReadFile._instance.DebugMessage("OK Import");
            }
            masterList.Add(master);
        }
        return masterList;
    }
}

[System.Serializable]
public class AllySkillMaster : BaseData
{
    public int _allyId;

    public List<AllySkill> _skillList = new List<AllySkill>();
}

[System.Serializable]
public class AllySkill
{
    public int _unlockLevel;
    public SkillType _skillType;
    public double _skillPar;

    /// <summary>
    /// CSV rows name these members as text, while Unity serializes enum fields as their integer
    /// values. Reordering the members therefore changes what already saved values mean.
    /// </summary>
    public enum SkillType
    {
        DPS,            //攻撃力DPS
        TapDamage,      //タップダメージ
        BossDamage,     //ボスに与えるダメージ
        DropGold,       //ドロップ倍率
        CriticalDamage, //クリティカル時のダメージ倍率
        CriticalChance, //クリティカル確率
        AllDamage,      //味方総攻撃力
    }
}
