/*
 * Button handler that plays a click sound, then opens the Google Play leaderboard on Android and
 * Game Center on any other platform.
 */
using UnityEngine;

public class LeaderBoardManager : MonoBehaviour {

	public PlayServiceLB playservice;
	public GameCenterLB gamecenter;

	public void OnClick(){
		SingletonMonoBehaviour<AudioManager>.getInstance ().PlaySE(AudioManager.SEList.btn);

		if (Application.platform == RuntimePlatform.Android) {
			playservice.Connect();
		} else {
			gamecenter.Connect();
		}
	}
	
}
