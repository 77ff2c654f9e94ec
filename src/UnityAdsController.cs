/*
 * Initializes Unity Ads in test mode on Awake and persists across scenes. ShowAd tries the
 * "rewardedVideoZone" placement, falls back to "defaultZone", and otherwise leaves the game
 * through the Buttons object's OnExitGame. The result callback grants 3 hearts and restarts the
 * current stage when the ad finishes. A skipped or failed ad also exits.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System;
using System.Collections;

public class UnityAdsController : MonoBehaviour {
	
	[SerializeField]
	private string gameID = "YOUR_UNITY_ADS_GAME_ID"; 

	void Awake()
	{
		Advertisement.Initialize(gameID, true);
	}

	void Start () {
		GameObject.DontDestroyOnLoad(this.gameObject);
	}

	IEnumerator ShowAdWhenReady (string zone = "")
	{
		// An empty zone becomes null, which tells IsReady and Show to use the default placement.
		if (string.Equals(zone, string.Empty)) zone = null;
		ShowOptions options = new ShowOptions();
		options.resultCallback = AdCallbackHandler;

		// Polls once per frame until the ad is ready, with no timeout.
		while (!Advertisement.IsReady(zone)) {
			yield return null;
		}

		Advertisement.Show(zone, options);
	
	}
	
	private void ShowAdWhenLoad(string zone = "")
	{
		if (string.Equals(zone, string.Empty)) zone = null;
		ShowOptions options = new ShowOptions();
		options.resultCallback = AdCallbackHandler;
		
		if (Advertisement.IsReady(zone)) 
		{
			Advertisement.Show(zone, options);
		} 
		else if (Advertisement.IsReady("defaultZone"))
		{
			// Implement any backup ad logic you would like happen here
			Advertisement.Show("defaultZone",options);
		}
		else {
			Log.Write("Ad Failed. heart +5... Goto Title");
			GameObject.Find("Buttons").SendMessage("OnExitGame");
		}
		
	}

	private void AdCallbackHandler (ShowResult result) {
		switch (result) {
			
		case ShowResult.Finished:
			// Reward player
			Log.Write("Ad finished. Rewarding player.heart +3..replay current stage.");
			// With no stored heart value, 5 is used as the base, giving 8.
			SecurityPlayerPrefs.SetInt("heart",SecurityPlayerPrefs.GetInt("heart",5) + 3);
			GameObject.Find("DataManager").SendMessage("updateData");
			GameObject.Find ("UI Root/Panel/Popup/Window").transform.FindChild ("Replay").gameObject.SetActive(false);
			// The current stage object is destroyed before LevelController.init rebuilds the
			// level.
			Destroy(GameObject.Find ("Stage"+CSData.nextlevel));
			GameObject.Find("LevelManager").GetComponent<LevelController>().init();
			GameObject.Find ("UI Root/Camera").transform.localPosition = Vector3.zero;
		break;
			
		case ShowResult.Skipped:
			// Do not reward player
			Log.Write("Ad skipped. heart +5...Goto Title");
			GameObject.Find("Buttons").SendMessage("OnExitGame");
				
		break;
			
		case ShowResult.Failed:
			Log.Write("Ad Failed. heart +5... Goto Title");
			GameObject.Find("Buttons").SendMessage("OnExitGame");
				
		break;
		}

	}


	IEnumerator waitTime(){
		
		yield return new WaitForSeconds(0.5f);
		// Runs after half a second of scaled time, which never elapses while timeScale is 0.
		GameObject.Find ("UI Root/Camera").transform.position = Vector3.zero;
	}

	void ShowAd(){
		ShowAdWhenLoad("rewardedVideoZone");

	}

	IEnumerator WaitForAd() {
		float currentTimeScale = Time.timeScale;
		// Game time is frozen while the ad plays, and the previous scale is restored afterwards.
		// The first yield waits one frame before isShowing is checked.
		Time.timeScale = 0f;
		
		yield return null;
		
		while (Advertisement.isShowing)
			yield return null;
		
		Time.timeScale = currentTimeScale;
	}

}
