/*
 * Shows each tutorial type once, queueing requests while the window is open. Execute skips types
 * already flagged in GameManager, sets the flag, and adds the type to a queue; if no window is
 * open, it opens one showing the head of the queue. Each close click removes the head and shows
 * the next, or closes the window once the queue is empty. While the window is open, game time and
 * the GameManager timer are stopped and an input blocker is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : Singleton<TutorialManager>
{
    [SerializeField] GameObject TutorialPanel;
    [SerializeField] Image TutorialBG;
    [SerializeField] Button CloseButton;
    [SerializeField] GameObject DontTouch;
    bool IsWindowOpen;

    /// <summary>
    /// Queue of types waiting to be shown; the head is the one on screen.
    /// </summary>
    List<TutorialFlag.TUTORIAL_TYPE> TutorialList = new List<TutorialFlag.TUTORIAL_TYPE>();

    // Use this for initialization
    void Start()
    {
        TutorialList.Clear();
        IsWindowOpen = false;
    }

    public void Execute(TutorialFlag.TUTORIAL_TYPE type)
    {
        if (!GameManager._tutorialFlag.Get(type))
        {
            // The flag is set as soon as the type is queued, so asking for it again while it waits
            // adds no duplicate.
            GameManager._tutorialFlag.Set(type);

            TutorialList.Add(type);

            // While a window is open the type only waits in the queue; OnCloseButton shows it
            // later.
            if (!IsWindowOpen)
            {
                OpenWindow();
                DispTutorial(TutorialList[0]);
            }
        }
    }

    /// <summary>
    /// チュートリアルウィンドウの閉じるボタン押下時の処理
    /// </summary>
    public void OnCloseButton()
    {
        SingletonMonoBehaviour<AudioManager>.getInstance().PlaySE(AudioManager.SEList.btn);
        // Removes the tutorial that was just on screen.
        TutorialList.RemoveAt(0);

        if(TutorialList.Count > 0)
        {
            DispTutorial(TutorialList[0]);
        }
        else
        {
            CloseWindow();
        }
    }

    /// <summary>
    /// チュートリアルウィンドウを開く
    /// </summary>
    public void OpenWindow()
    {
        DontTouch.SetActive(true);
        // Setting timeScale to 0 stops scaled time, so Time.deltaTime is 0 until CloseWindow
        // restores it to 1.
        Time.timeScale = 0.0f;
        GameManager.StopTimer();
        TutorialPanel.SetActive(true);
        IsWindowOpen = true;
    }

    /// <summary>
    /// チュートリアルウィンドウを閉じる
    /// </summary>
    public void CloseWindow()
    {
        TutorialPanel.SetActive(false);
        Time.timeScale = 1.0f;
        GameManager.StartTimer();
        DontTouch.SetActive(false);
        IsWindowOpen = false;
    }

    /// <summary>
    /// チュートリアルの表示
    /// </summary>
    /// <param name="type"></param>
    private void DispTutorial(TutorialFlag.TUTORIAL_TYPE type)
    {
        // English uses the "e" images; any other language uses "j".
        var language = Localization.language == Localization.Langage.English.ToString() ? "e" : "j";

        // The enum value plus one, padded to three digits, picks the image, so a type with value 0
        // in English loads "tutorial_popup_e_001".
        TutorialBG.sprite = Resources.Load<Sprite>("TAP_UI/tutorial/tutorial_popup_" + language + "_" + ((int)type + 1).ToString("000"));
    }
}
