/*
 * Base for windows that open and close by switching their GameObject on and off. Subclasses hook
 * OnOpenWindow, which runs after activation, and OnCloseWindow, which runs after deactivation.
 */
using UnityEngine;

public class BaseViewController : MonoBehaviour {

    /// <summary>
    /// ウィンドウを開く処理
    /// </summary>
    public void OpenWindow()
    {
        this.gameObject.SetActive(true);
        this.OnOpenWindow();
    }

    protected virtual void OnOpenWindow()
    {

    }

    /// <summary>
    /// ウィンドウを閉じる処理
    /// </summary>
    public void CloseWindow()
    {
        this.gameObject.SetActive(false);
        this.OnCloseWindow();
    }

    protected virtual void OnCloseWindow()
    {

    }
}
