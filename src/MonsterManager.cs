/*
 * Builds the monster master table from comma-separated rows held in code. ImportData returns the
 * rows, and InitTableDataList parses each one into a MonsterMaster, numbering them by position.
 * Each call produces a new list of new objects.
 */
using System;
using System.Collections.Generic;

public class MonsterManager : SingletonMonoBehaviour<MonsterManager>,IData<MonsterMaster>
{
    public List<MonsterMaster> InitTableDataList()
    {
        // Starts at 1 and rises by one per row, so _index is the row position, not the id column.
        // The two agree only while rows stay in id order.
        int listIndex = 1;

        List<MonsterMaster> dataList = new List<MonsterMaster>();

        foreach (var data in ImportData())
        {

            MonsterMaster monsterMasterData = new MonsterMaster();
            // Split on ',' alone, so no field may contain a comma. Spaces, as in "Hell Piper",
            // stay part of the name.
            string[] splitData = data.Split(',');
            //csv上で、連番であることを保証するため
            monsterMasterData._index = listIndex++;
            int csvIndex = 0;
            // Columns are read in a fixed order: id, ally id, model name, texture name, advent id.
            // For example, "4,3,004_Yo-yo,M_Yo-yo,1" gives id 4, ally id 3, model "004_Yo-yo",
            // texture "M_Yo-yo" and advent id 1. int.Parse throws FormatException on a non-number,
            // and a row with fewer than five fields throws IndexOutOfRangeException.
            monsterMasterData._id = int.Parse(splitData[csvIndex++]);
            monsterMasterData._allyId = int.Parse(splitData[csvIndex++]);
            monsterMasterData._modelName = splitData[csvIndex++];
            monsterMasterData._textureName = splitData[csvIndex++];
            monsterMasterData._adventId = int.Parse(splitData[csvIndex++]);

            dataList.Add(monsterMasterData);
        }
        return dataList;
    }




    private List<string> ImportData()
    {
        // Row order sets _index in InitTableDataList, so inserting or reordering rows renumbers
        // every later monster.
        List<string> data = new List<string>();

        data.Add("1,1,001_Skull,M_Skull,2");
        data.Add("2,2,002_shi,M_Shi,4");
        data.Add("3,0,003_DuoSkull,M_DuoSkull,2");
        data.Add("4,3,004_Yo-yo,M_Yo-yo,1");
        data.Add("5,4,005_Hell Piper,M_Hell Piper,2");
        data.Add("6,5,006_Helpupp,M_Helpupp,4");
        data.Add("7,6,007_Tipo,M_Tipo,2");
        data.Add("8,0,008_Dribib,M_Dribib,4");
        data.Add("9,0,009_TriSkull,M_TriSkull,2");
        data.Add("10,0,010_Tot,M_Tot,1");
        data.Add("11,0,011_Odd Bug,M_Odd Bug,4");
        data.Add("12,7,012_BulkHead,M_BulkHead,2");
        data.Add("13,0,013_BiDrill,M_BiDrill,4");
        data.Add("14,0,014_Shi-Shi,M_Shi-Shi,4");
        data.Add("15,8,015_Pumgus,M_Pumgus,1");
        data.Add("16,9,016_Popo,M_Popo,2");
        data.Add("17,0,017_Llirdib,M_Llirdib,4");
        data.Add("18,10,018_Banshee,M_Banshee,1");
        data.Add("19,0,019_QuoSkull,M_QuoSkull,2");
        data.Add("20,11,020_Magus,M_Magus,1");
        data.Add("21,12,021_GoatHorn,M_GoatHorn,4");
        data.Add("22,0,022_Peeper,M_Peeper,2");
        data.Add("23,13,023_ClearHead,M_ClearHead,2");
        data.Add("24,14,024_Nobody,M_Nobody,1");
        data.Add("25,15,025_Dragoon,M_dragoon,2");
        data.Add("26,0,026_Totem-Jack,M_Totem-Jack,1");
        data.Add("27,0,027_OxHorn,M_OxHorn,4");
        data.Add("28,16,028_Shi-Knight,M_Shi-Knight,1");
        data.Add("29,0,029_HariMushi,M_HariMushi,4");
        data.Add("30,0,030_News Head,M_News Head,1");
        data.Add("31,0,031_WarGear,M_WarGear,2");
        data.Add("32,17,032_Hoplites,M_Hoplites,2");
        data.Add("33,18,033_Pilica,M_Pilica,1");
        data.Add("34,0,034_Gunship,M_Gunship,4");
        data.Add("35,0,035_Head First,M_29_Head First,2");
        data.Add("36,0,036_DeerHorn,M_DeerHorn,4");
        data.Add("37,19,037_Soul Carrier,M_Soul Carrier,1");
        data.Add("38,0,038_WarMachiner,M_WarMachine,4");
        data.Add("39,20,039_Yaga,M_Yaga,1");
        data.Add("40,0,040_Taisho,M_Taisho,2");
        data.Add("41,0,041_Misfortune,M_Misfortune,1");
        data.Add("42,0,042_Sticksr,M_Sticks,4");
        data.Add("43,0,043_Kin-Kingr,M_Kin-King,1");
        data.Add("44,0,044_Que-Queenr,M_Que-Queen,1");

        return data;
    }
}
