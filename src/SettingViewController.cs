/*
 * Runs the settings window. Init clears and rebinds every button's click handler, including debug
 * buttons that call GameManager helpers. Refresh shows one button of each on/off and language pair
 * according to the current mute flags and language. Toggle handlers write the new state into
 * GameManager's system status, apply it to AudioManager or Localization, play the button sound and
 * call Refresh so the other button of the pair appears. The manual, credit and record buttons open
 * their own windows, and restore is passed to PaymentManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingViewController : BaseViewController {
		// BGM OnOffボタン
		[SerializeField]
		private Button _bgmOnButton;
		[SerializeField]
		private Button _bgmOffButton;
		// SE OnOffボタン
		[SerializeField]
		private Button _seOnButton;
		[SerializeField]
		private Button _seOffButton;
		// 言語選択ボタン
		[SerializeField]
		private Button _langEngButton;
		[SerializeField]
		private Button _langJpButton;
		// 遊び方ボタン
		[SerializeField]
		private Button _manualButton;
		// クレジットボタン
		[SerializeField]
		private Button _creditButton;
		// 記録ボタン
		[SerializeField]
		private Button _recordButton;
		// 閉じるボタン
		[SerializeField]
		private Button _closeButton;
		// 復元ボタン
		[SerializeField]
		private Button _RestoreButton;

		[SerializeField]
		private Button _debugAddGold;
		[SerializeField]
		private Button _debugAddMaterial;
		[SerializeField]
		private Button _debugGetAllWeapon;
		[SerializeField]
		private Button _debugAllAllyMaxLevel;
		/// <summary>
		/// These sub-windows must be assigned in the inspector before their buttons are pressed.
		/// </summary>
		[SerializeField]
		private ManualViewController _manualWindow;
		[SerializeField]
		private StaffViewController _staffWindow;
		[SerializeField]
		private RecordViewController _recordWindow;
		/// <summary>
		/// Init runs from Awake, so every handler exists before the first click.
		/// </summary>
		private void Awake ()
		{
				Init ();
		}

		/// <summary>
		/// Public so it can be rerun. Each button is cleared with RemoveAllListeners before its
		/// handler is added, so repeated calls leave exactly one handler per button.
		/// </summary>
		public void Init ()
		{
				// BGM OnOffボタン
				_bgmOnButton.onClick.RemoveAllListeners ();
				// The On button is shown while BGM plays, so it passes true to mute; the Off
				// button passes false to unmute. The SE pair below works the same way.
				_bgmOnButton.onClick.AddListener (() => {
						PushBGMSwithButton (true);
				});
				_bgmOffButton.onClick.RemoveAllListeners ();
				_bgmOffButton.onClick.AddListener (() => {
						PushBGMSwithButton (false);
				});
				// SE OnOffボタン
				_seOnButton.onClick.RemoveAllListeners ();
				_seOnButton.onClick.AddListener (() => {
						PushSESwithButton (true);
				});
				_seOffButton.onClick.RemoveAllListeners ();
				_seOffButton.onClick.AddListener (() => {
						PushSESwithButton (false);
				});
				// 言語選択ボタン
				_langEngButton.onClick.RemoveAllListeners ();
				// The English button is the one shown while the language is English, so pressing
				// it switches to Japanese; the Japanese button switches to English.
				_langEngButton.onClick.AddListener (() => {
						PushLangageButton (Localization.Langage.Japanese);
				});
				_langJpButton.onClick.RemoveAllListeners ();
				_langJpButton.onClick.AddListener (() => {
						PushLangageButton (Localization.Langage.English);
				});
				// 遊び方ボタン
				_manualButton.onClick.RemoveAllListeners ();
				_manualButton.onClick.AddListener (() => {
						PushManualButton ();
				});
				// クレジットボタン
				_creditButton.onClick.RemoveAllListeners ();
				_creditButton.onClick.AddListener (() => {
						PushCreditButton ();
				});
				// 記録ボタン
				_recordButton.onClick.RemoveAllListeners ();
				_recordButton.onClick.AddListener (() => {
						PushRecordButton ();
				});
				// 復元ボタン
				_RestoreButton.onClick.RemoveAllListeners ();
				_RestoreButton.onClick.AddListener (() => {
						RestoreButton ();
				});
				// 閉じるボタン
				_closeButton.onClick.RemoveAllListeners ();
				_closeButton.onClick.AddListener (() => {
						CloseWindow ();
				});
				// Debug buttons call GameManager helpers directly and are rebound like the others.
				_debugAddGold.onClick.RemoveAllListeners ();
				_debugAddGold.onClick.AddListener (() => {
						SingletonMonoBehaviour<GameManager>.getInstance ().DebugAddGold ();
				});
				_debugAddMaterial.onClick.RemoveAllListeners ();
				_debugAddMaterial.onClick.AddListener (() => {
						SingletonMonoBehaviour<GameManager>.getInstance ().DebugAddOrb ();
				});
				_debugGetAllWeapon.onClick.RemoveAllListeners ();
				_debugGetAllWeapon.onClick.AddListener (() => {
						SingletonMonoBehaviour<GameManager>.getInstance ().DebugGetAllWeapon ();
				});
				_debugAllAllyMaxLevel.onClick.RemoveAllListeners ();
				_debugAllAllyMaxLevel.onClick.AddListener (() => {
						SingletonMonoBehaviour<GameManager>.getInstance ().DebugSetAllAlly ();
				});
				// Makes the visible buttons match the stored state right after binding.
				Refresh ();
		}

		private void Refresh ()
		{
				// Each pair shows exactly one button, based on the BGM or SE mute flag.
				_bgmOnButton.gameObject.SetActive (!GameManager._systemStatus._isBgmMute);
				_bgmOffButton.gameObject.SetActive (GameManager._systemStatus._isBgmMute);
				_seOnButton.gameObject.SetActive (!GameManager._systemStatus._isSeMute);
				_seOffButton.gameObject.SetActive (GameManager._systemStatus._isSeMute);
				// If the language is neither English nor Japanese, both language buttons are
				// hidden.
				_langEngButton.gameObject.SetActive (Localization.language == Localization.Langage.English.ToString());
				_langJpButton.gameObject.SetActive (Localization.language == Localization.Langage.Japanese.ToString());
		}
		// BGM ON OFF ボタンを押したら
		public void PushBGMSwithButton (bool swith)
		{
				// swith is the new mute flag. The volume follows it: 0 when muted, 1 otherwise.
				GameManager._systemStatus._isBgmMute = swith;
				SingletonMonoBehaviour<AudioManager>.getInstance ().bgmVolume = GameManager._systemStatus._isBgmMute ? 0.0f : 1.0f;
				SingletonMonoBehaviour<AudioManager>.getInstance ().PlaySE (AudioManager.SEList.btn);
				Refresh ();
		}
		
		// SE ON OFF ボタンを押したら
		public void PushSESwithButton (bool swith)
		{
				GameManager._systemStatus._isSeMute = swith;
				SingletonMonoBehaviour<AudioManager>.getInstance ().seVolume = GameManager._systemStatus._isSeMute ? 0.0f : 1.0f;
				SingletonMonoBehaviour<AudioManager>.getInstance ().PlaySE (AudioManager.SEList.btn);
				Refresh ();
		}

		// 言語選択ボタンを押したら
		public void PushLangageButton (Localization.Langage lang)
		{
				// Localization is changed before GameManager.UpdateStatus runs, and the choice is
				// also kept in system status.
				Localization.ChangeLangage (lang);
				GameManager._systemStatus.langage = lang;
				SingletonMonoBehaviour<GameManager>.getInstance ().UpdateStatus ();

				// SEを流す
				SingletonMonoBehaviour<AudioManager>.getInstance ().PlaySE (AudioManager.SEList.btn);
				Refresh ();
		}

		// マニュアルボタンを押したら
		public void PushManualButton ()
		{
				// The settings panel's size delta is zeroed before the manual window opens, as the
				// credit and record buttons also do.
				RectTransform rect = gameObject.transform as RectTransform;
				rect.sizeDelta = Vector2.zero;
				_manualWindow.OpenWindow ();
				SingletonMonoBehaviour<AudioManager>.getInstance ().PlaySE (AudioManager.SEList.btn);
		}
		// クレジットボタンを押したら
		public void PushCreditButton ()
		{
				RectTransform rect = gameObject.transform as RectTransform;
				rect.sizeDelta = Vector2.zero;
				_staffWindow.OpenWindow ();
				SingletonMonoBehaviour<AudioManager>.getInstance ().PlaySE (AudioManager.SEList.btn);
		}
		// 記録ボタンを押したら
		public void PushRecordButton ()
		{
				RectTransform rect = gameObject.transform as RectTransform;
				rect.sizeDelta = Vector2.zero;
				_recordWindow.OpenWindow ();
				SingletonMonoBehaviour<AudioManager>.getInstance ().PlaySE (AudioManager.SEList.btn);
		}
		// 復元ボタンを押した時呼ばれます
		public void RestoreButton ()
		{
				// Restore is passed to PaymentManager after the click sound.
				SingletonMonoBehaviour<AudioManager>.getInstance ().PlaySE (AudioManager.SEList.btn);
				SingletonMonoBehaviour<PaymentManager>.Instance.Restore ();
		}

		// ウィンドウ展開時の挙動
		protected override void OnOpenWindow ()
		{

		}
    
		// ウィンドウ終了時の挙動
		protected override void OnCloseWindow ()
		{

		}
}
