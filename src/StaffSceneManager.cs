/*
 * Staff scene whose button loads the Battle scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StaffSceneManager : MonoBehaviour {

	[SerializeField] Button gotoBattleButton;
	[SerializeField] Text versionText;

	void Start () {
		// The listener is added from code, so the button needs no Inspector handler.
		gotoBattleButton.onClick.AddListener (OnClickGotoBattle);
	}

	void OnClickGotoBattle(){
		SceneManager.LoadScene ( "Battle" );
	}

}
