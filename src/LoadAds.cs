using UnityEngine;
using UnityEngine.Advertisements;
using System;

/// <summary>
/// The rewarded ad of the ad manager ("ADManager"), beside UnityAdsController. showAdsOnLoaded
/// shows the ad and then continues the flow that asked for it; checkDate starts the daily ad
/// counters again on a new server day.
/// </summary>
public class LoadAds : MonoBehaviour
{
	const string zone = "rewardedVideoZone";

	public bool IsReady()
	{
		return Advertisement.IsReady(zone);
	}

	/// <summary>
	/// The scene and the flags are read when the ad is asked for, since the flow that asked waits
	/// for the result.
	/// </summary>
	void showAdsOnLoaded()
	{
		SceneName scene = CSData.currScene;
		bool challenge = CSData.isADForPlayingChallengeGame;
		if(scene == SceneName.GAME)
		{
			CSData.IsShowingUnityADOnGame = true;
		}
		Log.Write(string.Format("[AD] show rewarded ad, scene:{0}", scene));

		ShowOptions options = new ShowOptions();
		options.resultCallback = (ShowResult result) => onAdResult(result, scene, challenge);
		Advertisement.Show(zone, options);
	}

	void onAdResult(ShowResult result, SceneName scene, bool challenge)
	{
		Log.Write(string.Format("[AD] result:{0}, scene:{1}", result, scene));
		if(result == ShowResult.Finished)
		{
			countAd(scene);
		}

		switch(scene)
		{
		case SceneName.OPENING:
			// The Earn button moved the opening camera aside for the ad.
			GameObject.Find("UI Root/Opening/Camera").transform.localPosition = Vector3.zero;
			GameObject.Find("SceneManager").SendMessage("OnDisableUnityAds");
			break;

		case SceneName.MAP:
			if(result == ShowResult.Finished)
			{
				SecurityPlayerPrefs.SetInt("heart", SecurityPlayerPrefs.GetInt("heart", 5) + 3);
			}
			if(challenge)
			{
				CSData.isADForPlayingChallengeGame = false;
				if(result == ShowResult.Finished)
				{
					GameObject.Find("UI Root/Opening/UIPanel/Buttons").SendMessage("ReadyPlayChallengeGame");
					break;
				}
			}
			else if(result == ShowResult.Finished)
			{
				// The stage button of CSData.nextlevel starts the stage, as it does without an ad.
				int page = (CSData.nextlevel - 1) / 12 + 1;
				int slot = (CSData.nextlevel - 1) % 12 + 1;
				GameObject.Find("Page" + page.ToString("00")).transform.FindChild("List_Stage" + slot.ToString("00")).SendMessage("PlayReadyProcess");
				break;
			}
			GameObject.Find("UI Root/Map").transform.FindChild("UIPanel/Popup/Loading").gameObject.SetActive(false);
			break;

		case SceneName.GAME:
			// UnityAdsController's handler replays the stage with 3 hearts and refreshes the data
			// itself, or leaves the game, whose scene is then on its way out.
			SendMessage("AdCallbackHandler", result);
			return;

		case SceneName.MAP_EDIT:
			if(result == ShowResult.Finished)
			{
				GameObject.Find("MapEditorPanel/SideMenu").SendMessage("ReadyUpload");
			}
			break;

		case SceneName.MAP_STORE:
		case SceneName.MAP_SHARE:
			if(result == ShowResult.Finished)
			{
				SecurityPlayerPrefs.SetInt("heart", SecurityPlayerPrefs.GetInt("heart", 5) + 3);
			}
			if(scene == SceneName.MAP_STORE)
			{
				// The store's Play asked for the ad (one heart left): a finished one starts the
				// shared play, as the stage map's case starts the stage.
				if(result == ShowResult.Finished)
				{
					GameObject.Find("UI Root/MapStorePanel/Buttons").SendMessage("ShareMapPlayProcess");
				}
			}
			else if(CSData.gameState == GameState.GameOver || result != ShowResult.Finished)
			{
				// Leaving the shared play, or a replay whose ad was skipped or failed: back to the
				// store.
				Time.timeScale = 1f;
				GameObject.Find("UI Root_Top").transform.FindChild("Camera").gameObject.SetActive(false);
				GameObject.Find("Stage").GetComponent<MapEditorStageController>().GotoMapStore(GameMode.SHARE_PLAY);
			}
			else
			{
				GameObject.Find("UI Root_Result/Popup").SendMessage("ReplayProcess");
			}
			break;
		}
		GameObject.Find("DataManager").SendMessage("updateData");
	}

	/// <summary>
	/// ADCount counts every finished ad of the day, ADCountMain those of the opening and
	/// ADCountMap those of the map editor.
	/// </summary>
	void countAd(SceneName scene)
	{
		SecurityPlayerPrefs.SetInt("ADCount", SecurityPlayerPrefs.GetInt("ADCount", 0) + 1);
		if(scene == SceneName.OPENING)
		{
			SecurityPlayerPrefs.SetInt("ADCountMain", SecurityPlayerPrefs.GetInt("ADCountMain", 0) + 1);
		}
		else if(scene == SceneName.MAP_EDIT)
		{
			SecurityPlayerPrefs.SetInt("ADCountMap", SecurityPlayerPrefs.GetInt("ADCountMap", 0) + 1);
		}
	}

	/// <summary>
	/// Sent by TimeServerController after it has read the server time. The first check only
	/// remembers the day.
	/// </summary>
	void checkDate()
	{
		string today = TimeServerController.currTime.ToString("yyyy-MM-dd");
		string checkedDay = SecurityPlayerPrefs.GetString("ADCheckDate", string.Empty);
		if(checkedDay.Length > 0 && string.CompareOrdinal(today, checkedDay) > 0)
		{
			SecurityPlayerPrefs.SetInt("ADCount", 0);
			SecurityPlayerPrefs.SetInt("ADCountMain", 0);
			SecurityPlayerPrefs.SetInt("ADCountMap", 0);
			Log.Write(string.Format("[AD] new day {0}: ad counts reset", today));
		}
		if(checkedDay != today)
		{
			SecurityPlayerPrefs.SetString("ADCheckDate", today);
		}
	}
}
