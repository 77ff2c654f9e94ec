/*
 * Keeps one object alive across scene loads and drives scene-level behaviour from CSData.currScene
 * and CSData.prevScene. Update handles the Escape key per scene, closing the front popup or
 * stepping back. Then, on a frame where currScene differs from prevScene, it runs entry work once:
 * ads after leaving TITLE, recorder button visibility, music and the OPENING setup. Most
 * scene-dependent UI work runs in short delayed coroutines that recheck currScene before finding
 * objects by path. OnApplicationPause freezes time and saves a timestamp.
 */
using UnityEngine;
using System.Collections;

public class SceneManager : MonoBehaviour
{
	/// <summary>
	/// Seconds LoadScene waits before moving to the opening scene.
	/// </summary>
	public float limitTime = 1f;

	// Use this for initialization
	void Start ()
	{
		// Surviving Application.LoadLevel keeps the scene tracking and any running coroutines
		// going between scenes.
		DontDestroyOnLoad (transform.gameObject);

		if (Application.platform == RuntimePlatform.Android)
		{
			// Caching both ad kinds at startup lets showChartBoostAD find one ready later; other
			// platforms skip Chartboost here.
			ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
			ChartboostSDK.Chartboost.cacheRewardedVideo(ChartboostSDK.CBLocation.Default);
		}

		// prevScene starts as AD, so the first Update sees a change and runs the INTRO entry.
		CSData.currScene = SceneName.INTRO;
		CSData.prevScene = SceneName.AD;
	}

	void OnEnable()
	{
	}

	/// <summary>
	/// Acts only while still on OPENING and while isDisplayedChartBoost is false. It prefers an
	/// interstitial, then a rewarded video, and with neither cached it starts itself again, polling
	/// every 0.2 s. errMessage is appended on each attempt, polls included.
	/// </summary>
	IEnumerator showChartBoostAD()
	{
		yield return new WaitForSeconds(0.2f);
		
		if (CSData.currScene == SceneName.OPENING && !CSData.isDisplayedChartBoost)
		{
			if (ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.Default)) {
				ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
			}else if (ChartboostSDK.Chartboost.hasRewardedVideo(ChartboostSDK.CBLocation.Default)){
					ChartboostSDK.Chartboost.showRewardedVideo(ChartboostSDK.CBLocation.Default);
			}else{
				StartCoroutine (showChartBoostAD () );
			}

			CSData.errMessage[0] += "ChartBoost EXE";
		}
	}

	void Update()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// Escape does nothing while the network error panel is up.
			if(GameObject.Find ("UI Root_Network/Panel_Network").transform.FindChild ("Error_Network").gameObject.activeSelf){
				return;
			}

			switch (CSData.currScene){
				case SceneName.INTRO:
					Log.Write ("[Intro]Backbutton");
					break;
				
				case SceneName.TITLE:
					Log.Write ("[Title]Backbutton");
					break;
				
				case SceneName.OPENING:
					Log.Write ("[Opening]Backbutton");
					// Acts only while the opening camera is active. Popups close in the order
					// Exit, Lack, Purchase, CrossShockList, Error, and with none open the exit
					// button handler runs.
					if (GameObject.FindGameObjectWithTag ("opening").transform.FindChild("Camera").gameObject.activeSelf)
					{
						if(GameObject.Find ("Opening/UIPanel/Popup/Window").transform.FindChild ("Exit").gameObject.activeSelf){
							GameObject.Find ("Opening/UIPanel/Buttons").SendMessage("OnCloseWindow");
						}else if(GameObject.Find ("Opening/UIPanel/Popup/Window").transform.FindChild ("Lack").gameObject.activeSelf){
							GameObject.Find ("Opening/UIPanel/Buttons").SendMessage("OnCloseLack");
						}else if(GameObject.Find ("Opening/UIPanel/Popup/Window").transform.FindChild ("Purchase").gameObject.activeSelf){
							GameObject.Find ("Opening/UIPanel/Buttons").SendMessage("OnClosePurchase");
						}else if(GameObject.Find ("UI Root/Opening/UIPanel/Popup/Window").transform.FindChild ("CrossShockList").gameObject.activeSelf){
							GameObject.Find ("UI Root/Opening/UIPanel/Popup/Window/CrossShockList").SetActive(false);
						}else if(GameObject.Find ("UI Root/Opening/UIPanel/Popup/Window").transform.FindChild ("Error").gameObject.activeSelf){
							GameObject.Find ("UI Root/Opening/UIPanel/Popup/Window/Error").SetActive(false);
						}else{
							GameObject.Find ("Opening/UIPanel/Buttons").SendMessage("OnClickExitButton");
						}
					}
					break;
				
				case SceneName.MAP:
					Log.Write ("[Map]Backbutton");
					
					// Acts only while the map camera is active. Lack or Purchase close first;
					// otherwise the view returns to the opening by turning every opening-tagged
					// camera on and every map-tagged one off.
					if(GameObject.FindGameObjectWithTag ("map").transform.FindChild("Camera").gameObject.activeSelf)
					{
						if(GameObject.Find ("UI Root/Map/UIPanel/Popup/Window").transform.FindChild ("Lack").gameObject.activeSelf){
							GameObject.Find ("UI Root/Map/UIPanel/Buttons").SendMessage("OnCloseLack");
						}else if(GameObject.Find ("UI Root/Map/UIPanel/Popup/Window").transform.FindChild ("Purchase").gameObject.activeSelf){
							GameObject.Find ("UI Root/Map/UIPanel/Buttons").SendMessage("OnClosePurchase");
						}else{
							GameObject[] openings = GameObject.FindGameObjectsWithTag("opening");
							
							foreach( GameObject opening in openings )
								opening.transform.FindChild("Camera").gameObject.SetActive(true);
							
							GameObject[] maps = GameObject.FindGameObjectsWithTag("map");
							
							foreach( GameObject map in maps )
								map.transform.FindChild("Camera").gameObject.SetActive(false);
							
							if(CSData.adGGOn){
								GameObject.Find ("ADManager").SendMessage("OnHideBannerAd");
							}
							
							// Setting both scenes here lets the change check below run the OPENING
							// entry in this same frame; prevScene MAP is not TITLE, so no
							// interstitial follows.
							CSData.prevScene = SceneName.MAP;
							CSData.currScene = SceneName.OPENING;
						}
					}
					break;
					
				case SceneName.GAME:
					Log.Write ("[Game]Backbutton");
					
					// In GAME the order is: close an exit window, leave from a result or Lack
					// popup unless a map is loading, close an open tutorial, or else prompt to
					// exit.
					if(GameObject.Find ("Panel/Popup/Window").transform.FindChild ("Exit").gameObject.activeSelf)
					{
						GameObject.Find ("Buttons").SendMessage("OnCloseExitWindow");	
					}else if(GameObject.Find ("UI Root/Panel/Popup/Window").transform.FindChild ("Exit_Challenge").gameObject.activeSelf){
						GameObject.Find ("Buttons").SendMessage("OnCloseExitWindow");
					}else if(GameObject.Find ("Panel/Popup/Window").transform.FindChild ("Replay").gameObject.activeSelf 
					         || GameObject.Find ("Panel/Popup/Window").transform.FindChild ("ReplayC").gameObject.activeSelf
					         || GameObject.Find ("Panel/Popup/Window").transform.FindChild ("Lack").gameObject.activeSelf
					         || GameObject.Find ("Panel/Popup/Window").transform.FindChild ("GameOver").gameObject.activeSelf
					         || GameObject.Find ("Panel/Popup/Window").transform.FindChild ("GameOver_Challenge").gameObject.activeSelf){
						if(!GameObject.Find ("LevelManager").GetComponent<LevelController>().isLoadingMap){
							GameObject.Find ("Buttons").SendMessage("OnExitGame");
						}
					}else if(GameObject.Find ("Panel/Tutorial").transform.FindChild ("Tutorial_s01-1").gameObject.activeSelf
					         || GameObject.Find ("Panel/Tutorial").transform.FindChild ("Tutorial_s01-2").gameObject.activeSelf
					         || GameObject.Find ("Panel/Tutorial").transform.FindChild ("Tutorial_s02").gameObject.activeSelf
					         || GameObject.Find ("Panel/Tutorial").transform.FindChild ("Tutorial_s03").gameObject.activeSelf
					         || GameObject.Find ("Panel/Tutorial").transform.FindChild ("Tutorial_s04").gameObject.activeSelf
					         || GameObject.Find ("Panel/Tutorial").transform.FindChild ("Tutorial_s05").gameObject.activeSelf
					         || GameObject.Find ("Panel/Tutorial").transform.FindChild ("Tutorial_s06").gameObject.activeSelf){
						GameObject.Find ("Buttons").SendMessage ("CloseTutorialWindow");
					}else{
						if(GameObject.FindWithTag ("Player") != null && GameObject.FindWithTag ("Player").GetComponent<PlayerMovement>() != null)
						{
							// No exit prompt is shown while the player is dead, nor on the goal,
							// where the player's PlayerMovement has been destroyed.
							if(!GameObject.FindWithTag ("Player").GetComponent<PlayerMovement>().dead){
								GameObject.Find ("Buttons").SendMessage("OnPressExitGame");
							}
						}
					}
					break;
			}
		}

		// Everything below is entry work for a new currScene, and setting prevScene below limits
		// it to one run per change.
		if (CSData.currScene == CSData.prevScene)
		{
			return;
		}
		
		// Leaving TITLE shows an interstitial, Chartboost on Android and OpenClik on iPhone, and
		// later reveals the platform's login button; other platforms only append to errMessage.
		if (CSData.prevScene == SceneName.TITLE)
		{
			if (Application.platform == RuntimePlatform.Android)
			{	
				StartCoroutine(showChartBoostAD());
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				OpenClikManager.instance.Show(OpenClikManager.AdType.InterstitialAd);
			}
			else
			{
				CSData.errMessage[0] += "Opneclick EXE";
			}
			
			if (Application.platform == RuntimePlatform.Android)
			{
				StartCoroutine(showGoogleButtons());
			}else if (Application.platform == RuntimePlatform.IPhonePlayer){
				StartCoroutine(showGameCenterButtons());
			}
		}

		CSData.prevScene = CSData.currScene;
		
		// 리코더 버튼 보이게
		if (CSData.currScene == SceneName.INTRO)
		{
			// The recorder button is fully shown when record mode is on but idle, and nearly
			// invisible at alpha 0.001 while recording; with record mode off it is left alone.
			// OPENING sets it through a delayed coroutine, and AD skips it.
			if (CSData.recordMode && !CSData.recording){
				GameObject.Find("Recorder/Background").GetComponent<UISprite>().alpha = 1f;
			}else if (CSData.recordMode && CSData.recording){
				GameObject.Find("Recorder/Background").GetComponent<UISprite>().alpha = 0.001f;
			}
		}
		else if (CSData.currScene == SceneName.OPENING)
		{
			StartCoroutine(ShowRecorderButton ());
		}
		else if (CSData.currScene != SceneName.AD)
		{
			if (CSData.recordMode && !CSData.recording){
				GameObject.Find("Recorder/Background").GetComponent<UISprite>().alpha = 1f;
			}else if (CSData.recordMode && CSData.recording){
				GameObject.Find("Recorder/Background").GetComponent<UISprite>().alpha = 0.001f;
			}
		}
		
		
		
		switch (CSData.currScene)
		{
		case SceneName.INTRO:
			Log.Write ("[Intro]Enter");
			break;
			
		case SceneName.TITLE:
			Log.Write ("[Title]Enter");

			// Settings load on TITLE entry, so the BGM checks in later scenes read these values.
			CSData.settingInfo.Load ();
		
			if(CSData.settingInfo.BGM){
				Singleton<AudioManager>.Instance.PlayMusic(Vars.soundSource.getSnd("bgm_title"), 1f);
			}
			break;
			
		case SceneName.OPENING:
			Log.Write ("[Opening]Enter");
		
			GameObject.Find("GooglePlayGameManager").SendMessage("LogGoogleScreen", "Main");

			if(CSData.settingInfo.BGM){
				// An existing "Audio: bgm" object means music is already playing, so only its
				// volume changes instead of the track restarting.
				if(GameObject.Find ("Audio: bgm") == null){
					Singleton<AudioManager>.Instance.PlayMusic(Vars.soundSource.getSnd("bgm_title"), 1f);
				}else{
					Singleton<AudioManager>.Instance.SetMusicVolume(1f);
				}
			}

			// Both run delayed: the ad and login buttons after 2 s, the heart cap check after 0.05
			// s.
			OnEnableUnityAds();
			
			StartCoroutine(OnUpdateData());
			break;
			
		case SceneName.MAP:
			Log.Write ("[Map]Enter");
			break;
			
		case SceneName.GAME:
			Log.Write ("[Game]Enter");
			
			// Game music uses 0.5 where TITLE and OPENING use 1.
			if(CSData.settingInfo.BGM){
				if(GameObject.Find ("Audio: bgm") == null){
					Singleton<AudioManager>.Instance.PlayMusic(Vars.soundSource.getSnd("bgm_game"), 0.5f);
				}else{
					Singleton<AudioManager>.Instance.SetMusicVolume(0.5f);
				}
			}
			
			break;				
		}
	}
	
	/// <summary>
	/// After 0.5 s, and only if still on OPENING, shows the Google login button and asks
	/// DataManager to update; showGameCenterButtons does the same with the Game Center button.
	/// </summary>
	IEnumerator showGoogleButtons()
	{
		yield return new WaitForSeconds(0.5f);
		
		if (CSData.currScene == SceneName.OPENING)
		{
			GameObject.Find("UI Root/Opening/UIPanel/Buttons").transform.FindChild("GoogleLogin").gameObject.SetActive(true);
			GameObject.Find("DataManager").SendMessage("updateData");
		}	
	}

	IEnumerator showGameCenterButtons()
	{
		yield return new WaitForSeconds(0.5f);

		if (CSData.currScene == SceneName.OPENING)
		{
			GameObject.Find("UI Root/Opening/UIPanel/Buttons").transform.FindChild("GameCenterLogin").gameObject.SetActive(true);
			GameObject.Find("DataManager").SendMessage("updateData");
		}	
	}
	
	void OnEnableUnityAds()
	{
		StartCoroutine (OnEnableUnityAds_());
	}

	/// <summary>
	/// With 99 or more saved hearts (5 when none is saved), the max button is greyed out: its
	/// sprite is swapped, its collider is turned off so it takes no taps, and its scale tween
	/// stops, on the opening or map panel.
	/// </summary>
	IEnumerator OnUpdateData(){
		yield return new WaitForSeconds (0.05f);
		
		if(SecurityPlayerPrefs.GetInt("heart", 5) >= 99){
			if(CSData.currScene == SceneName.OPENING){
				GameObject.Find ("UI Root/Opening/UIPanel/Top 1/heartBack/max").GetComponent<UISprite>().spriteName = "button_maxplus_off";
				GameObject.Find ("UI Root/Opening/UIPanel/Top 1/heartBack/max").GetComponent<Collider>().enabled = false;
				GameObject.Find ("UI Root/Opening/UIPanel/Top 1/heartBack/max").GetComponent<TweenScale>().enabled = false;
			}else if(CSData.currScene == SceneName.MAP){
				GameObject.Find ("UI Root/Map/UIPanel/Buttons/max").GetComponent<UISprite>().spriteName = "button_maxplus_off";
				GameObject.Find ("UI Root/Map/UIPanel/Buttons/max").GetComponent<Collider>().enabled = false;
				GameObject.Find ("UI Root/Map/UIPanel/Buttons/max").GetComponent<TweenScale>().enabled = false;
			}
		}
	}
	
	/// <summary>
	/// After 2 s on OPENING, asks the buttons to check the ad. When the player is already signed
	/// in, it swaps the login button for the signed-in one: Google Play on Android, Game Center on
	/// iPhone.
	/// </summary>
	IEnumerator OnEnableUnityAds_()
	{
		yield return new WaitForSeconds(2);
		
		if (CSData.currScene == SceneName.OPENING)
		{
			GameObject.Find ("UI Root/Opening/UIPanel/Buttons").SendMessage ("OnCheckShowingAD");
			
			if (Application.platform == RuntimePlatform.Android)
			{
				if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
				{
					GameObject.Find("UI Root/Opening/UIPanel/Buttons").transform.FindChild("GoogleLogin").gameObject.SetActive(false);
					GameObject.Find("UI Root/Opening/UIPanel/Buttons").transform.FindChild("Google").gameObject.SetActive(true);
				}
			}else if (Application.platform == RuntimePlatform.IPhonePlayer){
				if (Social.localUser.authenticated) {
					GameObject.Find("UI Root/Opening/UIPanel/Buttons").transform.FindChild("GameCenterLogin").gameObject.SetActive(false);
					GameObject.Find("UI Root/Opening/UIPanel/Buttons").transform.FindChild("GameCenter").gameObject.SetActive(true);
				}
			}
		}
	}
	
	/// <summary>
	/// Marks the Unity ad as showing. On OPENING it also hides the Earn button and, when adGGOn is
	/// set, asks for the banner 0.5 s later.
	/// </summary>
	IEnumerator OnDisableUnityAds_()
	{
		yield return new WaitForSeconds(0.5f);
		
		CSData.ISShowingUnityAD = true;
		
		if (CSData.currScene == SceneName.OPENING)
		{
			GameObject.Find("Opening/UIPanel/Buttons").transform.FindChild("Earn").gameObject.SetActive(false);
			
			if (CSData.adGGOn)
			{
				StartCoroutine(DelayShowAD("OnShowBannerAd"));
			}
		}
	}
	
	void OnDisableUnityAds()
	{
		StartCoroutine(OnDisableUnityAds_());
	}
	
	IEnumerator DelayShowAD(string adName)
	{
		yield return new WaitForSeconds(0.5f);
		
		GameObject.Find ("ADManager").SendMessage (adName);
	}

	/// <summary>
	/// Uses the same 0.5 s delay as OnDisableUnityAds_, but asks ADManager for the top banner.
	/// </summary>
	void DelayShowAD_()
	{
		StartCoroutine(DelayShowAD("OnShowBannerTopAd"));
	}
	
	/// <summary>
	/// currScene is set before LoadLevel, so the first Update that sees the change runs the OPENING
	/// entry.
	/// </summary>
	IEnumerator LoadScene()
	{
		yield return new WaitForSeconds(limitTime);

		GameObject.Find("GooglePlayGameManager").SendMessage("LogGoogleScreen", "Title");

		CSData.currScene = SceneName.OPENING;
		Application.LoadLevel("03_opening");
	}

	void OnApplicationPause(bool pause)
	{
		if(pause)
		{
			Log.Write("[APP] pause game.");
			//현재 게임 시간을 0으로 셋팅하여 일시정지.
			
			Time.timeScale = 0;
			
			// Stores the pause time in seconds since 1970 (UTC), as the resume's heart recharge reads it.
			SecurityPlayerPrefs.SetInt ("LastPlayTime", (int)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc)).TotalSeconds);
		}
		else
		{
			// Resuming always sets timeScale to 1, so any other value it held before the pause is
			// not restored.
			Time.timeScale = 1;
			Log.Write("[APP] restart game.");
		}
	}

	/// <summary>
	/// After 0.2 s, applies the same recorder alpha rule to both the opening and map recorder
	/// buttons.
	/// </summary>
	IEnumerator ShowRecorderButton()
	{
		yield return new WaitForSeconds(0.2f);
		

		if (CSData.recordMode && !CSData.recording){
			GameObject.Find("UI Root/Opening/UIPanel/Buttons/Recorder").transform.FindChild ("Background").GetComponent<UISprite>().alpha = 1f;
			GameObject.Find("Map/UIPanel/Buttons/Recorder").transform.FindChild ("Background").GetComponent<UISprite>().alpha = 1f;
		}else if (CSData.recordMode && CSData.recording){
			GameObject.Find("Opening/UIPanel/Buttons/Recorder").transform.FindChild ("Background").GetComponent<UISprite>().alpha = 0.001f;
			GameObject.Find("Map/UIPanel/Buttons/Recorder").transform.FindChild ("Background").GetComponent<UISprite>().alpha = 0.001f;
		}
	}
}
