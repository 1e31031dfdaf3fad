/*
 * Fronts the Android billing component. Setup stores the overlay, adds the component once and
 * connects. purchase and Restore set the overlay and isPurchaseing; each of the three result
 * callbacks clears them and saves, whatever its success flag.
 */
using UnityEngine;

/// <summary>
/// 課金の窓口。決済の返事を待つ間は DontTouch で画面を覆う
/// </summary>
public class PaymentManager : SingletonMonoBehaviour<PaymentManager>
{
	private PaymentControlForAndroid control;
	private GameObject dontTouch;

	public bool isPurchaseing { get; private set; }

	public void Setup(GameObject dontTouch)
	{
		this.dontTouch = dontTouch;
		// A second Setup reuses the same component and only connects again.
		if (control == null)
		{
			control = gameObject.AddComponent<PaymentControlForAndroid>();
		}
		control.Connect();
	}

	public void purchase(int id)
	{
		SetWait(true);
		control.Purchase(id);
	}

	public void Restore()
	{
		SetWait(true);
		control.Restore();
	}

	public void ConsumeAllItems()
	{
		StartCoroutine(control.ConsumeAllItems());
	}

	public void OnPurchased(bool isSuccess)
	{
		EndWait();
	}

	public void OnConnected(bool isSuccess)
	{
		EndWait();
	}

	public void OnRestored(bool isSuccess)
	{
		EndWait();
	}

	private void SetWait(bool isWait)
	{
		isPurchaseing = isWait;
		if (dontTouch != null)
		{
			dontTouch.SetActive(isWait);
		}
	}

	// 待ちを終えて保存する（サスペンドのデータも整えてから保存する SuspendIntervalSave を使う）
	private void EndWait()
	{
		SetWait(false);
		SingletonMonoBehaviour<GameManager>.getInstance().SuspendIntervalSave();
	}
}
