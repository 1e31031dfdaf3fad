// Stand-ins for the native plugin classes: billing (AndroidInAppPurchaseManager), Play Games
// (GooglePlayConnection, GooglePlayManager), Game Center (GameCenterManager) and PreviewScreenUtil.
// The store connects and answers every purchase unpaid; its inventory holds no purchase unless a
// test's own call puts one there. The sign-in services connect when asked, keep each submitted
// score, raise the submitted event and print the board when asked to show it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T current;

	public static T Instance
	{
		get
		{
			if (current == null)
			{
				current = FindObjectOfType<T>() ?? new GameObject(typeof(T).Name).AddComponent<T>();
				DontDestroyOnLoad(current.gameObject);
			}
			return current;
		}
	}
	public static T instance { get { return Instance; } }
	public static bool IsDestroyed { get { return current == null; } }
}

public class GooglePurchaseTemplate
{
	public string SKU;
}

public class BillingResult
{
	public bool isSuccess { get; private set; }
	public GooglePurchaseTemplate purchase { get; private set; }
	public BillingResult(bool isSuccess, GooglePurchaseTemplate purchase) { this.isSuccess = isSuccess; this.purchase = purchase; }
}

public class AndroidInventory
{
	readonly HashSet<string> purchased = new HashSet<string>();
	public bool IsProductPurchased(string SKU) { return purchased.Contains(SKU); }
	/// <summary>For a test's own call only: marks a product paid.</summary>
	public void AddPurchase(string SKU) { purchased.Add(SKU); }
	internal bool Remove(string SKU) { return purchased.Remove(SKU); }
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
	public static event Action<BillingResult> ActionProductPurchased;
	public static event Action<BillingResult> ActionProductConsumed;
	public static event Action<BillingResult> ActionBillingSetupFinished;
	public static event Action<BillingResult> ActionRetrieveProducsFinished;

	readonly List<string> products = new List<string>();
	public AndroidInventory inventory { get; } = new AndroidInventory();
	public bool IsConnected { get; private set; }

	public void AddProduct(string SKU) { if (!products.Contains(SKU)) products.Add(SKU); }

	public void LoadStore()
	{
		IsConnected = true;
		ActionBillingSetupFinished?.Invoke(new BillingResult(true, null));
	}

	public void RetrieveProducDetails() { ActionRetrieveProducsFinished?.Invoke(new BillingResult(IsConnected, null)); }

	public void Purchase(string SKU)
	{
		// Answers inside the call, where Google Play billing answers later, after its purchase
		// dialog.
		ActionProductPurchased?.Invoke(new BillingResult(false, new GooglePurchaseTemplate { SKU = SKU }));
	}

	public void Consume(string SKU)
	{
		ActionProductConsumed?.Invoke(new BillingResult(inventory.Remove(SKU), new GooglePurchaseTemplate { SKU = SKU }));
	}
}

/// <summary>The boards of both sign-in stand-ins: every submitted score, printed best first.</summary>
static class LocalLeaderboard
{
	static readonly Dictionary<string, List<long>> boards = new Dictionary<string, List<long>>();

	public static void Submit(string id, long score)
	{
		if (!boards.ContainsKey(id)) boards[id] = new List<long>();
		boards[id].Add(score);
	}

	public static void Show(string id)
	{
		List<long> scores = boards.ContainsKey(id) ? boards[id] : new List<long>();
		Debug.Log("Leaderboard " + id + ": " + string.Join(", ", scores.OrderByDescending(s => s)));
	}
}

public enum GPConnectionState { STATE_UNCONFIGURED, STATE_CONNECTED, STATE_DISCONNECTED, STATE_CONNECTING }

public class GooglePlayConnectionResult { }

public class GP_LeaderboardResult { }

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
	public static event Action ActionPlayerConnected;
	public static event Action ActionPlayerDisconnected;
	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;
	public static GPConnectionState State { get; private set; } = GPConnectionState.STATE_DISCONNECTED;

	public void Connect()
	{
		// Connects inside the call with no sign-in, where Play Games answers later.
		State = GPConnectionState.STATE_CONNECTED;
		ActionPlayerConnected?.Invoke();
		ActionConnectionResultReceived?.Invoke(new GooglePlayConnectionResult());
	}
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	public static event Action<GP_LeaderboardResult> ActionScoreSubmited;

	public void SubmitScoreById(string leaderboardId, long score)
	{
		LocalLeaderboard.Submit(leaderboardId, score);
		ActionScoreSubmited?.Invoke(new GP_LeaderboardResult());
	}

	public void ShowLeaderBoardById(string leaderboardId) { LocalLeaderboard.Show(leaderboardId); }
}

public class ISN_Result { }

public class GK_LeaderboardResult : ISN_Result { }
public class ISN_LoadSetLeaderboardsInfoResult : ISN_Result { }

public static class GameCenterManager
{
	public static event Action<GK_LeaderboardResult> OnScoreSubmitted;
	public static event Action<ISN_Result> OnAuthFinished;
	public static void Init()
	{
		OnAuthFinished?.Invoke(new ISN_Result());
	}

	public static void ReportScore(long score, string leaderboardId)
	{
		LocalLeaderboard.Submit(leaderboardId, score);
		OnScoreSubmitted?.Invoke(new GK_LeaderboardResult());
	}

	public static void ShowLeaderboard(string leaderboardId) { LocalLeaderboard.Show(leaderboardId); }
}

public static class PreviewScreenUtil
{
	/// <summary>The object's screen rectangle: its RectTransform size times its scale, around its position.</summary>
	public static Rect getObjectBounds(GameObject go)
	{
		RectTransform rect = go.transform as RectTransform;
		Vector2 size = rect != null ? rect.sizeDelta : Vector2.zero;
		Vector3 scale = go.transform.lossyScale, p = go.transform.position;
		float w = size.x * scale.x, h = size.y * scale.y;
		return new Rect(p.x - w / 2f, p.y - h / 2f, w, h);
	}
}
