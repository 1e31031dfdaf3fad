/*
 * Scene singleton holding the payment segments; it redraws them and, for testing, consumes every
 * purchased item.
 */
using UnityEngine;
using System.Collections.Generic;

public class PaymentSegmentManager : Singleton < PaymentSegmentManager > { 

	public List<PaymentSegmentController> PaymentSegList; //!< 決済セグメントのリスト

    /// <summary>
    /// Updates flags.
    /// 表示内容を再更新します。
    /// </summary>
    public void UpdateFlags()
    {
        // Called by the Android payment code after the unlock flags are rebuilt.
        foreach (var seg in PaymentSegList)
        {
            seg.UpdateView();
        }
    }

	/// <summary>
	/// 「課金アイテムをすべて消費」をなかったことにする
	/// </summary>
	public void DebugResetFlags()
	{
		// Runs only on Android; on other platforms the call does nothing.
		if( Application.platform == RuntimePlatform.Android )
		{
			//全て消費する
			PaymentManager.Instance.ConsumeAllItems ();
		}
	}
}
