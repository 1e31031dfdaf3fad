/*
 * Builds the encounter table from 300 comma-separated rows held in code. InitTableDataList calls
 * ImportData for the raw strings, then turns each row into an EncountMaster: the first field
 * becomes _stage and the rest become _monsterIdList in the same order. _index is numbered from 1
 * in row order, and since the rows carry stages 1 to 300 in that order, _index and _stage match on
 * every entry. Each call builds new lists and new objects, so two calls never share entries.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;

public class MonsterEncountData :  SingletonMonoBehaviour<MonsterEncountData>, IData<EncountMaster>
{
    /// <summary>
    /// Returns one entry per row, in row order. A bad stage field stops the whole build with an
    /// exception, while a bad id field only turns into 0 and the build goes on.
    /// </summary>
    public  List<EncountMaster> InitTableDataList()
	{
        // Local counter, so every call restarts numbering at 1 and the result does not depend on
        // earlier calls.
        int index = 1;

         List<EncountMaster> _monsterEncountDataList = new List<EncountMaster>();
        foreach (string data in ImportData())
        {

            EncountMaster _monsterEncountData = new EncountMaster();
            // No trimming is done here; int.TryParse with its default style accepts surrounding
            // spaces. An empty field, as in "1,,2", becomes an id of 0, and a trailing comma adds
            // one more 0 at the end.
            string[] elems = data.Split(',');
            _monsterEncountData._index = index++;
            int elemIndex = 0;
            // int.Parse throws FormatException for an empty or non-numeric stage and
            // OverflowException for one outside the int range; nothing here catches either.
            _monsterEncountData._stage=int.Parse(elems[elemIndex++]);
            // Replaces the list the constructor made, so the list holds only this row's ids.
            _monsterEncountData._monsterIdList = new List<int>();
            // Starts at 1 to skip the stage field read above. Row "3,1,2,3,4,5,3" gives _stage 3
            // and ids [1, 2, 3, 4, 5, 3], keeping the repeated 3.
            for (int i = 1; i < elems.Length; i++)
            {
                int outData = 0;
                // The TryParse result is not checked. On failure outData is 0, and that 0 is still
                // added, so the list length always equals the field count minus one and ids keep
                // their positions.
                int.TryParse(elems[i], out outData);
                _monsterEncountData._monsterIdList.Add(outData);
            }
            _monsterEncountDataList.Add(_monsterEncountData);
        }

        return _monsterEncountDataList;
    }

    /// <summary>
    /// Returns a new list on each call. Every row has seven fields, so every parsed entry gets
    /// exactly six ids.
    /// </summary>
    List<string> ImportData()
    {
        List<string> _importData=new List<string>();
 		 // Rows come in blocks of five. Within each block the first five ids are the same run of
 		 // consecutive numbers, and the sixth id steps through that run, so every list holds one
 		 // id twice: 1 on row 1, 2 on row 2, up to 5 on row 5.
 		 _importData.Add("1,1,2,3,4,5,1");
		 _importData.Add("2,1,2,3,4,5,2");
		 _importData.Add("3,1,2,3,4,5,3");
		 _importData.Add("4,1,2,3,4,5,4");
		 _importData.Add("5,1,2,3,4,5,5");
		 // Rows 1 to 20 use runs starting at 1, 6, 11 and 16, so together they cover ids 1 to 20
		 // once each.
		 _importData.Add("6,6,7,8,9,10,6");
		 _importData.Add("7,6,7,8,9,10,7");
		 _importData.Add("8,6,7,8,9,10,8");
		 _importData.Add("9,6,7,8,9,10,9");
		 _importData.Add("10,6,7,8,9,10,10");
		 _importData.Add("11,11,12,13,14,15,11");
		 _importData.Add("12,11,12,13,14,15,12");
		 _importData.Add("13,11,12,13,14,15,13");
		 _importData.Add("14,11,12,13,14,15,14");
		 _importData.Add("15,11,12,13,14,15,15");
		 _importData.Add("16,16,17,18,19,20,16");
		 _importData.Add("17,16,17,18,19,20,17");
		 _importData.Add("18,16,17,18,19,20,18");
		 _importData.Add("19,16,17,18,19,20,19");
		 _importData.Add("20,16,17,18,19,20,20");
		 // From row 21 on, each group of 20 rows uses four runs starting at s, s + 1, s + 6 and s
		 // + 7. Here s is 3, giving runs from 3, 4, 9 and 10.
		 _importData.Add("21,3,4,5,6,7,3");
		 _importData.Add("22,3,4,5,6,7,4");
		 _importData.Add("23,3,4,5,6,7,5");
		 _importData.Add("24,3,4,5,6,7,6");
		 _importData.Add("25,3,4,5,6,7,7");
		 _importData.Add("26,4,5,6,7,8,4");
		 _importData.Add("27,4,5,6,7,8,5");
		 _importData.Add("28,4,5,6,7,8,6");
		 _importData.Add("29,4,5,6,7,8,7");
		 _importData.Add("30,4,5,6,7,8,8");
		 _importData.Add("31,9,10,11,12,13,9");
		 _importData.Add("32,9,10,11,12,13,10");
		 _importData.Add("33,9,10,11,12,13,11");
		 _importData.Add("34,9,10,11,12,13,12");
		 _importData.Add("35,9,10,11,12,13,13");
		 _importData.Add("36,10,11,12,13,14,10");
		 _importData.Add("37,10,11,12,13,14,11");
		 _importData.Add("38,10,11,12,13,14,12");
		 _importData.Add("39,10,11,12,13,14,13");
		 _importData.Add("40,10,11,12,13,14,14");
		 _importData.Add("41,5,6,7,8,9,5");
		 _importData.Add("42,5,6,7,8,9,6");
		 _importData.Add("43,5,6,7,8,9,7");
		 _importData.Add("44,5,6,7,8,9,8");
		 _importData.Add("45,5,6,7,8,9,9");
		 // The same id list can recur under another stage: row 46 gives 6, 7, 8, 9, 10, 6, exactly
		 // as row 6 does.
		 _importData.Add("46,6,7,8,9,10,6");
		 _importData.Add("47,6,7,8,9,10,7");
		 _importData.Add("48,6,7,8,9,10,8");
		 _importData.Add("49,6,7,8,9,10,9");
		 _importData.Add("50,6,7,8,9,10,10");
		 _importData.Add("51,11,12,13,14,15,11");
		 _importData.Add("52,11,12,13,14,15,12");
		 _importData.Add("53,11,12,13,14,15,13");
		 _importData.Add("54,11,12,13,14,15,14");
		 _importData.Add("55,11,12,13,14,15,15");
		 _importData.Add("56,12,13,14,15,16,12");
		 _importData.Add("57,12,13,14,15,16,13");
		 _importData.Add("58,12,13,14,15,16,14");
		 _importData.Add("59,12,13,14,15,16,15");
		 _importData.Add("60,12,13,14,15,16,16");
		 _importData.Add("61,7,8,9,10,11,7");
		 _importData.Add("62,7,8,9,10,11,8");
		 _importData.Add("63,7,8,9,10,11,9");
		 _importData.Add("64,7,8,9,10,11,10");
		 _importData.Add("65,7,8,9,10,11,11");
		 _importData.Add("66,8,9,10,11,12,8");
		 _importData.Add("67,8,9,10,11,12,9");
		 _importData.Add("68,8,9,10,11,12,10");
		 _importData.Add("69,8,9,10,11,12,11");
		 _importData.Add("70,8,9,10,11,12,12");
		 _importData.Add("71,13,14,15,16,17,13");
		 _importData.Add("72,13,14,15,16,17,14");
		 _importData.Add("73,13,14,15,16,17,15");
		 _importData.Add("74,13,14,15,16,17,16");
		 _importData.Add("75,13,14,15,16,17,17");
		 _importData.Add("76,14,15,16,17,18,14");
		 _importData.Add("77,14,15,16,17,18,15");
		 _importData.Add("78,14,15,16,17,18,16");
		 _importData.Add("79,14,15,16,17,18,17");
		 _importData.Add("80,14,15,16,17,18,18");
		 _importData.Add("81,9,10,11,12,13,9");
		 _importData.Add("82,9,10,11,12,13,10");
		 _importData.Add("83,9,10,11,12,13,11");
		 _importData.Add("84,9,10,11,12,13,12");
		 _importData.Add("85,9,10,11,12,13,13");
		 _importData.Add("86,10,11,12,13,14,10");
		 _importData.Add("87,10,11,12,13,14,11");
		 _importData.Add("88,10,11,12,13,14,12");
		 _importData.Add("89,10,11,12,13,14,13");
		 _importData.Add("90,10,11,12,13,14,14");
		 _importData.Add("91,15,16,17,18,19,15");
		 _importData.Add("92,15,16,17,18,19,16");
		 _importData.Add("93,15,16,17,18,19,17");
		 _importData.Add("94,15,16,17,18,19,18");
		 _importData.Add("95,15,16,17,18,19,19");
		 _importData.Add("96,16,17,18,19,20,16");
		 _importData.Add("97,16,17,18,19,20,17");
		 _importData.Add("98,16,17,18,19,20,18");
		 _importData.Add("99,16,17,18,19,20,19");
		 _importData.Add("100,16,17,18,19,20,20");
		 // s moves up by 2 from one 20-row group to the next, except here and at row 201, where it
		 // moves up by 4: rows 81 to 100 use s = 9, and this group uses s = 13.
		 _importData.Add("101,13,14,15,16,17,13");
		 _importData.Add("102,13,14,15,16,17,14");
		 _importData.Add("103,13,14,15,16,17,15");
		 _importData.Add("104,13,14,15,16,17,16");
		 _importData.Add("105,13,14,15,16,17,17");
		 _importData.Add("106,14,15,16,17,18,14");
		 _importData.Add("107,14,15,16,17,18,15");
		 _importData.Add("108,14,15,16,17,18,16");
		 _importData.Add("109,14,15,16,17,18,17");
		 _importData.Add("110,14,15,16,17,18,18");
		 _importData.Add("111,19,20,21,22,23,19");
		 _importData.Add("112,19,20,21,22,23,20");
		 _importData.Add("113,19,20,21,22,23,21");
		 _importData.Add("114,19,20,21,22,23,22");
		 _importData.Add("115,19,20,21,22,23,23");
		 _importData.Add("116,20,21,22,23,24,20");
		 _importData.Add("117,20,21,22,23,24,21");
		 _importData.Add("118,20,21,22,23,24,22");
		 _importData.Add("119,20,21,22,23,24,23");
		 _importData.Add("120,20,21,22,23,24,24");
		 _importData.Add("121,15,16,17,18,19,15");
		 _importData.Add("122,15,16,17,18,19,16");
		 _importData.Add("123,15,16,17,18,19,17");
		 _importData.Add("124,15,16,17,18,19,18");
		 _importData.Add("125,15,16,17,18,19,19");
		 _importData.Add("126,16,17,18,19,20,16");
		 _importData.Add("127,16,17,18,19,20,17");
		 _importData.Add("128,16,17,18,19,20,18");
		 _importData.Add("129,16,17,18,19,20,19");
		 _importData.Add("130,16,17,18,19,20,20");
		 _importData.Add("131,21,22,23,24,25,21");
		 _importData.Add("132,21,22,23,24,25,22");
		 _importData.Add("133,21,22,23,24,25,23");
		 _importData.Add("134,21,22,23,24,25,24");
		 _importData.Add("135,21,22,23,24,25,25");
		 _importData.Add("136,22,23,24,25,26,22");
		 _importData.Add("137,22,23,24,25,26,23");
		 _importData.Add("138,22,23,24,25,26,24");
		 _importData.Add("139,22,23,24,25,26,25");
		 _importData.Add("140,22,23,24,25,26,26");
		 _importData.Add("141,17,18,19,20,21,17");
		 _importData.Add("142,17,18,19,20,21,18");
		 _importData.Add("143,17,18,19,20,21,19");
		 _importData.Add("144,17,18,19,20,21,20");
		 _importData.Add("145,17,18,19,20,21,21");
		 _importData.Add("146,18,19,20,21,22,18");
		 _importData.Add("147,18,19,20,21,22,19");
		 _importData.Add("148,18,19,20,21,22,20");
		 _importData.Add("149,18,19,20,21,22,21");
		 _importData.Add("150,18,19,20,21,22,22");
		 _importData.Add("151,23,24,25,26,27,23");
		 _importData.Add("152,23,24,25,26,27,24");
		 _importData.Add("153,23,24,25,26,27,25");
		 _importData.Add("154,23,24,25,26,27,26");
		 _importData.Add("155,23,24,25,26,27,27");
		 _importData.Add("156,24,25,26,27,28,24");
		 _importData.Add("157,24,25,26,27,28,25");
		 _importData.Add("158,24,25,26,27,28,26");
		 _importData.Add("159,24,25,26,27,28,27");
		 _importData.Add("160,24,25,26,27,28,28");
		 _importData.Add("161,19,20,21,22,23,19");
		 _importData.Add("162,19,20,21,22,23,20");
		 _importData.Add("163,19,20,21,22,23,21");
		 _importData.Add("164,19,20,21,22,23,22");
		 _importData.Add("165,19,20,21,22,23,23");
		 _importData.Add("166,20,21,22,23,24,20");
		 _importData.Add("167,20,21,22,23,24,21");
		 _importData.Add("168,20,21,22,23,24,22");
		 _importData.Add("169,20,21,22,23,24,23");
		 _importData.Add("170,20,21,22,23,24,24");
		 _importData.Add("171,25,26,27,28,29,25");
		 _importData.Add("172,25,26,27,28,29,26");
		 _importData.Add("173,25,26,27,28,29,27");
		 _importData.Add("174,25,26,27,28,29,28");
		 _importData.Add("175,25,26,27,28,29,29");
		 _importData.Add("176,26,27,28,29,30,26");
		 _importData.Add("177,26,27,28,29,30,27");
		 _importData.Add("178,26,27,28,29,30,28");
		 _importData.Add("179,26,27,28,29,30,29");
		 _importData.Add("180,26,27,28,29,30,30");
		 _importData.Add("181,21,22,23,24,25,21");
		 _importData.Add("182,21,22,23,24,25,22");
		 _importData.Add("183,21,22,23,24,25,23");
		 _importData.Add("184,21,22,23,24,25,24");
		 _importData.Add("185,21,22,23,24,25,25");
		 _importData.Add("186,22,23,24,25,26,22");
		 _importData.Add("187,22,23,24,25,26,23");
		 _importData.Add("188,22,23,24,25,26,24");
		 _importData.Add("189,22,23,24,25,26,25");
		 _importData.Add("190,22,23,24,25,26,26");
		 _importData.Add("191,27,28,29,30,31,27");
		 _importData.Add("192,27,28,29,30,31,28");
		 _importData.Add("193,27,28,29,30,31,29");
		 _importData.Add("194,27,28,29,30,31,30");
		 _importData.Add("195,27,28,29,30,31,31");
		 _importData.Add("196,28,29,30,31,32,28");
		 _importData.Add("197,28,29,30,31,32,29");
		 _importData.Add("198,28,29,30,31,32,30");
		 _importData.Add("199,28,29,30,31,32,31");
		 _importData.Add("200,28,29,30,31,32,32");
		 // The second jump of 4 in s: rows 181 to 200 use s = 21, and this group uses s = 25.
		 _importData.Add("201,25,26,27,28,29,25");
		 _importData.Add("202,25,26,27,28,29,26");
		 _importData.Add("203,25,26,27,28,29,27");
		 _importData.Add("204,25,26,27,28,29,28");
		 _importData.Add("205,25,26,27,28,29,29");
		 _importData.Add("206,26,27,28,29,30,26");
		 _importData.Add("207,26,27,28,29,30,27");
		 _importData.Add("208,26,27,28,29,30,28");
		 _importData.Add("209,26,27,28,29,30,29");
		 _importData.Add("210,26,27,28,29,30,30");
		 _importData.Add("211,31,32,33,34,35,31");
		 _importData.Add("212,31,32,33,34,35,32");
		 _importData.Add("213,31,32,33,34,35,33");
		 _importData.Add("214,31,32,33,34,35,34");
		 _importData.Add("215,31,32,33,34,35,35");
		 _importData.Add("216,32,33,34,35,36,32");
		 _importData.Add("217,32,33,34,35,36,33");
		 _importData.Add("218,32,33,34,35,36,34");
		 _importData.Add("219,32,33,34,35,36,35");
		 _importData.Add("220,32,33,34,35,36,36");
		 _importData.Add("221,27,28,29,30,31,27");
		 _importData.Add("222,27,28,29,30,31,28");
		 _importData.Add("223,27,28,29,30,31,29");
		 _importData.Add("224,27,28,29,30,31,30");
		 _importData.Add("225,27,28,29,30,31,31");
		 _importData.Add("226,28,29,30,31,32,28");
		 _importData.Add("227,28,29,30,31,32,29");
		 _importData.Add("228,28,29,30,31,32,30");
		 _importData.Add("229,28,29,30,31,32,31");
		 _importData.Add("230,28,29,30,31,32,32");
		 _importData.Add("231,33,34,35,36,37,33");
		 _importData.Add("232,33,34,35,36,37,34");
		 _importData.Add("233,33,34,35,36,37,35");
		 _importData.Add("234,33,34,35,36,37,36");
		 _importData.Add("235,33,34,35,36,37,37");
		 _importData.Add("236,34,35,36,37,38,34");
		 _importData.Add("237,34,35,36,37,38,35");
		 _importData.Add("238,34,35,36,37,38,36");
		 _importData.Add("239,34,35,36,37,38,37");
		 _importData.Add("240,34,35,36,37,38,38");
		 _importData.Add("241,29,30,31,32,33,29");
		 _importData.Add("242,29,30,31,32,33,30");
		 _importData.Add("243,29,30,31,32,33,31");
		 _importData.Add("244,29,30,31,32,33,32");
		 _importData.Add("245,29,30,31,32,33,33");
		 _importData.Add("246,30,31,32,33,34,30");
		 _importData.Add("247,30,31,32,33,34,31");
		 _importData.Add("248,30,31,32,33,34,32");
		 _importData.Add("249,30,31,32,33,34,33");
		 _importData.Add("250,30,31,32,33,34,34");
		 _importData.Add("251,35,36,37,38,39,35");
		 _importData.Add("252,35,36,37,38,39,36");
		 _importData.Add("253,35,36,37,38,39,37");
		 _importData.Add("254,35,36,37,38,39,38");
		 _importData.Add("255,35,36,37,38,39,39");
		 _importData.Add("256,36,37,38,39,40,36");
		 _importData.Add("257,36,37,38,39,40,37");
		 _importData.Add("258,36,37,38,39,40,38");
		 _importData.Add("259,36,37,38,39,40,39");
		 _importData.Add("260,36,37,38,39,40,40");
		 _importData.Add("261,31,32,33,34,35,31");
		 _importData.Add("262,31,32,33,34,35,32");
		 _importData.Add("263,31,32,33,34,35,33");
		 _importData.Add("264,31,32,33,34,35,34");
		 _importData.Add("265,31,32,33,34,35,35");
		 _importData.Add("266,32,33,34,35,36,32");
		 _importData.Add("267,32,33,34,35,36,33");
		 _importData.Add("268,32,33,34,35,36,34");
		 _importData.Add("269,32,33,34,35,36,35");
		 _importData.Add("270,32,33,34,35,36,36");
		 _importData.Add("271,37,38,39,40,41,37");
		 _importData.Add("272,37,38,39,40,41,38");
		 _importData.Add("273,37,38,39,40,41,39");
		 _importData.Add("274,37,38,39,40,41,40");
		 _importData.Add("275,37,38,39,40,41,41");
		 _importData.Add("276,38,39,40,41,42,38");
		 _importData.Add("277,38,39,40,41,42,39");
		 _importData.Add("278,38,39,40,41,42,40");
		 _importData.Add("279,38,39,40,41,42,41");
		 _importData.Add("280,38,39,40,41,42,42");
		 _importData.Add("281,33,34,35,36,37,33");
		 _importData.Add("282,33,34,35,36,37,34");
		 _importData.Add("283,33,34,35,36,37,35");
		 _importData.Add("284,33,34,35,36,37,36");
		 _importData.Add("285,33,34,35,36,37,37");
		 _importData.Add("286,34,35,36,37,38,34");
		 _importData.Add("287,34,35,36,37,38,35");
		 _importData.Add("288,34,35,36,37,38,36");
		 _importData.Add("289,34,35,36,37,38,37");
		 _importData.Add("290,34,35,36,37,38,38");
		 _importData.Add("291,39,40,41,42,43,39");
		 _importData.Add("292,39,40,41,42,43,40");
		 _importData.Add("293,39,40,41,42,43,41");
		 _importData.Add("294,39,40,41,42,43,42");
		 _importData.Add("295,39,40,41,42,43,43");
		 // The last block holds the table's highest id, 44. The lowest ids, 1 and 2, appear only
		 // in rows 1 to 5.
		 _importData.Add("296,40,41,42,43,44,40");
		 _importData.Add("297,40,41,42,43,44,41");
		 _importData.Add("298,40,41,42,43,44,42");
		 _importData.Add("299,40,41,42,43,44,43");
		 _importData.Add("300,40,41,42,43,44,44");
        // Three hundred rows, so InitTableDataList returns 300 entries indexed 1 to 300.
        return _importData;
    }

}
