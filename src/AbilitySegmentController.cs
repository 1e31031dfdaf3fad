/*
 * Shows one row of an ally's ability list. Init stores the row's 1-based position. View then loads
 * the ally's status by id and fills in the row's icon and localized name and description. It shows
 * all three at full alpha when that row's ability is unlocked, and at half alpha otherwise.
 */
using UnityEngine;

/// <summary>
/// パーティ編成の強化詳細画面の各要素処理
/// </summary>
public class AbilitySegmentController : SegmentControllerBase
{
    [SerializeField]
    private int RowNum; // 自オブジェクトの数値

    private AllyStatus ally;
    
    /// <summary>
    /// 初期化オーバーライド
    /// </summary>
    /// <param name="row">自分の配置の数値（上から1.2.3…）</param>
    public override void Init(int row)
    {   
        RowNum = row;
    }

    public void View(int id)
    {
        Id = id;
        this.status = GameManager._allyStatus.GetAllyStatus(this.Id);
        this.ally = (AllyStatus)this.status;
        // Each ally takes a block of seven icon numbers, offset by the row. For example, id 2 at
        // row 3 gives (2-1)*7+3 = 10, which loads the file "010".
        int spriteId = (Id-1)*7 + RowNum;
        this.icon.sprite = UnityEngine.Resources.Load<Sprite>("TAP_UI/icon_ability/" + spriteId.ToString("000"));
        this.Name.text = Localization.Get("AllyAbility" + this.Id + "-" + this.RowNum);
        this.Damage.text = Localization.Get("AllyAbilityInfo" + this.Id + "-" + this.RowNum);
        
        //戦士の能力情報を入れる
        //戦士の現在の開放小能力が自オブジェクトよりも下の行なら表示文字をうす色にする

        if (this.ally._unlockAbilityList[RowNum-1])
        {
            this.icon.color = new Color(1,1,1,1);
            this.Name.color = new Color(1, 1, 1, 1);
            this.Damage.color = new Color(1, 1, 1, 1);
        }
        else
        {
            this.icon.color = new Color(1, 1, 1, 0.5f);
            this.Name.color = new Color(1, 1, 1, 0.5f);
            this.Damage.color = new Color(1, 1, 1, 0.5f);
        }


    }
    protected override void UpdateButtonView()
    {
    }
}
