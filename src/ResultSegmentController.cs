/*
 * Plays one step of the town result sequence for the reward kind in rType. On enter it clears and
 * shows the medal text. While active it puts an explanation in the manager's talk box, reveals a
 * prefix and then the count after taps, plays a sound and waits for a final tap. Counts come from
 * GameManager's town reward data, and Start makes sure TownManager's result data is initialised
 * once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class ResultSegmentController : ResultStateBase
{
		[SerializeField]
		private ResultType rType;
		[SerializeField]
		private Text medalText;

		private void Start ()
		{
				// Several result segments may start, and the flag keeps ResultInit from running
				// more than once.
				if (!Singleton<TownManager>.Instance.ResultInitEnd) {
						Singleton<TownManager>.Instance.ResultInit ();
				}
		}

		protected override void OnEnter ()
		{
				medalText.text = string.Empty;
				medalText.enabled = true;
		}

		protected override IEnumerator OnStay ()
		{
				// 取得品を表示
				manager.Talk.text = GetTalkText ();
				// Each WaitTap pause separates two reveal steps; the last pause uses zero.
				yield return StartCoroutine (WaitTap (0.5f));
				// The total shows a "MEDAL = " label, while single kinds show a multiplier sign
				// before the count.
				medalText.text = rType == ResultType.ALL ? "MEDAL = " : "x ";
				yield return StartCoroutine (WaitTap (0.5f));
				medalText.text += GetMedalNum ();
				// Single reward kinds play the item-pickup sound, and the total plays the coin
				// sound.
				if (rType != ResultType.ALL) {
						SingletonMonoBehaviour<AudioManager>.getInstance ().PlaySE (AudioManager.SEList.aquireItem);
				} else {
						SingletonMonoBehaviour<AudioManager>.getInstance ().PlaySE (AudioManager.SEList.getCoin);
				}
				yield return StartCoroutine (WaitTap (0));
		}

		private string GetMedalNum ()
		{
				// Any exception while reading the reward data, such as a null reward, returns a
				// fixed fallback string instead of breaking the coroutine.
				try {
						TownReward town = GameManager._townReward;
						string rNum;
						switch (rType) {
						case ResultType.ALLY:
								rNum = town.allyMonsterCount.ToString ();
								break;
						case ResultType.GOLD:
								rNum = town.getGold;
								break;
						case ResultType.WEAPON:
								rNum = town.weaponCount.ToString ();
								break;
						case ResultType.STAGE:
								rNum = town.stageCount.ToString ();
								break;
						case ResultType.ALL:
								rNum = town.totalMedal.GetValue ();
								break;
						// Reward kinds not listed show dashes.
						default:
								rNum = "--";
								break;
						}
						return rNum;
				} catch {
						return "---.--zz";
				}
		}

		private string GetTalkText ()
		{
				string text = string.Empty;
				// GOLD, WEAPON, STAGE and ALL join two localized lines with a newline, while ALLY
				// uses a single line.
				switch (rType) {
				case ResultType.ALLY:
						text = Localization.Get ("Reward-18");
						break;
				case ResultType.GOLD:
						text = Localization.Get ("Reward-9") + "\n" + Localization.Get ("Reward-10");
						break;
				case ResultType.WEAPON:
						text = Localization.Get ("Reward-11") + "\n" + Localization.Get ("Reward-12");
						break;
				case ResultType.STAGE:
						text = Localization.Get ("Reward-13") + "\n" + Localization.Get ("Reward-14");
						break;
				case ResultType.ALL:
						text = Localization.Get ("Reward-15") + "\n" + Localization.Get ("Reward-16");
						break;
				default:
						text = string.Empty;
						break;
				}
				return text;
		}
}
