/*
 * Drives one ally row in the party list. Init loads the ally's status, its locked and unlocked
 * icons, and the level shown while the ally is inactive, and makes a long press level the ally up.
 * UpdateView rewrites the name, icon, level, power, ability badges and button text. It runs from
 * Init, OnEnable, every Update and each level-up. OnAbilityClick opens the ability detail view for
 * this ally.
 */
using UnityEngine;
using System;

/// <summary>
/// パーティ独立していないやつ
/// </summary>
public class AllySegmentController : SegmentControllerBase {

    [SerializeField]//小能力達成のアイコンリスト
    private System.Collections.Generic.List<UnityEngine.UI.Image> abilityList;
    
    private AllyStatus ally;

    /// <summary>Lockのスプライト</summary>
    private Sprite LockIcon;
    /// <summary>unLockのスプライト</summary>
    private Sprite UnlockIcon;

    /// <summary>
    /// These badge sprites are static, so they are loaded once and shared by all rows.
    /// </summary>
    private static Sprite LockAbility = null;
    private static Sprite UnlockAbility = null;

    private long unlockLevel;

    public override void Init(int id)
    {
        this.Id = id;
        this.status = GameManager._allyStatus.GetAllyStatus(this.Id);
        this.ally = (AllyStatus) this.status;
        //LongPressを追跡する
        this.LongPress.onLongPress.AddListener(this.OnClick);

        // Ally_Name
        LockIcon = UnityEngine.Resources.Load<Sprite>("TAP_UI/icon_Ally/icon_Ally_" + Id.ToString("00") + "b");
        UnlockIcon = UnityEngine.Resources.Load<Sprite>("TAP_UI/icon_Ally/icon_Ally_" + Id.ToString("00"));

        if (LockAbility == null)
        {
            LockAbility = UnityEngine.Resources.Load<Sprite>("TAP_UI/main/icon_Ability01");
        }
        if (UnlockAbility == null)
        {
            UnlockAbility = UnityEngine.Resources.Load<Sprite>("TAP_UI/main/icon_Ability00");
        }
		icon.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        //前の戦士コスト100万とか
        ConstGameData.CONSTDATA constKey = (ConstGameData.CONSTDATA)Enum.Parse(typeof(ConstGameData.CONSTDATA), "AS" + this.ally._master._id);
        this.unlockLevel = SingletonMonoBehaviour<ConstGameData>.getInstance().GetValuePower(constKey);

        UpdateView();
    }

    protected override void OnEnable()
    {
        // OnEnable can run before Init, when status is still null, so the button update is
        // guarded.
        if (this.status != null && this.LevelUPButton != null)
        {
            this.LevelUPButton.interactable = this.status._isActive && this.status._isStrength;
        }
        // Before Init the ally is unknown, so UpdateView would fail.
        if (this.ally == null)
        {
            return;
        }
        UpdateView();
    }

    protected override void Update()
    {
        if (this.status != null && this.LevelUPButton != null)
        {
            this.LevelUPButton.interactable = this.status._isActive && this.status._isStrength;
        }
        UpdateView();
    }

    private void OnClick()
    {
        SingletonMonoBehaviour<GameManager>.getInstance().LevelUpAlly(this.Id, 1);
        UpdateView();
    }

    private void UpdateView()
    {
        this.Name.text = "" + this.ally._name;
        this.icon.sprite = (this.ally._isUnlock == true) ? UnlockIcon : LockIcon;
        this.Level.text = string.Format("Lv{0}", this.ally._master._level);
        this.Damage.text = string.Format("{0} {1}", Localization.Get("PlayerStatus-02"), this.ally._master._power.GetValue());

        // The loop follows the badge images, so the ally's unlock list needs at least that many
        // entries.
        for (int i = 0; i < this.abilityList.Count; ++i)
        {
            this.abilityList[i].sprite = (this.ally._unlockAbilityList[i] == true) ? UnlockAbility : LockAbility;
        }

        if (this.status._isActive)
        {
            this.buttonText.text = ally._buttonText;
        }
        else
        {
            // An inactive ally shows the level needed to unlock it instead of its own button text.
            this.buttonText.text = Localization.Get("NextUnlockAlly") +" "+ this.unlockLevel.ToString();
        }
    }

    /// <summary>
    /// 左アイコンを押したら開く
    /// </summary>
    public void OnAbilityClick()
    {
        SingletonMonoBehaviour<AudioManager>.getInstance().PlaySE(AudioManager.SEList.btn);
        AbilityManager.instance.View(this.Id); 
    }
}
