/// <summary>
/// Town reward breakdown: stage, gold, ally and weapon figures, each paired with medals, plus a
/// total.
/// </summary>
public class TownReward
{
    public int stageCount;
    public NumberValue stageMedal;

    public string getGold;
    public NumberValue getGoldMedal;

    public int allyMonsterCount;
    public NumberValue allyMonsterMedal;

    public int weaponCount;
    public NumberValue weaponMedal;

    public NumberValue totalMedal;
}
