using UnityEngine;

public class MapStoreButtonController : MonoBehaviour {
	public GameObject errWindow;
	public GameObject ratingWindow;
	public GameObject previewCamera;
	public GameObject inputStringWindow;
	public GameObject infoWindow;
	public GameObject backButton;
	public GameObject loadMapWindow;

	void OnBtnMsg (int btn_id) {
		CSData.playSound("snd_click");
		
		//스테이지의 블록 초기화
		GameObject.Find("Stage").GetComponent<MapEditorStageController>().InitStage(true);
		
		switch (btn_id) {
		case 1 :	//새로운거
			OnClickOrderByNew();
			break;
		case 2 :	//별점
			OnClickOrderByRating();
			break;
		case 3 :	//별점 개수
			OnClickOrderByRatingCount();
			break;
		case 4 :	//검색
			OnClickSearch();
			break;
		case 5 :	//제작
			OnClickMapEditor();
			break;
		case 6 :	//플레이
			OnClickPlay();
			break;
		case 7 :	//게시글 수정
			OnClickUpdate();
			break;
		case 8 :	//별점 수정
			OnClickRatingUpdate();
			break;
		case 9 :	//플레이 카운트
			OnClickOrderByPlayCount();
			break;
		case 10 :	//만든사람 순
			OnClickOrderByCreator();
			break;
		case 11 :	//즐겨찾기 순
			OnClickOrderByFavorate();
			break;
		case 12 :	//좋아요 순
			OnClickOrderByLikeCount();
			break;
		case 50 :	//공유 버튼
			OnClickSocialButton();
			break;
		case 51 :	//백버튼
			OnClickBackButton();
			break;
		}
	}
	
	public void OnClickSocialButton() {
		infoWindow.SetActive(true);
		infoWindow.transform.FindChild("Text").GetComponent<UILabel>().text = "Coming soon.";
	    	#if CAULY_AD
	    if (CSData.adGGOn) {
		GameObject.Find("ADManager").SendMessage ("OnHideBannerTopAd"); 
		}	
		#endif
	}
	
	public void OnClickBackButton() {
		#if CAULY_AD
    if (CSData.adGGOn) {
	GameObject.Find ("ADManager").SendMessage ("OnHideBannerTopAd");
		}
		#endif
			CSData.prevScene = SceneName.MAP_STORE;
			CSData.currScene = SceneName.OPENING;
			Application.LoadLevel("03_opening");
	}
	
	public void OnClickOrderByNew() {
		Log.Write("OnClickOrderByNew");
		GameObject.Find("UI Root/MapStorePanel/Vertical/Scroll View/UIWrap Content").GetComponent<UIWrapContent>().ClearScrollView();
		GameObject.Find("UI Root/MapStorePanel/Vertical").transform.FindChild("Preview").gameObject.SetActive(false);
		
		GameObject.Find("Stage").GetComponent<CustomMapDataController>().LoadBlockDataByNew();
	}
	
	private void OnClickOrderByRating() {
		Log.Write("OnClickOrderByRating");
		GameObject.Find("UI Root/MapStorePanel/Vertical/Scroll View/UIWrap Content").GetComponent<UIWrapContent>().ClearScrollView();
		GameObject.Find("UI Root/MapStorePanel/Vertical").transform.FindChild("Preview").gameObject.SetActive(false);		
		
		GameObject.Find("Stage").GetComponent<CustomMapDataController>().LoadBlockDataByRating();
	}
	
	private void OnClickOrderByPlayCount() {
		Log.Write("OnClickOrderByPlayCount");
		GameObject.Find("UI Root/MapStorePanel/Vertical/Scroll View/UIWrap Content").GetComponent<UIWrapContent>().ClearScrollView();
		GameObject.Find("UI Root/MapStorePanel/Vertical").transform.FindChild("Preview").gameObject.SetActive(false);
		
		GameObject.Find("Stage").GetComponent<CustomMapDataController>().LoadBlockDataByPlayCount();
	}
	
	private void OnClickOrderByRatingCount() {
		Log.Write("OnClickOrderByRatingCount");
		GameObject.Find("UI Root/MapStorePanel/Vertical/Scroll View/UIWrap Content").GetComponent<UIWrapContent>().ClearScrollView();
		GameObject.Find("UI Root/MapStorePanel/Vertical").transform.FindChild("Preview").gameObject.SetActive(false);
		
		
		GameObject.Find("Stage").GetComponent<CustomMapDataController>().LoadBlockDataByRatingCount();
	}
	
	private void OnClickOrderByCreator() {
		Log.Write("OnClickOrderByCreator");
		GameObject.Find("UI Root/MapStorePanel/Vertical/Scroll View/UIWrap Content").GetComponent<UIWrapContent>().ClearScrollView();
		GameObject.Find("UI Root/MapStorePanel/Vertical").transform.FindChild("Preview").gameObject.SetActive(false);
		
		
		GameObject.Find("Stage").GetComponent<CustomMapDataController>().LoadBlockDataByCreator();
	}
	
	private void OnClickOrderByFavorate() {
		Log.Write("OnClickOrderByFavorate");
		GameObject.Find("UI Root/MapStorePanel/Vertical/Scroll View/UIWrap Content").GetComponent<UIWrapContent>().ClearScrollView();
		GameObject.Find("UI Root/MapStorePanel/Vertical").transform.FindChild("Preview").gameObject.SetActive(false);
		
		GameObject.Find("Stage").GetComponent<CustomMapDataController>().LoadBlockDataByNew();
		CSData.isFavorateSearch = true;
	}
	
	private void OnClickOrderByLikeCount() {
		Log.Write("OnClickOrderByLikeCount");
		GameObject.Find("UI Root/MapStorePanel/Vertical/Scroll View/UIWrap Content").GetComponent<UIWrapContent>().ClearScrollView();
		GameObject.Find("UI Root/MapStorePanel/Vertical").transform.FindChild("Preview").gameObject.SetActive(false);
		
		GameObject.Find("Stage").GetComponent<CustomMapDataController>().LoadBlockDataByLikeCount();
	}
	
	private void OnClickSearch() {
		Log.Write("OnClickSearch");
		previewCamera.SetActive(false);
		
		GameObject.Find("UI Root/MapStorePanel/Vertical").transform.FindChild("Preview").gameObject.SetActive(false);
		GameObject.Find("UI Root/Popup").SendMessage("InitInputStringWindow");
		inputStringWindow.SetActive(true);
		#if CAULY_AD
    if (CSData.adGGOn) {
		GameObject.Find ("ADManager").SendMessage ("OnHideBannerTopAd");
		}
		#endif
	}
	
	private void OnClickMapEditor() {
		Log.Write("OnClickMapEditor");
		ReadyMapEditor();
	}
	
	public void ReadyMapEditor() {
		CSData.prevScene     = SceneName.MAP_STORE;
		CSData.currScene     = SceneName.MAP_EDIT;
		CSData.gameMode      = GameMode.MAP_EDIT;
		
		GameObject.Find("UI Root").transform.FindChild("MapEditorPanel").gameObject.SetActive(true);
		GameObject.Find("Cameras").transform.FindChild("GameCamera").gameObject.SetActive(true);	
		GameObject.Find("Cameras").transform.FindChild("GameCamera").localPosition = new Vector3(-1.4f,  2.0f, -10.0f);
		GameObject.Find("Cameras").transform.FindChild("GameCamera").GetComponent<Camera>().orthographicSize = 6.8f;
		
		GameObject.Find("Stage").transform.FindChild("Grid_50").gameObject.SetActive(true);
		
		GameObject.Find("Cameras/PreviewCamera").SetActive(false);
		GameObject.Find("UI Root/MapStorePanel").SetActive(false);
		
		//저장된 맵이 있냐?
		if (csCustomMap.IsExist ()) {			
			loadMapWindow.SetActive(true);
				#if CAULY_AD
    if (CSData.adGGOn) {
		GameObject.Find ("ADManager").SendMessage ("OnHideBannerTopAd");
			}
			#endif
		} else {
			GameObject.Find("Stage").GetComponent<MapEditorStageController>().InitStage(true);
		}
		
		CSData.isTestDone = false;
	}
	
	private void OnClickPlay() {
		Log.Write("OnClickPlay");
		CSData.gameState = GameState.Playing;
		if(SecurityPlayerPrefs.GetInt("heart",5) > 1 && GameObject.Find ("ADManager").GetComponent<LoadAds>().IsReady()){
			GameObject.Find ("DataManager").SendMessage ("updateData");	
			ShareMapPlayProcess ();
		}else if(GameObject.Find ("ADManager").GetComponent<LoadAds>().IsReady()){
			GameObject.Find ("ADManager").SendMessage ("showAdsOnLoaded");
		}else{
			SecurityPlayerPrefs.SetInt("heart",SecurityPlayerPrefs.GetInt("maxHeart", CSData.MAXHEART));
			GameObject.Find ("DataManager").SendMessage ("updateData");
			ShareMapPlayProcess ();
		}
	}
	
	private void ShareMapPlayProcess(){
		CSData.prevScene     = SceneName.MAP_STORE;
		CSData.currScene     = SceneName.MAP_SHARE;
		CSData.gameMode      = GameMode.SHARE_PLAY;
		
		GameObject.Find("Cameras").transform.FindChild("GameCamera").gameObject.SetActive(true);
		GameObject.Find("Stage").transform.FindChild("Grid_50").gameObject.SetActive(false);
		
		GameObject.Find("Cameras/PreviewCamera").SetActive(false);
		GameObject.Find("UI Root/MapStorePanel").SetActive(false);
		
		
		GameObject.Find("Cameras").transform.FindChild("GameCamera").localPosition = new Vector3(-0.18f,  1.7f, -10.0f);
		GameObject.Find("Cameras").transform.FindChild("GameCamera").GetComponent<Camera>().orthographicSize = 6.9f;
		
		GameObject.Find("Stage").GetComponent<MapEditorStageController>().InitStage(false);
		GameObject.Find("Stage").GetComponent<MapEditorStageController>().EnableGamePlay();
		
		backButton.SetActive(true);
		GameObject.Find("Stage").GetComponent<CustomMapDataController>().SendPlayCount();
		GameObject.Find("Stage").GetComponent<CustomMapDataController>().checkLikeData();
		GameObject.Find("Stage").GetComponent<CustomMapDataController>().LoadPlayCountData();
		
		CSData.dieCountOnStage = 0;
		CSData.coinCountOnStage = 0;
		CSData.levelCoinCount  = CSData.useMapCoinCount;
		
		if (CSData.eatenItem == null) {
			CSData.eatenItem = new System.Collections.Generic.List<string>();
		}
		
		GameObject.Find("UI Root_Top").transform.FindChild("Camera").gameObject.SetActive(true);
		GameObject.Find("UI Root_Top/Panel/StageTitle/MapName").GetComponent<UILabel>().text = CSData.selectedCustomMapItem.MapName;
		GameObject.Find("UI Root_Top/Panel/StageTitle/Creator").GetComponent<UILabel>().text = "by " + CSData.selectedCustomMapItem.Creator;
	}
	
	
	private void OnClickUpdate() {
		Log.Write("OnClickUpdate");
		if (CSData.selectedCustomMapItem != null) {
		}
		
		GameObject.Find("Stage").GetComponent<CustomMapDataController>().SendPlayCount();
	}
	
	private void OnClickRatingUpdate() {
		Log.Write("OnClickUpdate");
		ratingWindow.SetActive(true);
	}

}
