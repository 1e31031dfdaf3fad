/// <summary>
/// Holds one bool per tutorial type, indexed by the enum's int value. Get reads a flag, Set turns
/// it on and Reset turns it off.
/// </summary>
[System.Serializable]
public class TutorialFlag
{
    public enum TUTORIAL_TYPE
    {
        START = 0,

        LEVEL_UP,          // レベルアップ

        DEFEAT_BOSS,        // ボス撃破

        FLYING_TREASURE,    // トレジャーゲットした場合

        ALLY_ACTIVE,        // アライを有効化

        WEAPON_GET,         // 武器を獲得

        SKILL_UNLOCK,       // スキルをアンロック

        STAGE10,        // ステージ10に到達

        ESCAPE_BOSS ,            // ボスから逃げた場合

        GOTO_TOWN,          // 街へ移動する場合

        SUSPEND_GOLD,

        FROM_TOWN,          // 街画面から戻ってきたとき

        TYPE_NUM

    }

    /// <summary>
    /// TYPE_NUM counts the twelve real types, START to FROM_TOWN, so passing TYPE_NUM itself
    /// indexes past the end.
    /// </summary>
    private bool[] flag = new bool[(int)TUTORIAL_TYPE.TYPE_NUM];

    public bool Get(TUTORIAL_TYPE no)
    {
        return flag[(int)no];
    }

    public void Set(TUTORIAL_TYPE no)
    {
        flag[(int)no] = true;
    }

    public void Reset(TUTORIAL_TYPE no)
    {
        flag[(int)no] = false;
    }
}
