/*
 * Skill tab showing the player's level and bonuses, redrawn each frame, with a level-up button.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillTabManager : ChildTabManagerBase {

	[SerializeField] Text PlayerText;
	[SerializeField] Text PlayerButtonText;
	[SerializeField] Button PlayerLvUpBtn;

	private void OnEnable(){
		// Redraws at once when the tab is shown, without waiting for the next Update.
		UpdateView ();
	}

	//!< UIの更新
	protected override void Update () {
		// Replaces the base per-frame segment toggling with a redraw of the player text.
		UpdateView();
	}
	//!< プレイヤーのレベルアップを行います
	public void OnLevelUP_Player(){
		// Raises the player level by one and redraws so the new values show at once.
		manager.LevelUpPlayer(1);
		UpdateView ();
	}
	
	//!< UIの更新
    protected override void UpdateView()
    {
        // The level-up button can be used only while the player status flag allows it.
        PlayerLvUpBtn.interactable = GameManager._playerStatus._isStrength;
        // Produces two lines, for example "<label> 5   <label> 120\n(<label> +10 <label> +3)",
        // with each label taken from localization.
        PlayerText.text = string.Format("{0} {1}   {2} {3}\n({4} +{5} {6} +{7})", 
            Localization.Get( "PlayerStatus-01" ),
            GameManager._playerStatus._playerData._level,
            Localization.Get( "PlayerStatus-02" ),
            GameManager._playerStatus._playerDps.GetValue(),
            Localization.Get( "PlayerStatus-03" ),
            GameManager._playerStatus._skillBonus.GetValue(),
            Localization.Get( "PlayerStatus-04" ),
            GameManager._playerStatus._orbBonus.GetValue()
            );
        PlayerButtonText.text =  GameManager._playerStatus._buttonText;
    }
}
