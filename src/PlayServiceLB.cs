/*
 * Connects to Google Play Games, submits the current stage count to one leaderboard and then shows
 * that leaderboard. Connect subscribes the event handlers once per instance. The coroutine then
 * waits up to five seconds for a connection and up to five more seconds for the score callback to
 * set SubmitedScore.
 */
using UnityEngine;
using System.Collections;

public class PlayServiceLB : MonoBehaviour {
	
	const string LEADERBOARD_ID = "YOUR_PLAY_LEADERBOARD_ID";
	/// <summary>
	/// Stops repeated Connect calls from adding the handlers again. OnDestroy resets it.
	/// </summary>
	private bool ListnersAdded = false;
	bool SubmitedScore = false;

	public void init()
	{
		if(!ListnersAdded) {
			GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;
			GooglePlayConnection.ActionPlayerDisconnected += OnPlayerDisconnected;
			GooglePlayConnection.ActionConnectionResultReceived +=	OnConnectionResult;
			GooglePlayManager.ActionScoreSubmited += OnScoreSubmitted;
			ListnersAdded = true;
		}
	}

	public void showLeaderBoard()
	{
		GooglePlayManager.Instance.ShowLeaderBoardById (LEADERBOARD_ID);
	}
	
	public void Connect()
	{
		init ();
		StartCoroutine (ConnectCoroutine());
	}
		

	

	IEnumerator ConnectCoroutine(){
		float timeout = 0;

		// If already connected, the handler is called directly and no new connection is requested.
		if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
			OnPlayerConnected ();
		} else {
			GooglePlayConnection.Instance.Connect();
		}

		while (GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED)
		{
			timeout += Time.deltaTime;
			if (timeout >= 5f) break;
			yield return null;
		}

		// timeout stays below 5 only when the loop ended because a connection was made. After a
		// timeout nothing is submitted or shown.
		if(timeout < 5f) {
			SubmitedScore = false;
			SubmitScore( GameManager._enemyStatus._stageCount );
			timeout = 0f;
			while (!SubmitedScore)
			{
				timeout += Time.deltaTime;
				if (timeout >= 5f) break;
				yield return null;
			}
			// The leaderboard opens even if no submit callback arrived within five seconds.
			showLeaderBoard ();
		}
	}

	void SubmitScore(int stage) {
		GooglePlayManager.instance.SubmitScoreById(LEADERBOARD_ID, stage);
	}
	
	
	static void OnPlayerDisconnected() {
		//很不幸，那傢伙跑出連線狀態 :(
	}
	
	void OnPlayerConnected() {
		//當玩家啥時候登進來
	}
	
	void OnConnectionResult(GooglePlayConnectionResult result) {
	}

	void OnScoreSubmitted(GP_LeaderboardResult result) {
		SubmitedScore = true;
	}

	
	void OnDestroy() {
		if(!GooglePlayConnection.IsDestroyed) {
			GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
			GooglePlayConnection.ActionPlayerDisconnected -= OnPlayerDisconnected;
			GooglePlayConnection.ActionConnectionResultReceived -= OnConnectionResult;
		}
		if(!GooglePlayManager.IsDestroyed) {
			GooglePlayManager.ActionScoreSubmited -= OnScoreSubmitted;
		}
		
		ListnersAdded = false;
	}
	
}
