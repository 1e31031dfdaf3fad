/*
 * Drives one skill button on the play screen. Update mirrors the skill's unlock, cooldown and
 * active time onto the button, a mm:ss cooldown label and an alpha tween. Play starts a coroutine
 * that shows the skill effect and then asks GameManager to perform the skill. A static isPlaying
 * flag shared by all instances makes overlapping activations queue, and the per-instance isEffect
 * flag blocks a second activation of the same skill while its effect runs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class SkillController : MonoBehaviour
{
		[SerializeField]
		private int Id;
		[SerializeField]
		private Button button;
		[SerializeField]
		private Image image;
		[SerializeField]
		private Text CoolDownTimeText;
		[SerializeField]
		private uTools.uTweenAlpha utAlpha;
		
		private SkillManager manager;
		private SkillStatus status;
		// 発動中か
		private static bool isPlaying;
		// このスキルが演出中か
		private bool isEffect;

		void Awake ()
		{
				// isPlaying is static, so one skill's effect holds back every other
				// SkillController until it ends, and each instance's Awake resets it.
				isPlaying = false;
		}
		void Start ()
		{
				manager = Singleton<SkillManager>.Instance;
				// Id is 1-based against the player skill list.
				status = GameManager._playerSkillStatus._playerSkillDataList [Id - 1];
				Update ();
		}

		void Update ()
		{
				image.enabled = status._isUnlock;
				CoolDownTimeText.enabled = status._isUnlock;

				if (status._isUnlock)
				{
						// The button is enabled only when the skill is unlocked, off cooldown, not
						// active and not mid-effect.
						button.interactable = status._isUnlock && status._currentCoolDownTime <= 0f && status._currentActiveTime <= 0f && !isEffect;
						CoolDownTimeText.enabled = status._currentCoolDownTime > 0f;
						if (CoolDownTimeText.enabled )
						{
							// The fraction is truncated; e.g. 125.7 seconds left gives "02:05".
							string mm = ((int)status._currentCoolDownTime / 60).ToString ("00");
							string ss = ((int)status._currentCoolDownTime % 60).ToString ("00");
							CoolDownTimeText.text = string.Format ("{0}:{1}", mm, ss);
						}

						// When the active time has run out, the tween is turned off and full
						// opacity restored once. While the skill is active the tween keeps
						// running.
						if (status._currentActiveTime <= 0f)
						{
								if (utAlpha.enabled)
								{
										utAlpha.enabled = false;
										image.color = new Color (1f, 1f, 1f, 1f);
								}
						}
						else
						{
								utAlpha.enabled = true;
						}
				}
		}

		public void OnClick ()
		{
				Play ();
		}
		
		//ボタンだけでなく外部からでも使用できる
		public bool Play (bool isTreasure = false)
		{
				// 発動できない
				if (!isTreasure)
				{
						// Normal use needs the skill unlocked, off cooldown and inactive. A
						// treasure activation ignores unlock and cooldown and only needs the skill
						// inactive.
						if (!status._isUnlock || status._currentCoolDownTime > 0 || status._currentActiveTime > 0)
								return false;
				}
				else
				{	// 宝箱が降ってるスキル
						if (status._currentActiveTime > 0)
								return false;
				}

				// 演出中なら発動しない
				if (isEffect)
						return false;

				// Set before the coroutine starts, so a second click in the same frame is
				// rejected.
				isEffect = true;
				button.interactable = false;
				StartCoroutine (PlayCoroutine (isTreasure));
				return true;
		}

		private IEnumerator PlayCoroutine (bool isTreasure)
		{
				// 他のスキルが発動中だったら待ち
				while (isPlaying)
						yield return null;

				// スキル発動音
				SingletonMonoBehaviour<AudioManager>.getInstance ().PlaySE (AudioManager.SEList.Skill);
				// 発動中
				isPlaying = true;
				// スキル種類のエフェクト画像を出す
				manager.SetSkillEffect (Id);
				// 演出を出す
				var ef = manager.Effecter;
				ef.alpha = 0f;
				// Fades the effect in over about half a second of scaled time. Each frame adds
				// deltaTime/0.5, so at 60 fps this takes about 30 frames.
				while (ef.alpha < 1f) {
						ef.alpha += Time.deltaTime / 0.5f;
						yield return null;
				}
				// 継続
				yield return new WaitForSeconds (0.5f);

				// 演出を終了する
				ef.alpha = 0f;
				yield return new WaitForSeconds (0.1f);
				// スキル発動、id1始まりなので-1する
				SingletonMonoBehaviour<GameManager>.getInstance ().PlayerSkillAction ((PlayerSkillDataMaster.SKILLTYPE)(Id-1), isTreasure);
				Debug.Log ("スキル発動 " + status._name + " cooltime = " + status._currentCoolDownTime);
				// 発動してません
				isPlaying = false;
				// Clearing both flags lets queued skills proceed and lets the next Update
				// re-enable this button.
				isEffect = false;
		}

}
