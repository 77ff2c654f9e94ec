/*
 * Routes every button press in the opening, map, game and tutorial screens to a handler, picked by
 * an integer button id in OnBtnMsg. The handlers toggle NGUI windows and cameras and load scenes.
 * They also spend coins and hearts through SecurityPlayerPrefs and ask other managers for work by
 * name with SendMessage. All shared state lives in static CSData fields such as currScene,
 * gameMode, nextlevel and currStagePage, which later handlers read to choose which window path to
 * touch. Windows that pause play set Time.timeScale to 0, and the matching close handler sets it
 * back to 1. Many close handlers end with OnCheckShowingAD to decide between the Earn button and
 * the banner ad.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ButtonController : MonoBehaviour {

	/// <summary>
	/// Maps each button id to one action. The ids fall into groups that match the screens their
	/// handlers touch: 1–31 for the opening and map screens, 101–116 for the in-game panel, 201 for
	/// the tutorial, and 300–305 for map paging and popups. An id with no case falls through the
	/// switch and does nothing.
	/// </summary>
	void OnBtnMsg(int btn_id){
		switch (btn_id) {
		case 1:
			OnPressPlay ();
			break;
		case 2:
			OnSetSound();
			break;
		case 3:
			OnSetBGM();
			break;
		case 4:
			OnInfo();
			break;
		case 5:
			OnPressOption();
			break;
		case 6:
			OnRecord();
			break;
		case 7:
			OnClickExitButton();
			break;
		case 8:
			OnDie();
			break;
		case 9:
			OnExitApp();
			break;
		case 10:
			OnCloseWindow();
			break;
		case 11:
			OnCloseInfo();
			break;
		case 12:
			OnPurchase();
			break;
		case 13:
			OnPurchaseOK();
			break;
		case 14:
			OnClosePurchase();
			break;
		case 15:
			OnCloseLack();
			break;
        case 16:
            OnColseLimitHeart();
            break;
        case 17:
            // The Earn button is hidden before the ad starts, so it cannot be pressed again while
            // the ad runs. OnCheckShowingAD turns it back on later if another ad is allowed.
            GameObject.Find ("UI Root/Opening/UIPanel/Buttons").transform.FindChild ("Earn").gameObject.SetActive (false);
            OnShowAds();
            break;
        case 18:
            // Login, achievements and leaderboard go to a different manager object on each
            // platform. On any platform other than Android or iPhone these cases do nothing.
            if (Application.platform == RuntimePlatform.Android) {
                GameObject.Find ("GooglePlayGameManager").SendMessage ("GoogleLogin");
            } else if (Application.platform == RuntimePlatform.IPhonePlayer) {
                GameObject.Find ("GameCenterManager").SendMessage ("GameCenterLogin");
            }
            break;
        case 19:
            if (Application.platform == RuntimePlatform.Android) {
                GameObject.Find ("GooglePlayGameManager").SendMessage ("ShowAchievement");
            } else if (Application.platform == RuntimePlatform.IPhonePlayer) {
                GameObject.Find ("GameCenterManager").SendMessage ("ShowAchievement");
            }
            break;
        case 20:
            if (Application.platform == RuntimePlatform.Android) {
                GameObject.Find ("GooglePlayGameManager").SendMessage ("ShowLeaderboard2");
            } else if (Application.platform == RuntimePlatform.IPhonePlayer) {
                GameObject.Find ("GameCenterManager").SendMessage ("ShowLeaderboard2");
            }
            break;
        case 21:
            // The plus menu's open and close animation belongs to HotweenManager. This class only
            // forwards the request by message name.
            GameObject.Find ("HotweenManager").SendMessage ("OpenPlusMenu");
            break;
        case 22:
            GameObject.Find ("HotweenManager").SendMessage ("ClosePlusMenu");
            break;
        case 23:
            // Ids 23–25 pass the stage number the item starts at, not a price. OnClickPlusItem
            // picks the coin cost from that number.
            OnClickPlusItem (5);
            break;
        case 24:
            OnClickPlusItem (15);
            break;
        case 25:
            OnClickPlusItem (30);
            break;
        case 26:
            OnClosePlusWindow ();
            break;
        case 27:
            PlayChallengeGame ();
            break;
        case 28:
            ShowCrossShockList ();
            break;
        case 29:
            CSData.playSound ("snd_click");
            Log.Write ("[click]Event1ButtonOK");
			// Closes the CrossShock list and clears its generated rows, so the next time the list
			// opens it starts with no leftover entries.
			Transform wrapContent = GameObject.Find ("UI Root/Opening/UIPanel/Popup/Window/CrossShockList/Vertical/Scroll View/UIWrap Content").transform;
            GameObject.Find ("UI Root/Opening/UIPanel/Popup/Window/CrossShockList").SetActive (false);
            // Counting up with GetChild(i) while destroying is valid here because Unity's Destroy
            // takes effect at the end of the frame. childCount and the child indices stay the same
            // for the whole loop.
            for (int i = 0; i < wrapContent.childCount; i++)
            {
                Destroy(wrapContent.GetChild(i).gameObject);
            }
            OnCheckShowingAD ();
            break;
        case 30:
            CloseError ();
            break;
        case 31:
            OnClickMapStore ();
            break;
        case 101:
            OnLeftPress ();
            break;
        case 102:
            OnRightPress ();
            break;
        case 103:
            OnRecord ();
            break;
        case 104:
            // The exit window is ignored while LevelController reports a map is still loading.
            // This keeps the game from pausing in the middle of building a stage.
            if (GameObject.Find ("LevelManager").GetComponent<LevelController> ().isLoadingMap == false)
            {
                OnPressExitGame();
            }
            break;
        case 105:
            OnBack ();
            break;
        case 106:
            OnNext ();
            break;
        case 107:
            OnReplay (false);
            break;
        case 108:
            // Both exit variants are hidden whatever the mode, so neither is left on screen when
            // OnExitGame loads the opening scene.
            GameObject.Find ("UI Root/Panel/Popup/Window").transform.FindChild ("Exit").gameObject.SetActive (false);
            GameObject.Find ("UI Root/Panel/Popup/Window").transform.FindChild ("Exit_Challenge").gameObject.SetActive (false);
            OnExitGame ();
            break;
        case 109:
            OnCloseExitWindow ();
            break;
        case 110:
            OnShowAds ();
            break;
        case 111:
            GameObject.Find ("UI Root/Panel/Popup/Window").transform.FindChild ("Replay").gameObject.SetActive (false);
            OnExitGame ();
            break;
        case 112:
            OnOKReplayCWindow ();
            break;
        case 113:
        case 114:
            OnExitGame ();
            break;
        case 115:
            GameObject.Find ("UI Root/Panel/Popup/Window").transform.FindChild ("GameOver").gameObject.SetActive (false);
            GameObject.Find ("UI Root/Panel/Popup/Window").transform.FindChild ("GameOver_Challenge").gameObject.SetActive (false);
            OnExitGame ();
            break;
        case 116:
            // The replay button's sprite name carries the choice made earlier in OnPressExitGame.
            // button_replay1 replays with a reset and costs one heart. button_replay2 only starts
            // an ad and does not replay here. button_replay3 replays with a reset for free.
            if(GameObject.Find ("UI Root/Panel/Popup/Window").transform.FindChild ("Exit/Button/ReplayButton/Background").GetComponent<UISprite>().spriteName.Equals("button_replay1"))
            {
                OnReplay(true);
                // A heart is spent only on this path. The default of 5 applies when no stored
                // value exists, and updateData refreshes the heart display.
                SecurityPlayerPrefs.SetInt ("heart", SecurityPlayerPrefs.GetInt ("heart", 5) - 1);
                GameObject.Find("DataManager").SendMessage("updateData");
            }
            else if(GameObject.Find ("UI Root/Panel/Popup/Window").transform.FindChild ("Exit/Button/ReplayButton/Background").GetComponent<UISprite>().spriteName.Equals("button_replay2"))
            {
                // The replay for this choice is not started here. Only the ad request is sent.
                GameObject.Find("ADManager").SendMessage("showAdsOnLoaded");
            }
            else if(GameObject.Find ("UI Root/Panel/Popup/Window").transform.FindChild ("Exit/Button/ReplayButton/Background").GetComponent<UISprite>().spriteName.Equals("button_replay3"))
            {
                OnReplay(true);
            }
            // The exit window is closed, time is restored and the top banner is hidden for all
            // three sprite choices, including when none of the names matched.
            OnCloseExitWindow ();
            break;
        case 201:
            CloseTutorialWindow ();
            break;
        case 300:
            OnNextStage ();
            break;
        case 301:
            OnPrevStage ();
            break;
        case 302:
            OnPressExit ();
            break;
        case 303:
            // Ids 303 and 304 share one handler, which uses the id to pick which popup under this
            // object's parent to hide.
            closeWindow(btn_id);
            break;
        case 304:
            closeWindow(btn_id);
            break;
        case 305:
            GetBonusGold ();
            break;
		}
	}

	void Start () {
	
	}

    /// <summary>
    /// 녹화버튼에 대한 처리.
    /// </summary>
    void OnRecord()
    {
        // Recording only toggles when CSData.recordMode is on. Otherwise the press plays the click
        // sound and writes the log line only.
        CSData.playSound ("snd_click");
        Log.Write (string.Format ("[click]RecordButton\nrecordMode:{0}", CSData.recordMode));
        // CSData.recording flips between true and false. The recorder button's alpha shows the
        // state: 0.001 while recording and 1 when stopped.
        if (CSData.recordMode) {
            if (CSData.recording == false) {
                CSData.recording = true;
                // The opening scene holds both the opening and the map UI, so both recorder
                // buttons are updated there. Other scenes have a single Recorder object.
                if (Application.loadedLevelName == "03_opening") {
                    GameObject.Find ("Opening/UIPanel/Buttons/Recorder/Background").GetComponent<UISprite> ().alpha = 0.001f;
                    GameObject.Find ("Map/UIPanel/Buttons/Recorder/Background").GetComponent<UISprite> ().alpha = 0.001f;
                } else {
                    GameObject.Find ("Recorder/Background").GetComponent<UISprite> ().alpha = 0.001f;
                }
                Log.Write ("Start Recording");
            } else {
                CSData.recording = false;
                if (Application.loadedLevelName == "03_opening") {
                    GameObject.Find ("Opening/UIPanel/Buttons/Recorder/Background").GetComponent<UISprite> ().alpha = 1f;
                    GameObject.Find ("Map/UIPanel/Buttons/Recorder/Background").GetComponent<UISprite> ().alpha = 1f;
                } else {
                    GameObject.Find ("Recorder/Background").GetComponent<UISprite> ().alpha = 1f;
                }
                Log.Write ("Stop Recording");
            }
        }
    }

    /// <summary>
    /// Lack Coin에 대한 창을 닫는다.
    /// </summary>
    void OnClosePlusWindow()
    {
        CSData.playSound ("snd_click");
        Log.Write("[click]CloseLackCoinWindow");
        // Undoes the pause that OnClickPlusItem sets when coins are short, then re-evaluates the
        // Earn button and the banner.
        Time.timeScale = 1;
        GameObject.Find("Opening/UIPanel/Popup/Window").transform.FindChild("LackCoin").gameObject.SetActive(false);
        OnCheckShowingAD ();
    }

    /// <summary>
    /// 맵 상점에 Item의 팔기 처리
    /// </summary>
    /// <param name="stage">Stage.</param>
    void OnClickPlusItem(int stage)
    {
        // Any other stage value matches no case, so only the click sound and the log line happen.
        CSData.playSound ("snd_click");
        Log.Write(string.Format("[click]OnClickPlus : Item{0}", stage));
        switch (stage) {
        // The 5, 15 and 30 options charge 100, 250 and 750 coins and start the stage with their
        // own number. When coins are short, the game is paused and the LackCoin
        // window is shown instead.
        case 5:
            if (CSData.checkGold(100)) {
                CSData.calculateCoin(false, 100);
                GameObject.Find("DataManager").SendMessage("updateData");
                _OnPressPlay(stage);
            } else {
                // Time stays paused until OnClosePlusWindow sets timeScale back to 1.
                Time.timeScale = 0f;
                GameObject.Find("Opening/UIPanel/Popup/Window").transform.FindChild("LackCoin").gameObject.SetActive(true);
            }
            break;
        case 15:
            if (CSData.checkGold(250)) {
                CSData.calculateCoin(false, 250);
                GameObject.Find("DataManager").SendMessage("updateData");
                _OnPressPlay(stage);
            } else {
                Time.timeScale = 0f;
                GameObject.Find("Opening/UIPanel/Popup/Window").transform.FindChild("LackCoin").gameObject.SetActive(true);
            }
            break;
        case 30:
            if (CSData.checkGold(750)) {
                CSData.calculateCoin(false, 750);
                GameObject.Find("DataManager").SendMessage("updateData");
                _OnPressPlay(stage);
            } else {
                Time.timeScale = 0f;
                GameObject.Find("Opening/UIPanel/Popup/Window").transform.FindChild("LackCoin").gameObject.SetActive(true);
            }
            break;
        }
    }

    /// <summary>
    /// 맵 -> 오프닝씬 이동
    /// </summary>
    void OnPressExit()
    {
        CSData.playSound ("snd_click");
        Log.Write("[click]BackButton(map->opening)");
        // The opening and map screens share one scene. Switching between them means turning on the
        // Camera child of every object tagged opening and turning off every camera tagged map.
        // OnPressPlay does the reverse.
        GameObject[] opening_objs = GameObject.FindGameObjectsWithTag ("opening");
        foreach (GameObject objs in opening_objs) {
            objs.transform.FindChild ("Camera").gameObject.SetActive (true);
        }
        GameObject[] maps_objs = GameObject.FindGameObjectsWithTag ("map");
        foreach (GameObject objs in maps_objs) {
            objs.transform.FindChild ("Camera").gameObject.SetActive (false);
        }
        // currScene must be updated here because the purchase, limit and lack handlers use it to
        // pick between the Opening and Map window paths.
        CSData.currScene = SceneName.OPENING;
        GameObject.Find ("DataManager").SendMessage ("updateData");

        // The banner is hidden on the opening screen, and OnPressPlay shows it again on the map.
        if(CSData.adGGOn){
            GameObject.Find("ADManager").SendMessage("OnHideBannerAd");
        }
    }

    /// <summary>
    ///  창 닫기
    /// </summary>
    void OnCloseWindow()
    {
        CSData.playSound ("snd_click");
        // Clears the pause set by OnClickExitButton. In the GAME scene the mode picks which exit
        // window to hide. A mode other than CLEAR or CHALLENGE hides nothing.
        Time.timeScale = 1;
        if (CSData.currScene == SceneName.OPENING) {
            GameObject.Find ("Opening/UIPanel/Popup/Window").transform.FindChild ("Exit").gameObject.SetActive (false);
        } else if (CSData.currScene == SceneName.GAME) {
            if (CSData.gameMode == GameMode.CLEAR) {
                GameObject.Find ("Opening/UIPanel/Popup/Window").transform.FindChild ("Exit").gameObject.SetActive (false);
            } else if (CSData.gameMode == GameMode.CHALLENGE) {
                GameObject.Find ("Opening/UIPanel/Popup/Window").transform.FindChild ("Exit_Challenge").gameObject.SetActive (false);
            }
        }
        OnCheckShowingAD ();
    }

    /// <summary>
    /// Exit버튼을 누른 경우
    /// </summary>
    void OnClickExitButton()
    {
        CSData.playSound ("snd_click");
        // The opening screen's exit confirmation pauses time until OnCloseWindow closes it.
        Time.timeScale = 0.0f;
        GameObject.Find("Opening/UIPanel/Popup/Window").transform.FindChild("Exit").gameObject.SetActive(true);
        if(CSData.adGGOn){
            GameObject.Find("ADManager").SendMessage("OnHideBannerAd");
        }
    }

    void OnShowEarnWindow()
    {
        OnShowAds ();
    }

    /// <summary>
    /// Stage 게임화면으로 이동 처리
    /// </summary>
    /// <param name="stage">Stage.</param>
    void _OnPressPlay(int stage)
    {
        // Starts a normal stage from the map store. Both currStage and nextlevel are set to the
        // chosen stage because other code reads nextlevel to build and find the stage.
        CSData.playSound ("snd_click");
        Log.Write("[click]PlayButton");
        CSData.currStage = stage;
        CSData.nextlevel = CSData.currStage;
        CSData.IsShowingUnityADOnGame = false;
        Log.Write(string.Format("[click]start game: Stage {0}", CSData.nextlevel));

        if (CSData.adGGOn)
        {
            GameObject.Find("ADManager").SendMessage("OnHideBannerAd");
        }

        // LastPlayTime stores only the day of the year, a number from 1 to 366. The year is not
        // kept.
        SecurityPlayerPrefs.SetInt ("LastPlayTime", DateTime.Now.DayOfYear);

        // The CSData fields set after LoadLevel are static. They are still in place when the game
        // scene reads them.
        Application.LoadLevel("04_game");
        CSData.currScene = SceneName.GAME;
        CSData.gameMode = GameMode.NORMAL;

        // PlayCount is kept as a decimal string, parsed to a long and written back plus one. For
        // example, "7" is stored as "8".
        SecurityPlayerPrefs.SetString("PlayCount", (Convert.ToInt64(SecurityPlayerPrefs.GetString("PlayCount", "0")) + 1).ToString());
        // The count is read back after the write. Achievement 1 unlocks on the first play and
        // achievement 5 on the 108th, on Android or iPhone only.
        if (SecurityPlayerPrefs.GetString("PlayCount", "0").Equals("1"))
        {
            if (Application.platform == RuntimePlatform.Android) {
                GameObject.Find ("GooglePlayGameManager").SendMessage ("UnlockAchievement1");
            } else if (Application.platform == RuntimePlatform.IPhonePlayer) {
                GameObject.Find ("GameCenterManager").SendMessage ("UnlockAchievement1");
            }
        }
        else if (SecurityPlayerPrefs.GetString("PlayCount", "0").Equals("108"))
        {
            if (Application.platform == RuntimePlatform.Android) {
                GameObject.Find ("GooglePlayGameManager").SendMessage ("UnlockAchievement5");
            } else if (Application.platform == RuntimePlatform.IPhonePlayer) {
                GameObject.Find ("GameCenterManager").SendMessage ("UnlockAchievement5");
            }
        }
    }

    // 맵 화면으로 이동
    void OnPressPlay()
    {
        // Switches from the opening to the map screen, then rebuilds all nine stage pages from
        // saved progress before showing them.
        CSData.playSound ("snd_click");
        Log.Write("[click]PlayButton");

        if (CSData.adGGOn)
        {
            GameObject.Find("ADManager").SendMessage("OnShowBannerAd");
        }

        // Camera switch by tag, the reverse of OnPressExit.
        GameObject[] maps_objs = GameObject.FindGameObjectsWithTag("map");
        foreach (GameObject objs in maps_objs)
        {
            objs.transform.FindChild("Camera").gameObject.SetActive(true);
        }
        GameObject[] opening_objs = GameObject.FindGameObjectsWithTag("opening");
        foreach (GameObject objs in opening_objs)
        {
            objs.transform.FindChild("Camera").gameObject.SetActive(false);
        }

        // StarScore is a comma-separated list with one entry per stage. Index 0 is stage 1. The
        // fourth character of each entry, at index 3, is read as that stage's star count.
        string[] score = SecurityPlayerPrefs.GetString ("StarScore", CSData.defaultScore).Split(',');
        // In test mode PlayStage is forced to 108 and saved, which later treats every stage as
        // reached when the pages are rebuilt.
        if (CSData.testMode) {
            SecurityPlayerPrefs.SetInt("PlayStage", 108);
            CSData.lastStage = 108;
        }
        // Mathf.Min with one argument returns that argument, so this is PlayStage / 12 + 1 with
        // integer division. For example, PlayStage 30 gives page 3, and PlayStage 24 also gives
        // page 3.
        CSData.playStagePage = Mathf.Min (SecurityPlayerPrefs.GetInt ("PlayStage", 1) / 12) + 1;

        for (int i = 1; i <= 9; i++)
        {
            // Pages before the current one are placed at x −1600, the current page at 0, and later
            // pages at +1600. This lays them out for the page-slide messages sent by OnNextStage
            // and OnPrevStage.
            if (CSData.currStagePage < i)
            {
                GameObject.Find("Page" + i.ToString("00")).transform.localPosition = new Vector3(1600.0f, 0, 0);
            }
            else if (CSData.currStagePage == i)
            {
                GameObject.Find("Page" + i.ToString("00")).transform.localPosition = new Vector3(0, 0, 0);
            }
            else
            {
                GameObject.Find("Page" + i.ToString("00")).transform.localPosition = new Vector3(-1600.0f, 0, 0);
            }

            // Every page before the reached page is filled completely: all 12 slots are lit,
            // numbered (j + (i−1)·12) and given their stars. For example, page 2, slot 5 shows
            // stage 17 and reads score index 16.
            if (i < CSData.playStagePage)
            {
                for (int j = 1; j <= 12; j++)
                {
                    GameObject.Find("Page" + i.ToString("00")).transform.FindChild("List_Stage" + j.ToString("00")).GetComponent<UISprite>().spriteName = "stage_nbg_on";
                    GameObject.Find("Page" + i.ToString("00")).transform.FindChild("List_Stage" + j.ToString("00")).FindChild("Stage").GetComponent<UILabel>().text = (j + ((i-1) * 12)).ToString();
                    GameObject.Find("Page" + i.ToString("00")).transform.FindChild("List_Stage" + j.ToString("00")).FindChild("Stage").GetComponent<UILabel>().effectColor = new Color32(255, 255, 255, 255);
                    GameObject.Find("Page" + i.ToString("00")).transform.FindChild("List_Stage" + j.ToString("00")).FindChild("Stage").GetComponent<UILabel>().color = new Color32(168, 37, 41, 255);
                    GameObject.Find("Page" + i.ToString("00")).transform.FindChild("List_Stage" + j.ToString("00")).FindChild("Star").gameObject.SetActive(true);
                    GameObject.Find("Page" + i.ToString("00")).transform.FindChild("List_Stage" + j.ToString("00")).FindChild("Star").FindChild("Hole").gameObject.SetActive(true);
                    // The star count is parsed from a single digit. It turns on that many
                    // children, Star01 and up, so a 3 turns on Star01 to Star03.
                    for (int k = 0; k < Convert.ToInt32(score[j -1 + ((i-1) * 12)].Substring(3, 1)); k++)
                    {
                        GameObject.Find("Page" + i.ToString("00")).transform.FindChild("List_Stage" + j.ToString("00")).FindChild("Star").FindChild("Star" + (k + 1).ToString("00")).gameObject.SetActive(true);
                    }
                }
            }
            else if (i == CSData.playStagePage)
            {
                // Only the first PlayStage % 12 slots of the reached page are lit. For example,
                // PlayStage 30 lights slots 1–6 of page 3. When PlayStage is a multiple of 12 the
                // result is 0, and nothing on that page is lit.
                int stageOnPage = SecurityPlayerPrefs.GetInt("PlayStage", 1) % 12;
                for (int j = 0; j < stageOnPage; j++)
                {
                    GameObject.Find("Page" + i.ToString("00")).transform.FindChild("List_Stage" + (j + 1).ToString("00")).GetComponent<UISprite>().spriteName = "stage_nbg_on";
                    GameObject.Find("Page" + i.ToString("00")).transform.FindChild("List_Stage" + (j + 1).ToString("00")).FindChild("Stage").GetComponent<UILabel>().text = ((j + 1) + ((i - 1) * 12)).ToString();
                    
                    // The last lit slot, when its star digit is "0", gets the reversed colours
                    // (white text, red outline) and shows no stars. This marks the stage reached
                    // but not yet cleared.
                    if (j == (stageOnPage - 1) && score[j + ((i - 1) * 12)].Substring(3,1).Equals("0")){
                        GameObject.Find("Page" + i.ToString("00")).transform.FindChild("List_Stage" + (j + 1).ToString("00")).FindChild("Stage").GetComponent<UILabel>().effectColor = new Color32(168, 37, 41, 255);
                        GameObject.Find("Page" + i.ToString("00")).transform.FindChild("List_Stage" + (j + 1).ToString("00")).FindChild("Stage").GetComponent<UILabel>().color = new Color32(255, 255, 255, 255);
                    }
                    else { 
                        GameObject.Find("Page" + i.ToString("00")).transform.FindChild("List_Stage" + (j + 1).ToString("00")).FindChild("Stage").GetComponent<UILabel>().effectColor = new Color32(255, 255, 255, 255);
                        GameObject.Find("Page" + i.ToString("00")).transform.FindChild("List_Stage" + (j + 1).ToString("00")).FindChild("Stage").GetComponent<UILabel>().color = new Color32(168, 37, 41, 255);
                        GameObject.Find("Page" + i.ToString("00")).transform.FindChild("List_Stage" + (j + 1).ToString("00")).FindChild("Star").gameObject.SetActive(true);
                        GameObject.Find("Page" + i.ToString("00")).transform.FindChild("List_Stage" + (j + 1).ToString("00")).FindChild("Star").FindChild("Hole").gameObject.SetActive(true);
                        for (int k = 0; k < Convert.ToInt32(score[j + ((i - 1) * 12)].Substring(3, 1)); k++)
                        {
                            GameObject.Find("Page" + i.ToString("00")).transform.FindChild("List_Stage" + (j + 1).ToString("00")).FindChild("Star").FindChild("Star" + (k + 1).ToString("00")).gameObject.SetActive(true);
                        }
                    }
                }
            }
        }
        // The Next and Prev buttons follow the current page. Page 9 hides Next and page 1 hides
        // Prev.
        if (CSData.currStagePage == 9)
        {
            GameObject.Find("Map/UIPanel/Buttons").transform.FindChild("Next").gameObject.SetActive(false);
            GameObject.Find("Map/UIPanel/Buttons").transform.FindChild("Prev").gameObject.SetActive(true);
        }
        else if (CSData.currStagePage == 1)
        {
            GameObject.Find("Map/UIPanel/Buttons").transform.FindChild("Next").gameObject.SetActive(true);
            GameObject.Find("Map/UIPanel/Buttons").transform.FindChild("Prev").gameObject.SetActive(false);
        }
        else
        {
            GameObject.Find("Map/UIPanel/Buttons").transform.FindChild("Next").gameObject.SetActive(true);
            GameObject.Find("Map/UIPanel/Buttons").transform.FindChild("Prev").gameObject.SetActive(true);
        }

        // The page label always shows the current page out of a fixed total of 9.
        GameObject.Find("Page").GetComponent<UILabel>().text = CSData.currStagePage + "/9";

        // The star gauge recalculates for the map screen. currScene is set to MAP only after the
        // pages are built.
        GameObject.Find("UI Root/Map/UIPanel/SubPanel/StarGauge").SendMessage("UpdateGaugeData");

        CSData.currScene = SceneName.MAP;

        GameObject.Find("DataManager").SendMessage("updateData");
    }

    /// <summary>
    /// Challenge Game
    /// </summary>
    void ReadyPlayChallengeGame()
    {
        // Sets up a challenge run. It always starts from stage 1 with a fresh death count, play
        // time and a single challenge heart, then loads the game scene.
        if(CSData.adGGOn){
            GameObject.Find("ADManager").SendMessage("OnHideBannerAd");
        }
        CSData.currStage = 1;
        CSData.nextlevel = CSData.currStage;
        CSData.IsShowingUnityADOnGame = false;
        SecurityPlayerPrefs.SetInt ("LastPlayTime", DateTime.Now.DayOfYear);
        CSData.currScene = SceneName.GAME;
        CSData.gameMode = GameMode.CHALLENGE;
        // PlayChallengeCount uses the same string-counter pattern as PlayCount.
        SecurityPlayerPrefs.SetString("PlayChallengeCount", (Convert.ToInt64(SecurityPlayerPrefs.GetString("PlayChallengeCount","0")) + 1).ToString());
        CSData.ChallengeDeadTimes = 0;
        CSData.challengeHeart = 1;
        CSData.ChallengePlayTime = 0;
        Application.LoadLevel("04_game");
    }

    void PlayChallengeGame()
    {
        CSData.playSound ("snd_click");
        Log.Write(string.Format("[click]start challenge game: Stage {0}", CSData.nextlevel));
        // Playing directly needs both a heart and a ready ad. With a positive heart count but no
        // ad ready, control goes to the last branch and the hearts are refilled.
        if (SecurityPlayerPrefs.GetInt ("heart", 5) > 0 && GameObject.Find("ADManager").GetComponent<LoadAds>().IsReady()) {
            GameObject.Find("DataManager").SendMessage("updateData");
            GameObject.Find ("UI Root/Map").transform.FindChild ("UIPanel/Popup/Loading").gameObject.SetActive (true);
            ReadyPlayChallengeGame ();
        } else if (GameObject.Find("ADManager").GetComponent<LoadAds>().IsReady()) {
            CSData.isADForPlayingChallengeGame = true;
            GameObject.Find("ADManager").SendMessage("showAdsOnLoaded");
            GameObject.Find ("UI Root/Map").transform.FindChild ("UIPanel/Popup/Loading").gameObject.SetActive (true);
        } else {
            // When no ad is ready, the hearts are refilled to maxHeart (or CSData.MAXHEART when it
            // is unset) and the challenge starts anyway.
            SecurityPlayerPrefs.SetInt("heart", SecurityPlayerPrefs.GetInt("maxHeart", CSData.MAXHEART));
            GameObject.Find("DataManager").SendMessage("updateData");
            GameObject.Find ("UI Root/Map").transform.FindChild ("UIPanel/Popup/Loading").gameObject.SetActive (true);
            ReadyPlayChallengeGame ();
        }
    }

    /// <summary>
    /// Event1에 대해 CrossShock list를 보여준다.
    /// </summary>
    void ShowCrossShockList()
    {
        CSData.playSound ("snd_click");
        Log.Write("[click]Event1Button");
        
		if(CSData.adGGOn){
            GameObject.Find("ADManager").SendMessage("OnHideBannerAd");
        }

		// An empty AdList shows the Error window instead. Its text is CSData.CrossShockResult, or
		// "Loading Fail" when that string is empty.
		if (GameObject.Find ("CrossShockManager").GetComponent<csCrossShock> ().AdList.Count < 1) {
            Log.Write (string.Format("CrossShockAdLisdt Load Fail : {0}", CSData.CrossShockResult));
			GameObject.Find ("Opening/UIPanel/Popup/Window").transform.FindChild ("Error").gameObject.SetActive (true);
			GameObject.Find ("Opening/UIPanel/Popup/Window/Error/Text").GetComponent<UILabel> ().text = CSData.CrossShockResult.Length > 0 ? CSData.CrossShockResult : "Loading Fail";
		} else {
			GameObject.Find ("UI Root/Opening/UIPanel/Popup/Window").transform.FindChild ("CrossShockList").gameObject.SetActive (true);
		}
    }

    // Option버튼
    void OnPressOption()
    {
        // The options panel reacts to pressOption itself. This handler only forwards the press.
        GameObject.Find("Option").SendMessage("pressOption");
    }

    // 사운드설정
    void OnSetSound()
    {
        Log.Write(string.Format("[click]SoundButton\ncurrentSoundOn:{0}", CSData.settingInfo.Sound));
        // Flips the stored sound flag and swaps both sprites to match. The setting is then saved,
        // so it persists.
        if (CSData.settingInfo.Sound)
        {
            CSData.settingInfo.Sound = false;
            GameObject.Find("Sound/background").GetComponent<UISprite>().spriteName = "button_cf";
            GameObject.Find("Sound/background/ico").GetComponent<UISprite>().spriteName = "button_fx_off";
        }
        else
        {
            CSData.settingInfo.Sound = true;
            GameObject.Find("Sound/background").GetComponent<UISprite>().spriteName = "button_c";
            GameObject.Find("Sound/background/ico").GetComponent<UISprite>().spriteName = "button_fx_on";
        }
        // Unlike OnSetBGM, the click sound here is requested after the flag has already changed.
        CSData.playSound ("snd_click");
        CSData.settingInfo.Save();
        Log.Write(string.Format("changedSoundOn:{0}", CSData.settingInfo.Sound));
    }

    void OnSetBGM()
    {
        CSData.playSound ("snd_click");
        Log.Write(string.Format("[click]BGMButton\nBGM:{0}", CSData.settingInfo.BGM));
        if (CSData.settingInfo.BGM)
        {
            CSData.settingInfo.BGM = false;
            GameObject.Find("Music/background").GetComponent<UISprite>().spriteName = "button_cf";
            GameObject.Find("Music/background/ico").GetComponent<UISprite>().spriteName = "button_bgm_off";
            // Turning BGM off stops the music at once. Turning it on restarts the title track at
            // volume 1.0, whichever scene is loaded.
            Singleton<AudioManager>.Instance.StopMusic();
        }
        else
        {
            CSData.settingInfo.BGM = true;
            GameObject.Find("Music/background").GetComponent<UISprite>().spriteName = "button_c";
            GameObject.Find("Music/background/ico").GetComponent<UISprite>().spriteName = "button_bgm_on";
            Singleton<AudioManager>.Instance.PlayMusic(Vars.soundSource.getSnd("bgm_title"), 1.0f);
        }
        CSData.settingInfo.Save();
        Log.Write(string.Format("changedBGM:{0}", CSData.settingInfo.BGM));
    }

    /// <summary>
    /// 도움말 창 띄우기.
    /// </summary>
    void OnInfo()
    {
        CSData.playSound ("snd_click");
        // The help window pauses time, and OnCloseInfo restores it.
        Time.timeScale = 0.0f;
        GameObject.Find("Opening/UIPanel/Popup/Window").transform.FindChild("Info").gameObject.SetActive(true);
        Log.Write("[click]InfoButton");
    }

    /// <summary>
    /// 도움말 창 닫기
    /// </summary>
    void OnCloseInfo()
    {
        CSData.playSound ("snd_click");
        Time.timeScale = 1;
        GameObject.Find("Opening/UIPanel/Popup/Window").transform.FindChild("Info").gameObject.SetActive(false);
        Log.Write("[Info]OKButton");
    }

    void OnExitApp()
    {
        Log.Write("Exit App");
        // The day of the year is written before Application.Quit so that LastPlayTime reflects the
        // last session.
        SecurityPlayerPrefs.SetInt ("LastPlayTime", DateTime.Now.DayOfYear);
        Application.Quit();
    }

    void OnDie()
    {
        // DataManager is asked first to refresh its heart-free state, and indexHeartFree is read
        // right after. A negative value means no free period is active, so a heart is charged.
        GameObject.Find("DataManager").SendMessage("isHeartFreeState");
        if (GameObject.Find("DataManager").GetComponent<DataManager>().indexHeartFree < 0)
        {
            Log.Write(string.Format("[Die]heart:{0}", SecurityPlayerPrefs.GetInt("heart", 5)));

            // The heart count never goes below 0. At 0 it is written back as 0 instead of being
            // decremented.
            if (SecurityPlayerPrefs.GetInt("heart", 5) > 0)
            {
                SecurityPlayerPrefs.SetInt("heart", SecurityPlayerPrefs.GetInt("heart", 5) - 1);
            }
            else
            {
                SecurityPlayerPrefs.SetInt("heart", 0);
            }
            GameObject.Find("DataManager").SendMessage("updateData");
        }
    }

    /// <summary>
    /// 하트 구매하기 창 띄우기
    /// </summary>
    void OnPurchase()
    {
        CSData.playSound ("snd_click");
        Time.timeScale = 0;
        GameObject target = null;
        // At a maxHeart of 99 or more the Limit window is shown instead of the purchase window.
        // Both show the price as "-" followed by GetPriceByMaxHeart. The target is chosen only for
        // the OPENING and MAP scenes.
        if (SecurityPlayerPrefs.GetInt("maxHeart", CSData.MAXHEART) >= 99)
        {
            if (CSData.currScene == SceneName.OPENING)
            {
                target = GameObject.Find("Opening/UIPanel/Popup/Window").transform.FindChild("Limit").gameObject;
            }
            else if (CSData.currScene == SceneName.MAP)
            {
                target = GameObject.Find("Map/UIPanel/Popup/Window").transform.FindChild("Limit").gameObject;
            }
            // Time stays paused until the Limit window is closed by OnColseLimitHeart.
            target.SetActive(true);
            target.transform.FindChild("Item/Price").GetComponent<UILabel>().text = "-" + GetPriceByMaxHeart();
        }
        else
        {
            if (CSData.currScene == SceneName.OPENING)
            {
                target = GameObject.Find("Opening/UIPanel/Popup/Window").transform.FindChild("Purchase").gameObject;
            }
            else if (CSData.currScene == SceneName.MAP)
            {
                target = GameObject.Find("Map/UIPanel/Popup/Window").transform.FindChild("Purchase").gameObject;
            }
            target.SetActive(true);
            target.transform.FindChild("Item/Price").GetComponent<UILabel>().text = "-" + GetPriceByMaxHeart();

            // The banner is hidden only for the purchase window, not for the Limit window.
            if (CSData.adGGOn)
            {
                GameObject.Find("ADManager").SendMessage("OnHideBannerAd");
            }
        }
        Log.Write("[click]PurchaseButton");
    }

    /// <summary>
    /// 하트 한계시 '확인'버튼 처리.
    /// </summary>
    void OnColseLimitHeart()
    {
        CSData.playSound ("snd_click");
        Time.timeScale = 1;
        if (CSData.currScene == SceneName.OPENING)
        {
            GameObject.Find("Opening/UIPanel/Popup/Window").transform.FindChild("Limit").gameObject.SetActive(false);
        }
        else if (CSData.currScene == SceneName.MAP)
        {
            GameObject.Find("Map/UIPanel/Popup/Window").transform.FindChild("Limit").gameObject.SetActive(false);
        }
        OnCheckShowingAD ();
        Log.Write("[click]LimitOkButton");
    }

    /// <summary>
    /// 하트 구매시 '확인'버튼 처리.
    /// </summary>
    void OnPurchaseOK()
    {
        CSData.playSound ("snd_click");
        // The purchase window closes before the coin check, so on failure only the Lack window
        // remains, and time is still paused.
        if (CSData.currScene == SceneName.OPENING)
        {
            GameObject.Find("Opening/UIPanel/Popup/Window").transform.FindChild("Purchase").gameObject.SetActive(false);
        }
        else if (CSData.currScene == SceneName.MAP)
        {
            GameObject.Find("Map/UIPanel/Popup/Window").transform.FindChild("Purchase").gameObject.SetActive(false);
        }
        Log.Write("[click]PurchaseOKButton");
        // The cost is GetPriceByMaxHeart multiplied by CSData.BASEMONEYUNIT, so 10 units of that
        // base amount.
        int price = GetPriceByMaxHeart();
        // A successful purchase resumes time, takes the coins, and raises both maxHeart and the
        // current heart count by one.
        if (CSData.checkGold(price * CSData.BASEMONEYUNIT))
        {
            Time.timeScale = 1;
            CSData.calculateCoin(false,price * CSData.BASEMONEYUNIT);
            // maxHeart and heart are each read with their own default. On first use, maxHeart
            // starts from CSData.MAXHEART and heart from 5.
            SecurityPlayerPrefs.SetInt("maxHeart", SecurityPlayerPrefs.GetInt("maxHeart", CSData.MAXHEART) + 1);
            SecurityPlayerPrefs.SetInt("heart", SecurityPlayerPrefs.GetInt("heart", 5) + 1);
            // Once maxHeart reaches 99, the plus-max button is greyed, stops taking clicks
            // (collider off) and stops its scale tween. The same limit makes OnPurchase show the
            // Limit window.
            if (SecurityPlayerPrefs.GetInt("maxHeart", CSData.MAXHEART) >= 99)
            {
                if (CSData.currScene == SceneName.OPENING)
                {
                    GameObject.Find("UI Root/Opening/UIPanel/Top 1/heartBack/max").GetComponent<UISprite>().spriteName = "button_maxplus_off";
                    GameObject.Find("UI Root/Opening/UIPanel/Top 1/heartBack/max").GetComponent<Collider>().enabled = false;
                    GameObject.Find("UI Root/Opening/UIPanel/Top 1/heartBack/max").GetComponent<TweenScale>().enabled = false;
                }
                else if (CSData.currScene == SceneName.MAP)
                {
                    GameObject.Find("UI Root/Map/UIPanel/Buttons/max").GetComponent<UISprite>().spriteName = "button_maxplus_off";
                    GameObject.Find("UI Root/Map/UIPanel/Buttons/max").GetComponent<Collider>().enabled = false;
                    GameObject.Find("UI Root/Map/UIPanel/Buttons/max").GetComponent<TweenScale>().enabled = false;
                }
            }

            GameObject.Find("DataManager").SendMessage("updateData");
            OnCheckShowingAD ();
        }
        else
        {
            // When coins are short, time remains at 0 until OnCloseLack sets it back to 1.
            OnLack();
        }
    }

    /// <summary>
    /// Show Ads 조건 검사.
    /// </summary>
    void OnCheckShowingAD()
    {
        // The Earn button appears only when four conditions hold: fewer than MAX_MAIN_ADCOUNT
        // main-screen ads have been counted, no Unity ad is flagged as showing in the menus or in
        // game, and LoadAds reports an ad ready. In that case the banner is hidden. If any
        // condition fails, the banner is shown when adGGOn is set.
        if (SecurityPlayerPrefs.GetInt ("ADCountMain", 0) < CSData.MAX_MAIN_ADCOUNT && CSData.ISShowingUnityAD == false && CSData.IsShowingUnityADOnGame == false && GameObject.Find ("ADManager").GetComponent<LoadAds> ().IsReady ()) {
            // The Earn button path is under the opening screen. Because of that, this check always
            // affects the opening UI, even when it is called from the map.
            GameObject.Find ("UI Root/Opening/UIPanel/Buttons").transform.FindChild ("Earn").gameObject.SetActive (true);
            if(CSData.adGGOn){
                GameObject.Find("ADManager").SendMessage("OnHideBannerAd");
            }
            CSData.ISShowingUnityAD = false;
            CSData.IsShowingUnityADOnGame = false;
        } else if(CSData.adGGOn){
            GameObject.Find ("ADManager").SendMessage ("OnShowBannerAd");
        }
    }

    /// <summary>
    /// 하트 구매가 가격  설정.
    /// </summary>
    /// <returns>The price by max heart.</returns>
    int GetPriceByMaxHeart()
    {
        // The price is fixed at 10, whatever maxHeart is. Callers multiply it by BASEMONEYUNIT for
        // the coin cost and show it bare on the price label.
        return 10;
    }

    /// <summary>
    /// 창 닫기
    /// </summary>
    void OnClosePurchase()
    {
        CSData.playSound ("snd_click");
        Time.timeScale = 1;
        // Cancelling a purchase resumes time and hides the window for the current scene only,
        // OPENING or MAP.
        if (CSData.currScene == SceneName.OPENING)
        {
            GameObject.Find("Opening/UIPanel/Popup/Window").transform.FindChild("Purchase").gameObject.SetActive(false);
        }
        else if (CSData.currScene == SceneName.MAP)
        {
            GameObject.Find("Map/UIPanel/Popup/Window").transform.FindChild("Purchase").gameObject.SetActive(false);
        }
        OnCheckShowingAD ();
        Log.Write("[click]PurchaseCancelButton");
    }

    /// <summary>
    /// 코인 부족 창 띄우기
    /// </summary>
    void OnLack()
    {
        GameObject target = null;
        // The Lack window is chosen by scene the same way as the purchase window. Only OPENING and
        // MAP have a target.
        if (CSData.currScene == SceneName.OPENING)
        {
            target = GameObject.Find("Opening/UIPanel/Popup/Window").transform.FindChild("Lack").gameObject;
        }
        else if (CSData.currScene == SceneName.MAP)
        {
            target = GameObject.Find("Map/UIPanel/Popup/Window").transform.FindChild("Lack").gameObject;
        }
        target.gameObject.SetActive(true);
        Log.Write("[click]LackOKButton");
    }

    /// <summary>
    /// Lack창 닫기
    /// </summary>
    void OnCloseLack()
    {
        CSData.playSound ("snd_click");
        // Closes the Lack window opened by OnLack and clears the pause left from the purchase
        // flow.
        Time.timeScale = 1;
        if (CSData.currScene == SceneName.OPENING)
        {
            GameObject.Find("Opening/UIPanel/Popup/Window").transform.FindChild("Lack").gameObject.SetActive(false);
        }
        else if (CSData.currScene == SceneName.MAP)
        {
            GameObject.Find("Map/UIPanel/Popup/Window").transform.FindChild("Lack").gameObject.SetActive(false);
        }
        OnCheckShowingAD ();
        Log.Write("[click]LackOkButton");
    }

    /// <summary>
    /// 에러 창 닫기.
    /// </summary>
    void CloseError()
    {
        CSData.playSound ("snd_click");
        Time.timeScale = 1;
        GameObject.Find("Opening/UIPanel/Popup/Window").transform.FindChild("Error").gameObject.SetActive(false);
        OnCheckShowingAD ();
        Log.Write("[click]ErrorOkButton");
    }

    /// <summary>
    /// MapEditor 스테이지 주문제작 씬 이동.
    /// </summary>
    void OnClickMapStore()
    {
        CSData.playSound ("snd_click");

        // The map editor scene loads only when some network is reachable. Offline, the press plays
        // only the click sound.
        if (Application.internetReachability != NetworkReachability.NotReachable) {
            CSData.prevScene = SceneName.OPENING;
            CSData.currScene = SceneName.MAP_STORE;

            if(CSData.adGGOn){
                GameObject.Find("ADManager").SendMessage("OnHideBannerTopAd");
            }
            Application.LoadLevel("07_map_editor");
        }
    }

    /// <summary>
    /// 다음 페이지로 이동.
    /// </summary>
    void OnNextStage()
    {
        CSData.playSound ("snd_click");
        Log.Write(string.Format("[click]NextButton\ncurrentPage:{0}->nextPage:{1}", CSData.currStagePage, CSData.currStagePage + 1));
        // Moves the map forward one page of 12 stages. The page count is fixed at 9.
        int nextPage = CSData.currStagePage + 1;
        // 다음 페이지가 없는 경우
        if (nextPage > 9)
        {
            CSData.currStagePage--;
            return;
        }
        // 다음 페이지가 마지막 페이지인 경우
        else if (nextPage > 8)
        {
            GameObject.Find("Map/UIPanel/Buttons").transform.FindChild("Next").gameObject.SetActive(false);
        }
        GameObject.Find("Map/UIPanel/Buttons").transform.FindChild("Prev").gameObject.SetActive(true);

        // HotweenManager runs the slide to the new page. currStagePage is updated only after the
        // message is sent.
        GameObject.Find("HotweenManager").SendMessage("showNextPage", nextPage);

        CSData.currStagePage = nextPage;
        GameObject.Find("Page").GetComponent<UILabel>().text = CSData.currStagePage + "/9";

        GameObject.Find("UI Root/Map/UIPanel/SubPanel/StarGauge").SendMessage("UpdateGaugeData");
    }

    /// <summary>
    /// 이전 페이지 이동
    /// </summary>
    void OnPrevStage()
    {
        CSData.playSound ("snd_click");
        Log.Write(string.Format("[click]NextButton\ncurrentPage:{0}->prevPage:{1}", CSData.currStagePage, CSData.currStagePage - 1));
        // Mirrors OnNextStage: page 1 hides Prev, and Next is shown again on any valid move back.
        int prevPage = CSData.currStagePage - 1;
        // 이전 페이지가 없는 경우
        if (prevPage < 1)
        {
            CSData.currStagePage++;
            return;
        }
        // 이전 페이지가 맨 첫 페이지인 경우
        else if (prevPage < 2)
        {
            GameObject.Find("Map/UIPanel/Buttons").transform.FindChild("Prev").gameObject.SetActive(false);
        }
        GameObject.Find("Map/UIPanel/Buttons").transform.FindChild("Next").gameObject.SetActive(true);

        // The target page number is passed with the message so that HotweenManager knows which
        // page to slide in.
        GameObject.Find("HotweenManager").SendMessage("showPrevPage", prevPage);

        CSData.currStagePage = prevPage;
        GameObject.Find("Page").GetComponent<UILabel>().text = CSData.currStagePage + "/9"; 

        GameObject.Find("UI Root/Map/UIPanel/SubPanel/StarGauge").SendMessage("UpdateGaugeData");
    }

    /// <summary>
    /// 창 닫기.
    /// </summary>
    /// <param name="id">버튼 id.</param>
    void closeWindow(int id){
        CSData.playSound ("snd_click");
        // The popup path is relative to this object's parent. Id 303 closes LackHeart and id 304
        // closes CheckStage.
        string winName = string.Empty;
        switch(id){
        case 303:
            winName = "Popup/Window/LackHeart";
            break;
        case 304:
            winName = "Popup/Window/CheckStage";
            break;
        }
        this.transform.parent.FindChild(winName).gameObject.SetActive(false);
    }

    /// <summary>
    /// 보너스 보석 제공.
    /// </summary>
    void GetBonusGold()
    {
        // The bonus itself is granted by the star gauge. This forwards the press to it.
        GameObject.Find ("UI Root/Map/UIPanel/SubPanel/StarGauge").SendMessage ("GetBonusGold");
    }

    /// <summary>
    /// 상점에 보석구매로 이동.
    /// </summary>
    void OpenStoreGold()
    {
        CSData.playSound ("snd_click");
        // Store screens use the same camera-switch pattern as opening and map, with the Store
        // camera on and the other two off. setPurchaseType selects the Gold or Heart tab.
        GameObject.Find ("Opening").transform.FindChild ("Camera").gameObject.SetActive (false);
        GameObject.Find ("Map").transform.FindChild ("Camera").gameObject.SetActive (false);
        GameObject.Find ("Store").transform.FindChild ("Camera").gameObject.SetActive (true);
        GameObject.Find ("StoreManager").SendMessage ("setPurchaseType", "Gold");

        Log.Write ("[Click]Store Gold");
    }

    /// <summary>
    /// 상점에 하트구매로 이동.
    /// </summary>
    void OpenStoreHeart()
    {
        CSData.playSound ("snd_click");
        GameObject.Find ("Opening").transform.FindChild ("Camera").gameObject.SetActive (false);
        GameObject.Find ("Map").transform.FindChild ("Camera").gameObject.SetActive (false);
        GameObject.Find ("Store").transform.FindChild ("Camera").gameObject.SetActive (true);
        GameObject.Find ("StoreManager").SendMessage ("setPurchaseType", "Heart");

        Log.Write ("[Click]Store Heart");
    }

	/// <summary>
	/// Result Window에서 다시하기를 눌렀을 경우에 대한 처리.
	/// </summary>
	/// <param name="isReset">Is reset.</param>
	void OnReplay(bool isReset)
    {
        CSData.playSound ("snd_click");
        Log.Write("[click]ReplayStageButton");
        // In CLEAR mode the current stage object, named "Stage" plus nextlevel, is destroyed
        // before LevelController.init rebuilds it.
        if (CSData.gameMode == GameMode.CLEAR)
        {
            Destroy(GameObject.Find("Stage" + CSData.nextlevel).gameObject);
        }
        // eatenItem is replaced with a new empty list, so items collected in the last attempt are
        // not carried into the replay.
        CSData.eatenItem = null;
        CSData.eatenItem = new List<string>();
        if (isReset)
        {
            CSData.dieCountOnStage = 0;
            CSData.coinCountOnStage = 0;
            CSData.replayCount++;
            // With a reset, every third replay shows a full-screen ad when adGGOn is set. For
            // example, replayCount 3, 6 and 9 trigger it, while 1, 2, 4 and 5 do not.
            if (CSData.replayCount > 0 && CSData.replayCount % 3 == 0 && CSData.adGGOn)
            {
                GameObject.Find("ADManager").SendMessage("OnShowFullAd");
            }
        }
        // init runs in every case. isReset only decides whether the per-stage counters and the
        // replay count change first.
        GameObject.Find("LevelManager").GetComponent<LevelController>().init();
    }

    /// <summary>
    /// 이전으로 버튼 눌렀을 경우.
    /// </summary>
    void OnBack()
    {
        CSData.playSound ("snd_click");
        Log.Write("[click]BackStageButton");
        // Goes back one stage by reloading the game scene with a lower nextlevel. From stage 1 it
        // returns to the opening scene.
        if (CSData.nextlevel > 1)
        {
            CSData.nextlevel--;
            Application.LoadLevel("04_game");
            // ChangeType is broadcast to the main camera and all its children. DontRequireReceiver
            // avoids an error when no component handles it.
            GameObject.FindWithTag("MainCamera").BroadcastMessage("ChangeType", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            Application.LoadLevel("03_opening");
            GameObject.FindWithTag("MainCamera").BroadcastMessage("ChangeType", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// 다음으로 버튼 눌렀을 경우.
    /// </summary>
    void OnNext()
    {
        CSData.playSound ("snd_click");
        CSData.gameState = GameState.GameOver;
        Log.Write("[click]NextStageButton");
        // Advances while nextlevel is below lastStage. At the end, nextlevel is clamped to
        // lastStage and the loading panel is shown before returning to the opening scene.
        if (CSData.nextlevel < CSData.lastStage)
        {
            CSData.nextlevel++;
            Application.LoadLevel("04_game");
            GameObject.FindWithTag("MainCamera").BroadcastMessage("ChangeType", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            CSData.nextlevel = CSData.lastStage;
            GameObject.Find("UI Root/Panel").transform.FindChild("Loading").gameObject.SetActive(true);
            Application.LoadLevel("03_opening");
            GameObject.FindWithTag("MainCamera").BroadcastMessage("ChangeType", SendMessageOptions.DontRequireReceiver);
        }
    }

    void OnExitGame()
    {
        CSData.playSound ("snd_click");
        Log.Write("[click]ExitGameButton");
        CSData.gameState = GameState.GameOver;
        GameObject.Find("UI Root/Panel").transform.FindChild("Loading").gameObject.SetActive(true);

        // Leaving a stage always costs one heart first. The new count then decides the path.
        SecurityPlayerPrefs.SetInt("heart", SecurityPlayerPrefs.GetInt("heart", 5) - 1);

        // For example, with 3 hearts the count drops to 2 and the game exits at once. With 1 heart
        // it drops to 0 and the next branches apply.
        if (SecurityPlayerPrefs.GetInt("heart", 5) > 0)
        {
            GameOverProcess();
        }
        else if (GameObject.Find("ADManager").GetComponent<LoadAds>().IsReady())
        {
            // With no hearts and an ad ready, only the ad is requested, and GameOverProcess is not
            // called from here.
            GameObject.Find("ADManager").SendMessage("showAdsOnLoaded");
        }
        else
        {
            // With no hearts and no ad ready, the hearts are refilled to maxHeart before leaving.
            SecurityPlayerPrefs.SetInt("heart", SecurityPlayerPrefs.GetInt("maxHeart", CSData.MAXHEART));
            GameOverProcess();
        }
    }

    void GameOverProcess()
    {
        // Clears any pause left by the exit or game-over windows, so the opening scene does not
        // start frozen.
        Time.timeScale = 1f;

        if(CSData.adGGOn){
            GameObject.Find("ADManager").SendMessage("OnHideBannerTopAd");
            // When adGGOn is set and hearts are at 0 or below, they are refilled to maxHeart and a
            // full-screen ad is shown.
            if (SecurityPlayerPrefs.GetInt("heart", 5) <= 0)
            {
                SecurityPlayerPrefs.SetInt("heart", SecurityPlayerPrefs.GetInt("maxHeart", CSData.MAXHEART));
                GameObject.Find("ADManager").SendMessage("OnShowFullAd");
            }
        }

        CSData.eatenItem = null;
        // In CLEAR mode the map reopens on the page holding nextlevel, which is nextlevel divided
        // by 12 rounded up. For example, stage 24 gives page 2 and stage 25 gives page 3.
        if (CSData.gameMode == GameMode.CLEAR)
        {
            if (CSData.nextlevel % 12 == 0)
            {
                CSData.currStagePage = Mathf.Min(CSData.nextlevel / 12);
            }
            else
            {
                CSData.currStagePage = Mathf.Min(CSData.nextlevel / 12) + 1;
            }
        }
        // currScene is set to OPENING before the load, so handlers in the new scene pick the
        // Opening window paths.
        CSData.currScene = SceneName.OPENING;
        CSData.IsShowingUnityADOnGame = false;
        Application.LoadLevel("03_opening");
        GameObject.FindWithTag("MainCamera").BroadcastMessage("ChangeType", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// 왼쪽버튼 누른 경우
    /// </summary>
    void OnLeftPress()
    {
    }

    /// <summary>
    /// 오른쪽버튼 누른 경우
    /// </summary>
    void OnRightPress()
    {
    }

    /// <summary>
    /// 게임화면에서 나가기 버튼을 누른경우
    /// </summary>
    void OnPressExitGame()
    {
        CSData.playSound ("snd_click");
        // Pauses the game under the exit window. In CLEAR mode the replay sprite it sets is read
        // later by case 116 to decide what replay does.
        Time.timeScale = 0f;
        if (CSData.gameMode == GameMode.CLEAR)
        {
            GameObject.Find("UI Root/Panel/Popup/Window").transform.FindChild("Exit").gameObject.SetActive(true);
            // button_replay1 needs more than one heart, so that one can be spent, and a ready ad.
            // With an ad ready but one heart or fewer, button_replay2 is set. With no ad ready,
            // button_replay3 is set.
            if (SecurityPlayerPrefs.GetInt("heart", 5) > 1 && GameObject.Find("ADManager").GetComponent<LoadAds>().IsReady())
            {
                GameObject.Find("UI Root/Panel/Popup/Window").transform.FindChild("Exit/Button/ReplayButton/Background").GetComponent<UISprite>().spriteName = "button_replay1";
            }
            else if (GameObject.Find("ADManager").GetComponent<LoadAds>().IsReady())
            {
                GameObject.Find("UI Root/Panel/Popup/Window").transform.FindChild("Exit/Button/ReplayButton/Background").GetComponent<UISprite>().spriteName = "button_replay2";
            }
            else
            {
                GameObject.Find("UI Root/Panel/Popup/Window").transform.FindChild("Exit/Button/ReplayButton/Background").GetComponent<UISprite>().spriteName = "button_replay3";
            }

        }
        else if (CSData.gameMode == GameMode.CHALLENGE)
        {
            GameObject.Find("UI Root/Panel/Popup/Window").transform.FindChild("Exit_Challenge").gameObject.SetActive(true);
        }

        // When adGGOn is set in CLEAR mode, this block overwrites the sprite chosen above.
        if(CSData.adGGOn){
            GameObject.Find("ADManager").SendMessage("OnShowBannerTopAd");
            if(CSData.gameMode == GameMode.CLEAR){
                // ReplayCount가 3번째가 되는 번째
                if (CSData.replayCount > 0 && CSData.replayCount % 3 == 2)
                {
                    // When replayCount % 3 is 2, the next reset replay will reach a multiple of 3
                    // and trigger OnReplay's full ad. button_replay2 is used only if the AdMob
                    // interstitial is ready. Otherwise, and on every other count, button_replay1
                    // is used.
                    if (GameObject.Find ("ADManager").GetComponent<AdmobController> ().IsInterstisialsAdReady)
                    {
                        GameObject.Find ("UI Root/Panel/Popup/Window/Exit/Button/ReplayButton/Background").GetComponent<UISprite> ().spriteName = "button_replay2";
                    }
                    else
                    {
                        GameObject.Find ("UI Root/Panel/Popup/Window/Exit/Button/ReplayButton/Background").GetComponent<UISprite> ().spriteName = "button_replay1";
                    }
                }
                else
                {
                    GameObject.Find ("UI Root/Panel/Popup/Window/Exit/Button/ReplayButton/Background").GetComponent<UISprite> ().spriteName = "button_replay1";
                }
            }
        }
    }

    void OnCloseExitWindow()
    {
        CSData.playSound ("snd_click");
        Time.timeScale = 1;
        // Closes whichever exit window OnPressExitGame opened for the current mode, and hides the
        // top banner that it showed.
        if (CSData.gameMode == GameMode.CLEAR)
        {
            GameObject.Find("UI Root/Panel/Popup/Window").transform.FindChild("Exit").gameObject.SetActive(false);
        }
        else if (CSData.gameMode == GameMode.CHALLENGE)
        {
            GameObject.Find("UI Root/Panel/Popup/Window").transform.FindChild("Exit_Challenge").gameObject.SetActive(false);
        }

        if(CSData.adGGOn){
            GameObject.Find("ADManager").SendMessage("OnHideBannerTopAd");
        }
    }

    void OnShowAds()
    {
        // Starts an ad from the opening or game scene. The UI camera is moved to local x 2000 and
        // time is resumed before the ad request. In any other scene nothing happens.
        if (CSData.currScene == SceneName.OPENING)
        {
            CSData.playSound ("snd_click");
            Log.Write("[click]OpenPlusMenu");
            GameObject.Find("UI Root/Opening/Camera").transform.localPosition = new Vector3(2000, 0, 0);
            Time.timeScale = 1;

            GameObject.Find("ADManager").SendMessage("OnHideBannerAd");
            GameObject.Find("ADManager").SendMessage("showAdsOnLoaded");
        }
        else if (CSData.currScene == SceneName.GAME)
        {
            GameObject.Find("UI Root/Camera").transform.localPosition = new Vector3(2000, 0, 0);
            Time.timeScale = 1;

            // In game, the Replay window is closed and the current stage object is destroyed
            // before the ad is requested.
            GameObject.Find("Window/Replay").SetActive(false);
            Destroy(GameObject.Find("Stage" + CSData.nextlevel).gameObject);

            GameObject.Find("ADManager").SendMessage("showAdsOnLoaded");
        }
    }

    void OnOKReplayCWindow()
    {
        CSData.playSound ("snd_click");
        GameObject.Find("Window/ReplayC").SetActive(false);
        // The ReplayC window closes first. If the player has replayCoin coins, they are spent for
        // 3 hearts and the stage is rebuilt. Otherwise the Lack window opens and time stays as it
        // was.
        if (CSData.checkGold(CSData.replayCoin)) {
            Time.timeScale = 1;
            CSData.calculateCoin(false, CSData.replayCoin);
            SecurityPlayerPrefs.SetInt("heart", SecurityPlayerPrefs.GetInt("heart", 5) + 3);

            Destroy (GameObject.Find("Stage" + CSData.nextlevel).gameObject);
            GameObject.Find("LevelManager").GetComponent<LevelController>().init();
        }
        else
        {
            GameObject.Find("Window").transform.FindChild("Lack").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Stage별 튜토리얼 창 닫기
    /// </summary>
    void CloseTutorialWindow()
    {
        CSData.playSound ("snd_click");

        // The stage 1 tutorial has two screens. Closing the first opens the second and returns
        // without building the map.
        if (GameObject.Find("UI Root/Panel/Tutorial").transform.FindChild("Tutorial_s01-1").gameObject.activeSelf)
        {
            GameObject.Find("UI Root/Panel/Tutorial").transform.FindChild("Tutorial_s01-1").gameObject.SetActive(false);
            GameObject.Find("UI Root/Panel/Tutorial").transform.FindChild("Tutorial_s01-2").gameObject.SetActive(true);
        }
        else
        {
            if (GameObject.Find("UI Root/Panel/Tutorial").transform.FindChild("Tutorial_s01-2").gameObject.activeSelf)
            {
                GameObject.Find("UI Root/Panel/Tutorial").transform.FindChild("Tutorial_s01-2").gameObject.SetActive(false);
            }
            else if (GameObject.Find("UI Root/Panel/Tutorial").transform.FindChild("Tutorial_s02").gameObject.activeSelf)
            {
                GameObject.Find("UI Root/Panel/Tutorial").transform.FindChild("Tutorial_s02").gameObject.SetActive(false);
            }
            else if (GameObject.Find("UI Root/Panel/Tutorial").transform.FindChild("Tutorial_s03").gameObject.activeSelf)
            {
                GameObject.Find("UI Root/Panel/Tutorial").transform.FindChild("Tutorial_s03").gameObject.SetActive(false);
            }
            else if (GameObject.Find("UI Root/Panel/Tutorial").transform.FindChild("Tutorial_s04").gameObject.activeSelf)
            {
                GameObject.Find("UI Root/Panel/Tutorial").transform.FindChild("Tutorial_s04").gameObject.SetActive(false);
            }
            else if (GameObject.Find("UI Root/Panel/Tutorial").transform.FindChild("Tutorial_s05").gameObject.activeSelf)
            {
                GameObject.Find("UI Root/Panel/Tutorial").transform.FindChild("Tutorial_s05").gameObject.SetActive(false);
            }
            else if (GameObject.Find("UI Root/Panel/Tutorial").transform.FindChild("Tutorial_s06").gameObject.activeSelf)
            {
                GameObject.Find("UI Root/Panel/Tutorial").transform.FindChild("Tutorial_s06").gameObject.SetActive(false);
            }
            else if (GameObject.Find("UI Root/Panel/Tutorial").transform.FindChild("Tutorial_s07").gameObject.activeSelf)
            {
                GameObject.Find("UI Root/Panel/Tutorial").transform.FindChild("Tutorial_s07").gameObject.SetActive(false);
            }
            else if (GameObject.Find("UI Root/Panel/Tutorial").transform.FindChild("Tutorial_s08").gameObject.activeSelf)
            {
                GameObject.Find("UI Root/Panel/Tutorial").transform.FindChild("Tutorial_s08").gameObject.SetActive(false);
            }
            // makeStageMap is sent after any other tutorial screen is closed. It is also sent when
            // none of the listed screens was active.
            GameObject.Find("LevelManager").SendMessage("makeStageMap");
        }
    }
}
