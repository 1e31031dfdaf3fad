/*
 * Shows a how-to-play image in a modal window that freezes play while it is open. Opening sets the
 * time scale to zero, stops the game timer and loads the sprite for the current language. Closing
 * restores both.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManualViewController : BaseViewController
{
		// 閉じるボタン
		[SerializeField]
		private Button _closeButton;
		[SerializeField]
		private Image _manualImage;

		public ManualViewController() : base ()
		{
		}

		private void Awake()
		{
				_closeButton.onClick.AddListener (CloseWindow);
		}

		protected override void OnOpenWindow ()
		{
				Time.timeScale = 0f;
				GameManager.StopTimer ();
				// Any language other than English falls back to the default manual sprite.
				if (Localization.language == Localization.Langage.English.ToString ()) {
						_manualImage.sprite = Resources.Load<Sprite> ("TAP_UI/menu_Setting/setting_manual01 e");
				} else {
						_manualImage.sprite = Resources.Load<Sprite> ("TAP_UI/menu_Setting/setting_manual01");
				}
		}

		protected override void OnCloseWindow ()
		{
				Time.timeScale = 1f;
				GameManager.StartTimer ();
		}
}
