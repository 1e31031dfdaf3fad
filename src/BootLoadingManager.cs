/*
 * Boot screen: loads the Battle scene in the background at low priority and lets it activate when
 * ready, while Clear wipes all PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class BootLoadingManager : MonoBehaviour
{
	private AsyncOperation async;

	private IEnumerator Start ()
	{
		Application.backgroundLoadingPriority = ThreadPriority.Low;

		async = SceneManager.LoadSceneAsync("Battle");
		async.allowSceneActivation = true;

		while (!async.isDone) {
			yield return async;
		}

		yield return async;
	}

	// UnityEditor上で設定できるClearボタン.
	public void Clear ()
	{
		// PlayerPrefの削除.
		PlayerPrefs.DeleteAll();
	}
}
