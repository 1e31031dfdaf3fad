/*
 * Shows the English or Japanese manual image based on the current language, and loads the Battle
 * scene when the button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ManualSceneManager : MonoBehaviour
{
  
    [SerializeField]
    Button gotoBattleButton;

    [SerializeField]
    private GameObject _englishImage;
    [SerializeField]
    private GameObject _japaneseImage;

    void Awake()
    {
        // Any language string other than the English enum name shows the Japanese image.
        if(Localization.language == Localization.Langage.English.ToString())
        {
            _englishImage.SetActive(true);
            _japaneseImage.SetActive(false);
        }
        else
        {
            _englishImage.SetActive(false);
            _japaneseImage.SetActive(true);
        }
    }

    // Use this for initialization
    void Start ()
    {
        gotoBattleButton.onClick.AddListener(OnClickGotoBattle);
    }

    private void OnClickGotoBattle()
    {
        SceneManager.LoadScene("Battle");
    }
	

}
