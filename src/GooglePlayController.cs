/*
 * Connects the game to Google Play Games and Google Analytics on Android. A coroutine restarts
 * itself every second to poll the connection state. When the state changes, it swaps the opening
 * screen's login button for the signed-in button or back. isGoogleLogin is the state the poll and
 * the buttons share, so a swap happens only on a change. The other methods submit scores, show
 * leaderboards and achievements, and send screen and event logs. Unlocking an achievement also
 * adds points to a locally stored running total and submits that total.
 */
using UnityEngine;
using System;
using System.Collections;

public class GooglePlayController : MonoBehaviour 
{
	/// <summary>
	/// True once the poll has shown the signed-in button; the poll sets it back to false when it
	/// shows the login button again.
	/// </summary>
	private bool isGoogleLogin;
	
	private string 	ACHIEVEMENT1_ID = "YOUR_ACHIEVEMENT1_ID",
					ACHIEVEMENT2_ID = "YOUR_ACHIEVEMENT2_ID",
					ACHIEVEMENT3_ID = "YOUR_ACHIEVEMENT3_ID",
					ACHIEVEMENT4_ID = "YOUR_ACHIEVEMENT4_ID",
					ACHIEVEMENT5_ID = "YOUR_ACHIEVEMENT5_ID";

	private string LEADERBOARD_ID = "YOUR_LEADERBOARD_ID",
					LEADERBOARD2_ID = "YOUR_LEADERBOARD2_ID",
					TRACKING_ID = "YOUR_TRACKING_ID";
	
	void Start () 
	{	
		// Kept across scene loads so the poll keeps running; polling only ever starts on Android.
		DontDestroyOnLoad(this.gameObject);
		
		if(Application.platform == RuntimePlatform.Android) {
			StartCoroutine(checkConnectState(1.0f));
		}
	}
	
	void 	Update () 
	{
		
	}
	
	/// <summary>
	/// Waits delay seconds and acts only while the opening scene's panel exists, then starts a
	/// fresh copy of itself, so it polls once a second for the object's whole life.
	/// </summary>
	IEnumerator checkConnectState(float delay) 
	{	
		yield return new WaitForSeconds(delay);
		
		if(CSData.currScene == SceneName.OPENING && GameObject.Find("UI Root/Opening/UIPanel") != null) {
			if(isGoogleLogin == false && GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
				GameObject.Find("UI Root/Opening/UIPanel/Buttons").transform.FindChild("GoogleLogin").gameObject.SetActive(false);
				GameObject.Find("UI Root/Opening/UIPanel/Buttons").transform.FindChild("Google").gameObject.SetActive(true);
				isGoogleLogin = true;
				
			} else if(isGoogleLogin == true && GooglePlayConnection.state == GPConnectionState.STATE_DISCONNECTED || isGoogleLogin == false) {
				// Reached when isGoogleLogin is false and the first branch did not run, or when a
				// shown sign-in has dropped to disconnected (&& binds before ||); the buttons are
				// reset only while the panel itself is active.
				if(GameObject.Find("UI Root").transform.FindChild("Opening/UIPanel").gameObject.activeSelf == true) {
					GameObject.Find("UI Root/Opening/UIPanel/Buttons").transform.FindChild("GoogleLogin").gameObject.SetActive(true);
					GameObject.Find("UI Root/Opening/UIPanel/Buttons").transform.FindChild("Google").gameObject.SetActive(false);
					isGoogleLogin = false;
				}
			}
		}
		
		StartCoroutine(checkConnectState(1.0f));
	}
	
	
	
	
	void GoogleLogin() {
		if(Application.platform == RuntimePlatform.Android) {
			GooglePlayConnection.instance.connect();
			
			// Marks the first login attempt once; later calls leave the stored 100 untouched.
			if(SecurityPlayerPrefs.GetInt("isFistGoogleLogin", 0) < 1) {
				SecurityPlayerPrefs.SetInt("isFistGoogleLogin", 100);
			}
			
		}
	}
	
	/// <summary>
	/// Keeps a cumulative score in preferences and submits the total, not the increment: with 40
	/// stored, a call with 30 stores and submits 70.
	/// </summary>
	void SubmitLeaderboard(int score) 
	{
		score = SecurityPlayerPrefs.GetInt("Score", 0) + score;
		SecurityPlayerPrefs.SetInt("Score", score);
		
		GooglePlayManager.instance.SubmitScoreById(LEADERBOARD_ID, score);
	}
	
	void ShowLeaderboard() {
		CSData.playSound("snd_click", 1f);
		
		Log.Write("[click]Leaderboard");
		
		GooglePlayManager.instance.LoadLeaderBoards();
		GooglePlayManager.instance.ShowLeaderBoardById(LEADERBOARD_ID);
	}
	
	/// <summary>
	/// Clears the remote board and the local total, so later submissions restart from zero.
	/// </summary>
	void ResetLeaderboard() {
		GooglePlayManager.instance.ResetLeaderBoard(LEADERBOARD_ID);
		SecurityPlayerPrefs.SetInt("Score", 0);
	}
	
	/// <summary>
	/// Submits score as given, with no local accumulation.
	/// </summary>
	void SubmitChallengeLeaderboard(int score)
	{
		GooglePlayManager.instance.SubmitScoreById(LEADERBOARD2_ID, score);
	}
	
	void ShowLeaderboard2() {
		CSData.playSound("snd_click", 1f);
		
		Log.Write("[click]Leaderboard2");
		
		GooglePlayManager.instance.LoadLeaderBoards();
		GooglePlayManager.instance.ShowLeaderBoardById(LEADERBOARD2_ID);
	}
	
		
	void ShowAchievement() {
		CSData.playSound("snd_click", 1f);
		
		Log.Write("[click]AchievementButton");
		
		GooglePlayManager.instance.LoadAchievements();
		GooglePlayManager.instance.ShowAchievementsUI();
		
		
	}
	
	/// <summary>
	/// Each unlock also adds its points to the cumulative total, and calling it again adds them
	/// again.
	/// </summary>
	void UnlockAchievement1() {
		GooglePlayManager.instance.UnlockAchievementById(ACHIEVEMENT1_ID);
		SubmitLeaderboard(10);
				
	}
	
	void UnlockAchievement2() {
		GooglePlayManager.instance.UnlockAchievementById(ACHIEVEMENT2_ID);
		SubmitLeaderboard(30);
	}
	
	void UnlockAchievement3() {
		GooglePlayManager.instance.UnlockAchievementById(ACHIEVEMENT3_ID);
		SubmitLeaderboard(50);
	}
	
	void UnlockAchievement4() {
		GooglePlayManager.instance.UnlockAchievementById(ACHIEVEMENT4_ID);
		SubmitLeaderboard(100);
	}
	
	void UnlockAchievement5() {
		GooglePlayManager.instance.UnlockAchievementById(ACHIEVEMENT5_ID);
		SubmitLeaderboard(150);
	}
	
	void ResetAchievement() {
		GooglePlayManager.instance.ResetAllAchievements();
	}
	
	void GoogleSetTrackerID() {

	}
	
	void LogGoogleScreen(string scName) {
		if(Application.platform == RuntimePlatform.Android) {
			AndroidGoogleAnalytics.instance.SendView(scName);
			Log.Write("[LogGoogleScreen]"+scName);
		}
	}
	
	void LogGoogleEvent(string text) {
		if(Application.platform == RuntimePlatform.Android) {
			// text must split into at least three comma-separated parts, passed in order with a
			// value of 1, as in "menu,tap,start"; with fewer parts the indexing throws
			// IndexOutOfRangeException.
			string[] logData = text.Split(',');
			AndroidGoogleAnalytics.instance.SendEvent(logData[0], logData[1], logData[2], 1);
			Log.Write("[LogGoogleEvent]"+text);
		}
	}
	
}
