/*
 * Connects the game to Game Center through Unity's Social API, acting only on the iPhone player
 * for login, leaderboard display and achievement unlocks. Start keeps the object across scenes and
 * begins a one-second polling loop that, while the opening screen is shown, swaps its
 * GameCenterLogin and GameCenter buttons to match the local user's authentication. A successful
 * authentication stores isFistGameCenterLogin as 100 in SecurityPlayerPrefs, and HeartController
 * reads that value on later launches to log in again. Score and progress reports are sent only for
 * an authenticated user, and their callbacks just log the outcome.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public class GameCenterController : MonoBehaviour {

	/// <summary>
	/// Native function linked into the iOS build; ShowLeaderboard2 calls it only on the iPhone
	/// player and only for an authenticated user.
	/// </summary>
	[DllImport ("__Internal")]
	private static extern void _showLeaderboard();
	private static UnityEngine.SocialPlatforms.ILeaderboard m_Leaderboard;
	private string achievementID01 = "YOUR_ACHIEVEMENT_ID_01";
	private string achievementID02 = "YOUR_ACHIEVEMENT_ID_02";
	private string achievementID03 = "YOUR_ACHIEVEMENT_ID_03";
	private string achievementID04 = "YOUR_ACHIEVEMENT_ID_04";
	private string achievementID05 = "YOUR_ACHIEVEMENT_ID_05";
	
	private string LEADERBOARD2_ID = "YOUR_LEADERBOARD_ID";
	/// <summary>
	/// Records whether checkConnectState last showed the GameCenter button, the state it compares
	/// with Social.localUser.authenticated.
	/// </summary>
	private bool isGameCenterLogin;
	
	// Use this for initialization
	void Start () {
		
		DontDestroyOnLoad (this.gameObject);
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			StartCoroutine (checkConnectState(1f));
		}
	}

	public void GameCenterLogin(){
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			Social.localUser.Authenticate (HandleAuthenticated);
		}
	}
	
	IEnumerator checkConnectState(float delay){
		yield return new WaitForSeconds (delay);
		// Buttons are touched only in the OPENING scene and only while the opening panel can be
		// found.
		if (CSData.currScene == SceneName.OPENING && GameObject.Find ("UI Root/Opening/UIPanel") != null) {
			if(!isGameCenterLogin && Social.localUser.authenticated)
			{
				GameObject.Find ("UI Root/Opening/UIPanel/Buttons").transform.FindChild ("GameCenterLogin").gameObject.SetActive (false);
				GameObject.Find ("UI Root/Opening/UIPanel/Buttons").transform.FindChild ("GameCenter").gameObject.SetActive (true);
				isGameCenterLogin = true;
			}
			else if(isGameCenterLogin && !Social.localUser.authenticated || !isGameCenterLogin)
			{
				if(GameObject.Find ("UI Root").transform.FindChild ("Opening/UIPanel").gameObject.activeSelf)
				{
					GameObject.Find ("UI Root/Opening/UIPanel/Buttons").transform.FindChild ("GameCenterLogin").gameObject.SetActive (true);
					GameObject.Find ("UI Root/Opening/UIPanel/Buttons").transform.FindChild ("GameCenter").gameObject.SetActive (false);
					isGameCenterLogin = false;
				}
			}
		} 
		// Restarts itself after another second whatever happened above, so polling lasts as long
		// as this object exists; each run starts the next and then ends.
		StartCoroutine (checkConnectState (1f));
	}
	
	void HandleAuthenticated(bool success){
		if(success){
			// Only the first successful login writes 100; HeartController auto-logs in on later
			// starts when this value is above 1.
			if(SecurityPlayerPrefs.GetInt("isFistGameCenterLogin", 0) < 1)
			{
				SecurityPlayerPrefs.SetInt("isFistGameCenterLogin", 100);
			}
		}
	}
	
	void HandleFriendsLoaded(bool success){
		foreach(UnityEngine.SocialPlatforms.IUserProfile friend in Social.localUser.friends){
			Debug.Log ("* friend=" + friend.ToString());
		}
	}
	
	void HandleScoresLoaded(UnityEngine.SocialPlatforms.IScore[] scores){
		foreach(UnityEngine.SocialPlatforms.IScore score in scores){
			Debug.Log ("* scores=" + score.ToString());
		}
	}
	
	void HandleAchievementsLoaded(UnityEngine.SocialPlatforms.IAchievement[] achievements){
		foreach(UnityEngine.SocialPlatforms.IAchievement achievement in achievements){
			Debug.Log ("* achievement=" + achievement.ToString());
		}
	}
	
	void HandleAchievementDescriptionsLoaded(UnityEngine.SocialPlatforms.IAchievementDescription[] achievementDescriptions){
		foreach(UnityEngine.SocialPlatforms.IAchievementDescription achievementDescription in achievementDescriptions){
			Debug.Log ("* achievement=" + achievementDescription.ToString());
		}
	}


	/// <summary>
	/// Handles the progress reported.
	/// </summary>
	/// <param name="success">If set to <c>true</c> success.</param>
	void HandleProgressReported(bool success){
		
		Debug.Log ("***HandleProgressReported:" + success);
	}
	
	/// <summary>
	/// Handles the score reported.
	/// </summary>
	/// <param name="success">If set to <c>true</c> success.</param>
	public void HandleScoreReported(bool success){
		Debug.Log ("*** HandleScoreReported:success=" + success);
	}

	/// <summary>
	/// チャレンジランキングページに
	/// </summary>
	public void ShowLeaderboard2()
	{
		// The click sound and log entry happen on every platform, before the platform and login
		// checks.
		CSData.playSound ("snd_click", 1f);
		Log.Write ("[click]LeaderboardButton");
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			if (Social.localUser.authenticated) {
				_showLeaderboard ();
			}
		}
	}
	
	/// <summary>
	/// ランキング記録
	/// </summary>
	public void ReportScore (string leaderboardId, long score)
	{
		if (Social.localUser.authenticated) {
			// Sends nothing for an unauthenticated user, and has no platform check of its own,
			// unlike the public wrappers that call it.
			Social.ReportScore (score, leaderboardId, HandleScoreReported);
		}
	}
	
	/// <summary>
	/// Submits Challenge Leaderboard.
	/// </summary>
	public void SubmitChallengeLeaderboard (int score)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			// The int score widens to long here; ReportScore still drops it if the user is not
			// authenticated.
			ReportScore (LEADERBOARD2_ID, score);
		}	
	}



	/// <summary>
	/// Show GameCenter Achievement
	/// </summary>
	public void ShowAchievement()
	{
		CSData.playSound ("snd_click", 1f);
		Log.Write ("[click]AchievementButton");
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			if (Social.localUser.authenticated) {
				Social.ShowAchievementsUI ();
			}
		}
	}


	/// <summary>
	/// Reports the progress.
	/// </summary>
	/// <param name="achievementid">Achievementid.</param>
	/// <param name="progress">Progress.</param>
	public void ReportProgress (string achievementid, double progress)
	{
		if (Social.localUser.authenticated) {
			// Unity's Social API takes progress as a percentage from 0 to 100, so the
			// UnlockAchievement methods pass 100 to complete an achievement.
			Social.ReportProgress (achievementid, progress, HandleProgressReported);
		}
	}


	/// <summary>
	/// Each UnlockAchievement method reports full progress for one stored achievement ID, on the
	/// iPhone player only.
	/// </summary>
	public void UnlockAchievement1(){
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			ReportProgress (achievementID01, 100);
		}
	}
	public void UnlockAchievement2(){
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			ReportProgress (achievementID02, 100);
		}
	}
	public void UnlockAchievement3(){
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			ReportProgress (achievementID03, 100);
		}
	}
	public void UnlockAchievement4(){
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			ReportProgress (achievementID04, 100);
		}
	}
	public void UnlockAchievement5(){
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			ReportProgress (achievementID05, 100);
		}	
	}



}
