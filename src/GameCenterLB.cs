using UnityEngine;
using System.Collections;

public class GameCenterLB : MonoBehaviour{
	bool submitedScore;
	string leaderBoardId = "YOUR_GAMECENTER_LEADERBOARD_ID";

	bool IsInitialized = false;

	/// <summary>
	/// IsInitialized belongs to this instance, so a board made again with its scene subscribes its
	/// own handlers; OnDestroy takes them off.
	/// </summary>
	public void init(){
		if(!IsInitialized) {
			//Subscribe for events
			GameCenterManager.OnScoreSubmitted += OnScoreSubmitted;
			GameCenterManager.OnAuthFinished += OnAuthFinished;
			
			//init game center manager
			GameCenterManager.Init ();
			IsInitialized = true;
		}
	}

	public void ShowLeaderBoard(){
		GameCenterManager.ShowLeaderboard(leaderBoardId);
	}

	public void SetScore(long score){
		GameCenterManager.ReportScore(score, leaderBoardId);
	}

	public void Connect(){
		init ();
		StartCoroutine (ConnectCoroutine());
	}

	/// <summary>
	/// Reports the current stage and waits up to 5 seconds for the submit callback. The board is
	/// shown either way.
	/// </summary>
	IEnumerator ConnectCoroutine(){
		float timeout = 0;
		submitedScore = false;
		SetScore( GameManager._enemyStatus._stageCount );
		while (!submitedScore)
		{
			timeout += Time.deltaTime;
			if (timeout >= 5f) break;
			yield return null;
		}
		
		ShowLeaderBoard ();
	}

	void OnLeaderboardSetsInfoLoaded (ISN_Result res){
	}


	void OnLoaderboardsInfoLoaded (ISN_LoadSetLeaderboardsInfoResult res) {
	}

	void OnScoreSubmitted(GK_LeaderboardResult result) {
		submitedScore = true;
	}
	
	void OnAuthFinished(ISN_Result res) {
		
	}

	void OnDestroy() {
		GameCenterManager.OnScoreSubmitted -= OnScoreSubmitted;
		GameCenterManager.OnAuthFinished -= OnAuthFinished;
	}
}
