using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TownManager : Singleton<TownManager> {

	public bool ResultInitEnd;

	void Start () {
        // The flag lets a scene that already ran ResultInit skip it.
        if (!ResultInitEnd) ResultInit();
	}
	
	public void OnGoToBattle()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AudioManager.SEList.toTown);
        SceneManager.LoadScene("Battle");
	}

	public void ResultInit () {
		// Exceptions are logged. ResultInitEnd stays false if GotoTown throws, so the next
		// Start tries again.
		try
		{
			SingletonMonoBehaviour<GameManager>.getInstance().GotoTown();
			ResultInitEnd = true;
		}catch (System.Exception e)
		{
			Debug.LogError(e);
		}
	}
}
