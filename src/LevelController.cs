/*
 * Builds a stage when the object is enabled. init marks the game as playing and freezes time; in
 * normal mode it then either opens a one-time tutorial panel for certain levels or calls
 * makeStageMap straight away. makeStageMap restores time, sizes the camera, labels the stage and
 * instantiates the stage prefab. setItem activates the stage's coins, goal and items, destroys any
 * goals and coins listed in CSData.eatenItem, and raises isAddPlayer; Update turns that flag into
 * a delayed setPlayer call, which spawns the player at the respawn point.
 */
using UnityEngine;

public class LevelController : MonoBehaviour {
	public GameObject _back;
	public GameObject[] _bottomText = new GameObject[3];
	public GameObject _level;
	public GameObject _stage;

	public GameObject[] _stagePrefab = new GameObject[10];
	public GameObject[] _playerPrefab = new GameObject[2];

	public bool isShowText;

	int level;
	Transform respawn;
	GameObject go;
	/// <summary>
	/// Set by setItem or addPlayer and consumed by Update, which spawns the player once timer
	/// passes 0.1 seconds and then clears both.
	/// </summary>
	bool isAddPlayer;
	float timer;

	/// <summary>
	/// True from init until setPlayer has placed the player.
	/// </summary>
	public bool isLoadingMap;

	void Start () {
		CSData.coinCountOnStage = 0;
		CSData.dieCountOnStage = 0;
	}

	void OnEnable(){
		init ();
	}

	public void init(){
		CSData.gameState = GameState.Playing;
		isLoadingMap = true;

		level = CSData.nextlevel;
		GameObject.Find ("UI Root/Panel/Buttons").transform.FindChild ("Exit").gameObject.SetActive (true);
		// While a tutorial panel is open, time stays at 0 until makeStageMap sets it back to 1,
		// and Update's timer, which adds scaled deltaTime, cannot advance before then.
		Time.timeScale = 0;

		if(CSData.gameMode == GameMode.NORMAL){
			// A panel appears only the first time a level passes the stored value. For example,
			// with 5 stored, level 9 opens Tutorial_s03 and stores 9 without building the stage
			// here, level 10 falls to default and builds it, and level 3 goes to the else branch.
			if(level > SecurityPlayerPrefs.GetInt("Tutorial", 0)) {
				switch(level){
				case 1:
					GameObject.Find("UI Root/Panel/Tutorial").transform.FindChild("Tutorial_s01-1").gameObject.SetActive(true);
					SecurityPlayerPrefs.SetInt("Tutorial", 1);
					break;

				case 5:
					GameObject.Find("UI Root/Panel/Tutorial").transform.FindChild("Tutorial_s02").gameObject.SetActive(true);
					SecurityPlayerPrefs.SetInt("Tutorial", 5);
					break;

				case 9:
					GameObject.Find("UI Root/Panel/Tutorial").transform.FindChild("Tutorial_s03").gameObject.SetActive(true);
					SecurityPlayerPrefs.SetInt("Tutorial", 9);
					break;

				case 13:
					GameObject.Find("UI Root/Panel/Tutorial").transform.FindChild("Tutorial_s04").gameObject.SetActive(true);
					SecurityPlayerPrefs.SetInt("Tutorial", 13);
					break;

				case 17:
					GameObject.Find("UI Root/Panel/Tutorial").transform.FindChild("Tutorial_s05").gameObject.SetActive(true);
					SecurityPlayerPrefs.SetInt("Tutorial", 17);
					break;

				case 29:
					GameObject.Find("UI Root/Panel/Tutorial").transform.FindChild("Tutorial_s06").gameObject.SetActive(true);
					SecurityPlayerPrefs.SetInt("Tutorial", 29);
					break;

				case 34:
					GameObject.Find("UI Root/Panel/Tutorial").transform.FindChild("Tutorial_s07").gameObject.SetActive(true);
					SecurityPlayerPrefs.SetInt("Tutorial", 34);
					break;

				case 43:
					GameObject.Find("UI Root/Panel/Tutorial").transform.FindChild("Tutorial_s08").gameObject.SetActive(true);
					SecurityPlayerPrefs.SetInt("Tutorial", 43);
					break;

				default:
					makeStageMap();
					break;
				}
			} else makeStageMap();
		} else if(CSData.gameMode == GameMode.CHALLENGE){
			makeStageMap();
		}
	}

	public void makeStageMap(){
		Time.timeScale = 1;
		// Even levels get size 6, except level 26, which gets 6.2; odd levels such as 7 get 4.
		if(level%2 == 0){	
			if(level == 26)
                GameObject.Find("Game Camera").GetComponent<Camera>().orthographicSize = 6.2f;
			else 
                GameObject.Find("Game Camera").GetComponent<Camera>().orthographicSize = 6f;
		}else
            GameObject.Find("Game Camera").GetComponent<Camera>().orthographicSize = 4f;

		_level.GetComponent<UILabel> ().text = "STAGE "+ level;
        GameObject.Find("HotweenManager").SendMessage("ShowScroll");

		makeStage ();
        GameObject.Find("GooglePlayGameManager").SendMessage("LogGoogleScreen", "Game:Stage" + level);
    }
	public void setPlayer(){
        respawn = GameObject.Find("respawn").transform;
		
		go = Object.Instantiate(_playerPrefab[1]);
		go.transform.SetParent(respawn.transform);
		go.transform.localPosition = Vector3.zero;
		go.GetComponent<PlayerMovement>().jump = false;
		
		isLoadingMap = false;
	}
	public void makeStage(){
        // Level 1 maps to index 0, so level must lie between 1 and the prefab array's length.
        go = Object.Instantiate(_stagePrefab[level - 1]);
		go.transform.SetParent(_stage.transform);
		go.name="Stage"+CSData.nextlevel;
		
	}
	void addPlayer(){
		isAddPlayer = true;
	}
	
	void setItem(){
		int count = GameObject.Find("Coin").transform.childCount;

		CSData.levelCoinCount = count;

		// For example, 12 Coin children at level 70 give levelCoinCount 14.
		switch(CSData.nextlevel){
		case 69:
		case 29:
			CSData.levelCoinCount += 1;
			break;
            
		case 70:
		case 94:
			CSData.levelCoinCount += 2;
			break;
		}

		for(int i = 0; i < count; i++){
			// Children are looked up as Coin1 through CoinN, so their names must run consecutively
			// from 1.
			GameObject.Find("Coin").transform.FindChild("Coin"+(i+1)).gameObject.SetActive(true);
		}
		if (GameObject.Find("Goals").transform.childCount > 0) {
						GameObject.Find("Goals").transform.FindChild("Goal").gameObject.SetActive(true);
				}
		count  = GameObject.Find("Items").transform.childCount;		
		for(int i = 0 ; i < count; i++){
			GameObject.Find("Items").transform.FindChild("BloodA"+(i+1)).gameObject.SetActive(true);
		}
		if(CSData.eatenItem == null)
			CSData.eatenItem = new System.Collections.Generic.List<string> ();
		if(CSData.eatenItem.Count > 0){
			for(int i = 0; i < CSData.eatenItem.Count; i++){
				if(CSData.eatenItem[i].Contains("Goal") || CSData.eatenItem[i].Contains("Coin")){
					Destroy(GameObject.Find(CSData.eatenItem[i]));
				}
			}
			// BloodA entries are dropped so those items come back on the next setup, while goals
			// and coins stay removed. Walking backwards keeps RemoveAt from skipping the next
			// entry.
			for(int i = CSData.eatenItem.Count - 1; i >= 0; i--){
				if(CSData.eatenItem[i].Contains("BloodA")){
					CSData.eatenItem.RemoveAt(i);
				}
			}
		} 
		isAddPlayer = true;
		if(GameObject.Find("UI Root/Panel/Buttons/Exit").transform.localPosition.y > 332 ){
			GameObject.Find("HotweenManager").SendMessage("ShowButton");
		}

	}
	

	void Update () {
		if(isAddPlayer){
			if(timer > 0.1f){
				setPlayer();
				isAddPlayer = false;
				timer = 0;
			}else timer += Time.deltaTime;
		}
	}
}
