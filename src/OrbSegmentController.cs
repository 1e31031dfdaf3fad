/*
 * Drives one orb row in an upgrade list. Init maps a row number to an orb type, binds the row to
 * that orb's shared status and hooks the long-press to a one-level upgrade. UpdateView then
 * redraws the name, info, level, icon transparency and button text every frame and on re-enable.
 */
using System.Collections.Generic;
using UnityEngine;

public class OrbSegmentController : SegmentControllerBase {
	private OrbStatus orb;

		public override void Init (int id)
		{
		
				// Only row numbers 1 to 6 are valid, and any other id throws KeyNotFoundException;
				// e.g. row 4 becomes NOA.
				var list = new Dictionary<int, OrbDataMaster.ORBTYPE> () {
						{ 1, OrbDataMaster.ORBTYPE.A },
						{ 2, OrbDataMaster.ORBTYPE.B },
						{ 3, OrbDataMaster.ORBTYPE.D },
						{ 4, OrbDataMaster.ORBTYPE.NOA },
						{ 5, OrbDataMaster.ORBTYPE.NOB },
						{ 6, OrbDataMaster.ORBTYPE.NOC },
			}; 
				// Id now holds the enum's integer value, not the row number, and that value
				// indexes both the icon table and the orb status list.
				Id = (int)list [id];
				this.icon.sprite = Singleton<ImageManager>.Instance.OrbIcon [Id];
				status = GameManager._orbStatus._orbList [Id];
				orb = (OrbStatus)status;
				Name.text = orb._name;
				LongPress.onLongPress.AddListener (OnClick);	// ボタン押しっぱなしなら
				UpdateView ();
		}

		protected override void OnEnable ()
		{
				base.OnEnable (); 
				// Skips the redraw when OnEnable fires before Init has set orb.
				if (orb == null)
						return;
				UpdateView ();
		}

		protected override void Update ()
		{
				base.Update ();
				UpdateView ();
		}

		// ボタンを押したら
		private void OnClick ()
		{
				// Upgrades by one level through GameManager, then redraws at once instead of
				// waiting for the next Update.
				SingletonMonoBehaviour<GameManager>.getInstance ().LevelUpOrb ((OrbDataMaster.ORBTYPE)Id, 1);
				UpdateView ();
		}
		// 表示更新
		private void UpdateView ()
		{
				Name.text = orb._name;
				Damage.text = orb._info;

				// アンロック状態ならアイコン色は通常
				icon.color = status._isUnlock ? new Color (1f, 1f, 1f, 1f) : new Color (1f, 1f, 1f, 0.5f);
				// アンロックしてたら、アンロック時のレベルを取得
				Level.text = "Lv" + (orb._isUnlock ? orb._master._level : 0);
				// ボタンテキスト
				buttonText.text = orb._buttonText;
		}

}
