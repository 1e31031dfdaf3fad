/*
 * Builds one row for each stage from 1 to 999 holding enemy HP, normal drop, boss HP and boss
 * drop. HP grows by ZH1 per stage up to stage 100, then by ZH2, ZH3 and ZH4. Each band starts from
 * the HP at stage 100, 200 or 300, so the curve has no jump. SetEnyStatusInfo then adds drops and
 * applies a boss multiplier chosen by the stage's last digit.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyCharacterData : SingletonMonoBehaviour<EnemyCharacterData>, IData<CharacterStageMaster>
{
    public List<CharacterStageMaster> InitTableDataList()
    {
        List<CharacterStageMaster> list = new List<CharacterStageMaster>();

        ConstGameData.CONSTDATA COST = ConstGameData.CONSTDATA.ZHP;
        ConstGameData.CONSTDATA ZH1 = ConstGameData.CONSTDATA.ZH1;
        ConstGameData.CONSTDATA ZH2 = ConstGameData.CONSTDATA.ZH2;
        ConstGameData.CONSTDATA ZH3 = ConstGameData.CONSTDATA.ZH3;
        ConstGameData.CONSTDATA ZH4 = ConstGameData.CONSTDATA.ZH4;

        NumberValue commonCost = new NumberValue(COST);

        NumberValue hpRate1 = new NumberValue(ZH1);
        NumberValue hpRate2 = new NumberValue(ZH2);
        NumberValue hpRate3 = new NumberValue(ZH3);
        NumberValue hpRate4 = new NumberValue(ZH4);

        // hpStage100, hpStage200 and hpStage300 are the HP values at stages 100, 200 and 300,
        // which the following bands multiply. Stage 150, for example, gets ZH2^50 × hpStage100.
        NumberValue hpStage100 = hpRate1.Clone();
        hpStage100.Power(100);
        hpStage100.Multiplied(commonCost);
        NumberValue hpStage200 = hpRate2.Clone();
        hpStage200.Power(100);
        hpStage200.Multiplied(hpStage100);
        NumberValue hpStage300 = hpRate3.Clone();
        hpStage300.Power(100);
        hpStage300.Multiplied(hpStage200);

        for (int i = 1; i <= 999; i++)
        {
            CharacterStageMaster master = new CharacterStageMaster();
            master._stage = i;

            if (master._stage <= 100)
            {
                // ( hpRate1の(ステージ数)乗 * 共通コスト)
                master._hp = hpRate1.Clone();
                master._hp.Power(master._stage);
                master._hp.Multiplied(commonCost);
            }
            else if (master._stage <= 200)
            {
                // ( hpRate2の(ステージ数-100)乗 * hpRate1の100乗 * 共通コスト)
                master._hp = hpRate2.Clone();
                master._hp.Power(master._stage - 100);
                master._hp.Multiplied(hpStage100);
            }
            else if (master._stage <= 300)
            {
                // ( hpRate3の(ステージ数-200)乗 * hpRate2の100乗 * hpRate1の100乗 * 共通コスト)
                master._hp = hpRate3.Clone();
                master._hp.Power(master._stage - 200);
                master._hp.Multiplied(hpStage200);
            }
            else
            {
                // ( hpRate4の(ステージ数-300)乗 * hpRate3の100乗 * hpRate2の100乗 * hpRate1の100乗 * 共通コスト)
                master._hp = hpRate4.Clone();
                master._hp.Power(master._stage - 300);
                master._hp.Multiplied(hpStage300);
            }
            list.Add(master);
        }
        list = SetEnyStatusInfo(list);
        return list;
    }
    // ドロップ報酬
    //ドロップ=((min(stage,150)×ZD2)+ZD1)×HP
    private List<CharacterStageMaster> SetEnyStatusInfo(List<CharacterStageMaster> masterList)
    {
        ConstGameData.CONSTDATA ZD1 = ConstGameData.CONSTDATA.ZD1;

        List<ConstGameData.CONSTDATA> 
                callList = new List<ConstGameData.CONSTDATA>() { ConstGameData.CONSTDATA.S10, ConstGameData.CONSTDATA.S1, ConstGameData.CONSTDATA.S2, ConstGameData.CONSTDATA.S3, ConstGameData.CONSTDATA.S4, 
                                                                ConstGameData.CONSTDATA.S5, ConstGameData.CONSTDATA.S6, ConstGameData.CONSTDATA.S7, ConstGameData.CONSTDATA.S8, ConstGameData.CONSTDATA.S9 };

        foreach (var data in masterList)
        {
            // ZD2 stays a scaled integer and is multiplied by the capped stage before it becomes a
            // NumberValue at the current magnification. Stage 7 uses 7 × ZD2, and every stage from
            // 150 up uses 150 × ZD2.
            long value = SingletonMonoBehaviour<ConstGameData>.getInstance().GetValue(ConstGameData.CONSTDATA.ZD2);
            long v = value * System.Math.Min(data._stage, 150);//min(stage,150)
            data._drop = new NumberValue(v , SingletonMonoBehaviour<ConstGameData>.getInstance().constdata.magnification);

            NumberValue dropMinus = new NumberValue(ZD1);
            data._drop.Plus(dropMinus);//+ドロップ加算項

            data._drop.Multiplied(data._hp); //モンスター体力に比例.

            data._bossHp = data._hp.Clone();
            // callList[stage % 10] puts S10 at index 0, so stages 10, 20 and 30 use S10 and stage
            // 13 uses S3. The boss drop is the finished normal drop times the same multiplier.
            data._bossHp.Multiplied(new NumberValue(callList[data._stage % 10]));
            data._bossDrop = data._drop.Clone();
            data._bossDrop.Multiplied(new NumberValue((callList[data._stage % 10])));
        }
        return masterList;
    }
}

/// <summary>
/// Not derived from BaseData, so these rows have no _index; _stage identifies each one.
/// </summary>
[System.Serializable]
public class CharacterStageMaster
{
    //ステージ数
    public int _stage;
    //色々のHP
    public NumberValue _hp;
    //色々のドロップ
    public NumberValue _drop;
    //BOSSのHP
    public NumberValue _bossHp;
    //BOSSのドロップ
    public NumberValue _bossDrop;
}
