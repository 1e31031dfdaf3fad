/*
 * Drives one player-skill row in the upgrade list. Init binds the row to the skill status at
 * position id, loads the locked and unlocked icons and hooks the long-press to a one-level
 * upgrade. UpdateView redraws the row on enable and every frame.
 */
using UnityEngine;
using UnityEngine.UI;


public class SkillSegmentController : SegmentControllerBase {
		/// <summary>
		/// Indexed by Id minus one, so valid ids are 1 to 5.
		/// </summary>
		private static PlayerSkillDataMaster.SKILLTYPE[] SkillTypeList = new PlayerSkillDataMaster.SKILLTYPE[] {
				PlayerSkillDataMaster.SKILLTYPE.A,
				PlayerSkillDataMaster.SKILLTYPE.B,
				PlayerSkillDataMaster.SKILLTYPE.C,
				PlayerSkillDataMaster.SKILLTYPE.D,
				PlayerSkillDataMaster.SKILLTYPE.E
		};

		private SkillStatus skill;
		private Sprite LockIcon;
		[SerializeField]
		private Text Explanation2;
		private Sprite UnlockIcon;
		public override void Init (int id)
		{
				Id = id;
				// Id is used directly here, unlike the orb and shop rows, which map it through a
				// table.
				status = GameManager._playerSkillStatus._playerSkillDataList [Id - 1];
				skill = (SkillStatus)status;
				LongPress.onLongPress.AddListener (OnClick);	// ボタン押しっぱなしなら
				// Both sprites are loaded once by id; e.g. id 2 loads "icon_Skill_2" and "Skill_2"
				// under TAP_UI/icon_Skill.
				UnlockIcon = Resources.Load <Sprite> ("TAP_UI/icon_Skill/icon_Skill_" + Id.ToString ());
				LockIcon = Resources.Load<Sprite> ("TAP_UI/icon_Skill/Skill_" + Id.ToString ());

				UpdateView ();
		}

		private void OnClick ()
		{
				SingletonMonoBehaviour<GameManager>.getInstance ().LevelUpPlayerSkill (SkillTypeList [Id - 1], 1);
				UpdateView ();
		}

		protected override void OnEnable ()
		{
				base.OnEnable ();
				// Skips the redraw when OnEnable fires before Init.
				if (skill == null)
						return;
				UpdateView ();
		}

		protected override void Update ()
		{
				base.Update ();
				UpdateView ();
		}

		public void UpdateView ()
		{
				Name.text = skill._name;
				icon.sprite = skill._isUnlock ? UnlockIcon : LockIcon;

				Damage.text = skill._info;
				// The level-up button and level label show only while the skill status is active.
				LevelUPButton.gameObject.SetActive (status._isActive);
				Level.enabled = status._isActive;
				LevelUPButton.gameObject.SetActive (status._isActive);
				buttonText.text = skill._buttonText;
				Level.text = string.Format ("Lv {0}", skill._isUnlock ? skill._skillMasterData._level : 0);
				
				// Replaces the info text set above with the localized effect for this skill type,
				// and the info text moves to Explanation2; e.g. id 2 uses the key
				// "PlayerSkillEffect-B".
				Damage.text = Localization.Get ("PlayerSkillEffect-" + SkillTypeList [Id - 1].ToString ());
				Explanation2.text = skill._info;
		}
}
