/*
 * Starts a normal-mode game from a stage button on the map. OnPlayGame shows a popup for a locked
 * stage; otherwise it reads the stage number from the button label and, depending on hearts and ad
 * readiness, either shows an ad or goes on to PlayReadyProcess. PlayReadyProcess records progress
 * and loads the game scene.
 */
using UnityEngine;

public class ListStageController : MonoBehaviour {
	public GameObject _stage;

	void Start () {
	}
	
	void Update () {
	}

	void OnPlayGame(){
		CSData.playSound("snd_click", 1.0f);

		Log.Write(string.Format("[click]{0}Stage Button",_stage.GetComponent<UILabel>().text));

		// The off sprite marks a locked stage, which opens only the CheckStage popup.
		if(transform.GetComponent<UISprite>().spriteName.Equals("stage_nbg_off")){
			GameObject.Find("Map/UIPanel/Popup/Window").transform.FindChild("CheckStage").gameObject.SetActive(true);
		}else{
			if(_stage.GetComponent<UILabel>().text == string.Empty) return;
			
			// A label that is not numeric makes Convert.ToInt32 throw.
			CSData.currStage = System.Convert.ToInt32(_stage.GetComponent<UILabel>().text);
			
			CSData.nextlevel = CSData.currStage;

			// With more than 1 heart, play starts at once. With 1 or fewer and an ad ready, only
			// the ad is shown and nothing starts here. With no ad ready, hearts are refilled to
			// maxHeart and play starts.
			if(SecurityPlayerPrefs.GetInt("heart",5) > 1 && GameObject.Find("ADManager").GetComponent<LoadAds>().IsReady())
			{
				GameObject.Find("DataManager").SendMessage("updateData");
				GameObject.Find("UI Root/Map").transform.FindChild("UIPanel/Popup/Loading").gameObject.SetActive(true);
				
				PlayReadyProcess();
			}
			else if(GameObject.Find("ADManager").GetComponent<LoadAds>().IsReady())
			{
				GameObject.Find("ADManager").SendMessage("showAdsOnLoaded");	
				GameObject.Find("UI Root/Map").transform.FindChild("UIPanel/Popup/Loading").gameObject.SetActive(true);
			}
			else
			{
				SecurityPlayerPrefs.SetInt("heart",SecurityPlayerPrefs.GetInt("maxHeart",CSData.MAXHEART));
				GameObject.Find("DataManager").SendMessage("updateData");
				GameObject.Find("UI Root/Map").transform.FindChild("UIPanel/Popup/Loading").gameObject.SetActive(true);
				
				PlayReadyProcess();
			}
		}
	}

	void PlayReadyProcess(){
		Log.Write(string.Format("[click]start game: Stage {0}",CSData.nextlevel));
		SecurityPlayerPrefs.SetInt("LastPlayPage",CSData.currStagePage);
		SecurityPlayerPrefs.SetInt("LastPlayTime", System.DateTime.Now.DayOfYear);
		
		// The scene loads on the next frame, so the lines below still run in this one.
		Application.LoadLevel("04_game");
		CSData.currScene = SceneName.GAME;
		CSData.gameMode = GameMode.NORMAL;
		
		if(CSData.adGGOn){
			GameObject.Find("ADManager").SendMessage("OnHideBannerAd");
		}
		
	
		// PlayCount is stored as a string, parsed to a long and incremented; counts of exactly 1
		// and 108 unlock achievements on the current platform.
		SecurityPlayerPrefs.SetString("PlayCount",(System.Convert.ToInt64(SecurityPlayerPrefs.GetString("PlayCount","0"))+1).ToString());

		if(SecurityPlayerPrefs.GetString("PlayCount","0").Equals("1"))
		{
			if(Application.platform == RuntimePlatform.Android){	
				GameObject.Find("GooglePlayGameManager").SendMessage("UnlockAchievement1");
			}else	if(Application.platform == RuntimePlatform.IPhonePlayer){
				GameObject.Find("GameCenterManager").SendMessage("UnlockAchievement1");
				
			}
		}
		else if(SecurityPlayerPrefs.GetString("PlayCount","0").Equals("108")){
			
			if(Application.platform == RuntimePlatform.Android){
				
				GameObject.Find("GooglePlayGameManager").SendMessage("UnlockAchievement5");
			}else	if(Application.platform == RuntimePlatform.IPhonePlayer){
				
				GameObject.Find("GameCenterManager").SendMessage("UnlockAchievement5");
			}
		}
		

		
		CSData.obtainedCoin = 0;
		CSData.obtainedPelmeni = 0;
		CSData.replayCount = 0;
	}
}
