/*
 * Shows a language-specific ending image. A click swaps it to the credits image and replaces the
 * next button with one that loads the Battle scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EndingManager : MonoBehaviour
{
    [SerializeField]
    private Image _image;
    [SerializeField]
    private GameObject GotoBattleButton;
    [SerializeField]
    private GameObject NextButton;

    void Start()
    {
        // Any language other than English falls back to the default ending image.
        if(Localization.language == Localization.Langage.English.ToString())
        {
            _image.sprite = Resources.Load<Sprite>("TAP_UI/main/ending_e");
        }
        else
        {
            _image.sprite = Resources.Load<Sprite>("TAP_UI/main/ending");
        }
    }

    public void OnClick()
    {
        // Leaves only the battle button visible, so this runs once per ending.
        _image.sprite = Resources.Load<Sprite>("TAP_UI/menu_Setting/setting_credit");
        NextButton.SetActive(false);
        GotoBattleButton.SetActive(true);
    }
    public void OnGotoBattle()
    {
        SceneManager.LoadScene("Battle");
    }
}
