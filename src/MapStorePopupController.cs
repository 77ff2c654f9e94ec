using UnityEngine;

public class MapStorePopupController : MonoBehaviour {
	
	public GameObject sideMenu;
	public GameObject errWindow;
	public GameObject inputMapNameWindow;
	public GameObject infoWindow;
	public GameObject uploadingWindow;
	public GameObject ratingWindow;
	public GameObject inputStringWindow;
	public GameObject inputUserNameWindow;
	public GameObject loadMap;
	public GameObject ShowADWindow;
	public GameObject exitWindow;
	public GameObject[] stars;
	public GameObject previewCamera;
	public GameObject backButton;
	
	private enum Gubun {
		BlockUpload,
		Rating
	}

	private Gubun gubun;

	void OnBtnMsg(int btn_id) {
		CSData.playSound("snd_click");
		switch (btn_id) {
		case 0 :		//나가기 버튼
			exitWindow.SetActive(true);
			//버튼 이미지 갈아줌(ReplayButton)
			if(SecurityPlayerPrefs.GetInt("heart",5) > 1 && GameObject.Find ("ADManager").GetComponent<LoadAds>().IsReady()){
				GameObject.Find("UI Root/Popup").transform.FindChild("Exit/Button/ReplayButton/Background").GetComponent<UISprite>().spriteName="button_replay1";
			}else if(GameObject.Find ("ADManager").GetComponent<LoadAds>().IsReady()){
				GameObject.Find("UI Root/Popup").transform.FindChild("Exit/Button/ReplayButton/Background").GetComponent<UISprite>().spriteName="button_replay2";
			}else{
				GameObject.Find("UI Root/Popup").transform.FindChild("Exit/Button/ReplayButton/Background").GetComponent<UISprite>().spriteName="button_replay3";
			}
			Time.timeScale = 0;
			break;
		case 1 :		// 시스템 메세지
			if (CSData.currScene == SceneName.MAP_STORE) {
				previewCamera.SetActive(true);	
			}
			if (CSData.currScene == SceneName.MAP_SHARE) {
				GameObject.Find("Stage").GetComponent<MapEditorStageController>().GotoMapStore(GameMode.SHARE_PLAY);
			}
			errWindow.SetActive(false);
			#if CAULY_AD
		    if (CSData.adGGOn) {
			GameObject.Find ("ADManager").SendMessage ("OnShowBannerTopAd");
			}
			#endif
			break;
		case 2 :		// 맵 이름 입력 창 확인
			CSData.customMapName = GameObject.Find("MapNameInputField").GetComponent<UIInput>().value;
			if (CheckString(CSData.customMapName)) {
				inputMapNameWindow.SetActive(false);
				if (Application.platform == RuntimePlatform.Android && GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED || Application.platform == RuntimePlatform.IPhonePlayer && Social.localUser.authenticated) {
					sideMenu.GetComponent<MapEditorButtonController>().UploadBlockData();
				} else {
					if (string.Equals(SecurityPlayerPrefs.GetString("customMapUserName", string.Empty), string.Empty)) {
						gubun = Gubun.BlockUpload;
						inputUserNameWindow.SetActive(true);
					} else {
						sideMenu.GetComponent<MapEditorButtonController>().UploadBlockData();
					}
				}
			}
			break;
		case 3 :		//맵 이름 입력 창 취소
			CSData.customMapName = string.Empty;
			inputMapNameWindow.SetActive(false);
			#if CAULY_AD
		    if (CSData.adGGOn) {
			GameObject.Find ("ADManager").SendMessage ("OnShowBannerTopAd");
			}
			#endif
			break;
		case 4 :		//완료 창 -> 확인
			if (CSData.currScene == SceneName.MAP_SHARE) {
				CSData.isTestDone = false;
				GameObject.Find("Stage").GetComponent<MapEditorStageController>().GotoMapStore(GameMode.SHARE_PLAY);
				GameObject.Find("UI Root_Top").transform.FindChild("Camera").gameObject.SetActive(false);
			}
			#if CAULY_AD
			if (CSData.adGGOn) {
			GameObject.Find ("ADManager").SendMessage ("OnShowBannerTopAd");
			}
			#endif
			infoWindow.SetActive(false);
			break;
		case 5 :		//별점 창 확인
			if (string.Equals(SecurityPlayerPrefs.GetString("customMapUserName", string.Empty), string.Empty)) {
				gubun = Gubun.Rating;
				ratingWindow.SetActive(false);
				inputUserNameWindow.SetActive(true);
			} else {
				ratingWindow.SetActive(false);
				GameObject.Find("Stage").GetComponent<CustomMapDataController>().SendRatingData(CalculatorRating());
				#if CAULY_AD
				if (CSData.adGGOn) {
				GameObject.Find ("ADManager").SendMessage ("OnShowBannerTopAd");
				}
				#endif
			}
			break;
		case 6 :		//별점 창 취소
			ratingWindow.SetActive(false);
			GameObject.Find("Stage").GetComponent<MapEditorStageController>().GotoMapStore(GameMode.SHARE_PLAY);
			#if CAULY_AD
			if (CSData.adGGOn) {
				GameObject.Find ("ADManager").SendMessage ("OnShowBannerTopAd");
			}
			#endif
			break;
		case 7 :		//검색어 확인
			previewCamera.SetActive(true);
			GameObject.Find("UI Root/MapStorePanel/Vertical/Scroll View/UIWrap Content").GetComponent<UIWrapContent>().ClearScrollView();
			GameObject.Find("Stage").GetComponent<CustomMapDataController>().LoadBlockDataBySearch(inputStringWindow.transform.FindChild("StringInputField").GetComponent<UIInput>().value);
			inputStringWindow.SetActive(false);
			#if CAULY_AD
			if (CSData.adGGOn) {
				GameObject.Find ("ADManager").SendMessage ("OnShowBannerTopAd");
			}
			#endif
			break;
		case 8 :		//검색어 취소
			previewCamera.SetActive(true);
			inputStringWindow.SetActive(false);
			#if CAULY_AD
		    if (CSData.adGGOn) {
			GameObject.Find ("ADManager").SendMessage ("OnShowBannerTopAd");
			}
			#endif
			break;
		case 9 :		//닉네임 입력 확인
			if (CheckString(GameObject.Find("UserNameInputField").GetComponent<UIInput>().value)) {
				SecurityPlayerPrefs.SetString("customMapUserName", GameObject.Find("UserNameInputField").GetComponent<UIInput>().value);
				inputUserNameWindow.SetActive(false);
				
				if (gubun == Gubun.BlockUpload) {
					sideMenu.GetComponent<MapEditorButtonController>().UploadBlockData();
				} else if (gubun == Gubun.Rating ) {
					GameObject.Find("Stage").GetComponent<CustomMapDataController>().SendRatingData(CalculatorRating());
				}
			}
			break;
		case 10 :		//닉네임 입력 취소
			inputUserNameWindow.SetActive(false);
			#if CAULY_AD
		    if (CSData.adGGOn) {
			GameObject.Find ("ADManager").SendMessage ("OnShowBannerTopAd");
			}
			#endif
			break;
		case 11 :		//맵 불러오기
			csCustomMap.Load();
			GameObject.Find("Stage").GetComponent<MapEditorStageController>().InitStage(false);
			GameObject.Find("MapEditorPanel/SideMenu").SendMessage("UpdateCoinData");
			
			if (GameObject.Find("MapEditorPanel/SideMenu").GetComponent<MapEditorButtonController>().ISAddGoal() && GameObject.Find("MapEditorPanel/SideMenu").GetComponent<MapEditorButtonController>().ISAddPlayer()) {
				GameObject.Find("MapEditorPanel/SideMenu").SendMessage("ActiveTestPlayButton");
			}
			
			loadMap.SetActive(false);
			#if CAULY_AD
		    if (CSData.adGGOn) {
			GameObject.Find ("ADManager").SendMessage ("OnShowBannerTopAd");
			}
			#endif
			break;
		case 12 :		//새로만들기
			GameObject.Find("MapEditorPanel/SideMenu").SendMessage("DisableTestPlayButton");
			GameObject.Find("Stage").GetComponent<MapEditorStageController>().InitStage(true);
			GameObject.Find("MapEditorPanel/SideMenu").SendMessage("UpdateCoinData");
			loadMap.SetActive(false);
			#if CAULY_AD
		    if (CSData.adGGOn) {
			GameObject.Find ("ADManager").SendMessage ("OnShowBannerTopAd");
			}
			#endif
			break;
		case 13:
			ShowADWindow.SetActive(false);
			break;
		case 14:
			GameObject.Find("ADManager").SendMessage("showAdsOnLoaded");
			ShowADWindow.SetActive(false);
			break;
		case 15:		//백버튼
			CSData.gameState = GameState.GameOver;
			GameObject.Find("UI Root_Result/Popup").transform.FindChild("BlackBack").gameObject.SetActive(true);
			SecurityPlayerPrefs.SetInt("heart",SecurityPlayerPrefs.GetInt("heart",5)-1);
			if (SecurityPlayerPrefs.GetInt("heart",5) > 0){
				GameObject.Find("Stage").GetComponent<MapEditorStageController>().GotoMapStore(GameMode.SHARE_PLAY);
				Time.timeScale = 1f;
			}else if (GameObject.Find ("ADManager").GetComponent<LoadAds>().IsReady()){
				GameObject.Find("ADManager").SendMessage("showAdsOnLoaded");
			}else{
				SecurityPlayerPrefs.SetInt("heart",SecurityPlayerPrefs.GetInt("maxHeart", CSData.MAXHEART));
				GameObject.Find("Stage").GetComponent<MapEditorStageController>().GotoMapStore(GameMode.SHARE_PLAY);
				Time.timeScale = 1f;
			}
			GameObject.Find("UI Root_Top").transform.FindChild("Camera").gameObject.SetActive(false);
			exitWindow.SetActive(false);
			backButton.SetActive(false);
			break;
		case 16:			//exitWindow의 cancle
			Time.timeScale = 1;
			exitWindow.SetActive(false);
			break;
		case 17:			//다시 하기
			//이미지 상관없이 그게 죽어있으면 다시 하기 활성화 시켜준다.
			if(exitWindow.transform.FindChild("Button/ReplayButton/Background").GetComponent<UISprite>().spriteName.Equals("button_replay1")){
				//초록색이면 그냥 하트 닳씌켜서 돌림.
				GameObject.Find("UI Root_Result/Popup").SendMessage("ReplayProcess");
				SecurityPlayerPrefs.SetInt("heart",SecurityPlayerPrefs.GetInt("heart",5)-1);
				GameObject.Find("DataManager").SendMessage ("updateData");
			}else if(exitWindow.transform.FindChild("Button/ReplayButton/Background").GetComponent<UISprite>().spriteName.Equals("button_replay2")){
				//파란색이면 광고 꺼저서 광고 보여주고 돌림.
				SecurityPlayerPrefs.SetInt("heart",SecurityPlayerPrefs.GetInt("heart",5)-1);
				GameObject.Find ("ADManager").SendMessage ("showAdsOnLoaded");
			}else if(exitWindow.transform.FindChild("Button/ReplayButton/Background").GetComponent<UISprite>().spriteName.Equals("button_replay3")){
				//회색이면 그냥 돌림
				GameObject.Find("UI Root_Result/Popup").SendMessage("ReplayProcess");
			}
			Time.timeScale = 1;
			exitWindow.SetActive(false);
			break;
		case 100: //rating star 1
			ShowRatingStar(1);
			break;
		case 101: //rating star 2
			ShowRatingStar(2);
			break;
		case 102://rating star 3
			ShowRatingStar(3);
			break;
		case 103://rating star 4
			ShowRatingStar(4);
			break;
		case 104://rating star 5
			ShowRatingStar(5);
			break;
		}
	}
	
	private void InitInputMapNameWindow() {
		inputMapNameWindow.transform.FindChild("MapNameInputField").GetComponent<UIInput>().value = string.Empty;
	}
	
	private void InitInputStringWindow() {
		inputStringWindow.transform.FindChild("StringInputField").GetComponent<UIInput>().value = string.Empty;
	}
	
	private void InitRatingStarWindow() {
		for (int i = 0; i < stars.Length; i++) {
			stars[i].GetComponent<UISprite>().alpha = 1f;
		}
	}
	
	private void ShowRatingStar(int selectedStar) {
		for (int i = 0; i < stars.Length; i++) {
			stars[i].GetComponent<UISprite>().alpha = 0.01f;
		}
		
		for (int i = 0; i < selectedStar; i++) {
			if (i == selectedStar) {
				break;
			}
			stars[i].GetComponent<UISprite>().alpha = 1f;
		}
	}
	
	private int CalculatorRating() {
		int rating = 1;
		for (int i = stars.Length - 1; i > 0; i--) {
			if (stars[i].GetComponent<UISprite>().alpha == 1f) {
				rating = (i + 1);
				break;
			}
		}
		
		return rating;
	}
	
	private bool CheckString(string value) {
		
		string str = value;

		System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^0-9a-zA-Z-_ ]+");
		bool isValid = !regex.IsMatch(str);
		
		if (str.Length < 1) {
			isValid = false;
		}

		return isValid;
	}
}
