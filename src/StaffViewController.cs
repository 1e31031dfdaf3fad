/*
 * Credits window that pauses play while open. Opening sets the time scale to zero and stops the
 * game timer, and closing restores both. The close button is wired once in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class StaffViewController : BaseViewController
{
		// 閉じるボタン
		[SerializeField]
		private Button _closeButton;
		[SerializeField]
		private Text versionText;

		public StaffViewController ()
				: base ()
		{
		}

		private void Awake ()
		{
				_closeButton.onClick.AddListener (CloseWindow);
		}

		protected override void OnOpenWindow ()
		{
				Time.timeScale = 0f;
				GameManager.StopTimer ();
		}

		protected override void OnCloseWindow ()
		{
				Time.timeScale = 1f;
				GameManager.StartTimer ();
		}
}
