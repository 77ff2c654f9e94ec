/*
 * Runs the stage-clear sequence when its object is enabled. Stars are hidden, then a coroutine
 * waits, shows the score effect, waits again, and either loads the next stage or, for shared maps,
 * shows the result window. successProcess arms Update so that a tap or click in normal or
 * challenge mode skips the remaining wait. Coins are credited before either ending, and the result
 * path also rates the run with one to three stars and sends that score. The other public methods
 * only play a sound or move the fireworks onto the Success layer.
 */
using UnityEngine;
using System.Collections;

public class SuccessControl : MonoBehaviour {
	public GameObject effectPrefab;
	bool isReady = false;

	void OnEnable() {
		transform.FindChild("Score").gameObject.SetActive(true);
		transform.FindChild("Score/Star1").gameObject.SetActive(false);
		transform.FindChild("Score/Star2").gameObject.SetActive(false);
		transform.FindChild("Score/Star3").gameObject.SetActive(false);
		StartCoroutine(StartSuccessProcess());
	}

	IEnumerator StartSuccessProcess() {
		yield return new WaitForSeconds(0.5f);
		// The score effect is shown for NORMAL and SHARE_PLAY; CHALLENGE goes straight to the
		// second wait.
		if(CSData.gameMode == GameMode.NORMAL || CSData.gameMode == GameMode.SHARE_PLAY) {
			GameObject.Find("HotweenManager").SendMessage("showScore", effectPrefab);
		}
		
		yield return new WaitForSeconds(2.0f);
		
		// Modes other than NORMAL, CHALLENGE and SHARE_PLAY end here with nothing further.
		if(CSData.gameMode == GameMode.NORMAL || CSData.gameMode == GameMode.CHALLENGE) {
			GoToNextStage();
		} else if(CSData.gameMode == GameMode.SHARE_PLAY) {
			transform.FindChild("Score").gameObject.SetActive(false);
			ShowResult();
		}
	}

	void ShowResult() {
		// Credits 10 per coin picked up on the stage: 7 coins give 70.
		CSData.calculateCoin(true, CSData.coinCountOnStage * 10);
		
		if(GameObject.Find("snd_firework") != null) {
			Destroy(GameObject.Find("snd_firework").gameObject);
		}
		
		// Time is frozen only after the coroutine's waits have elapsed, so those waits are not
		// stalled by it.
		Time.timeScale = 0f;
		GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow").gameObject.SetActive(true);
		showStars();
		GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/ResultTitle").GetComponent<UILabel>().text = "Game Clear !";
		GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/PlayCount/Count").GetComponent<UILabel>().text = (CSData.selectedCustomMapItem.PlayCount > 0) ? CSData.selectedCustomMapItem.PlayCount.ToString( "( #,### )" ) : "( 0 )";
		GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/LikeCount/Count").GetComponent<UILabel>().text = (CSData.selectedCustomMapItem.LikeCount > 0) ? CSData.selectedCustomMapItem.LikeCount.ToString( "#,###" ) : "0";
		GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/MapNameLabel").GetComponent<UILabel>().text = CSData.selectedCustomMapItem.MapName;
		GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/ByNameLabel").GetComponent<UILabel>().text = "by " + CSData.selectedCustomMapItem.Creator;
		// replay1 needs both more than one heart (5 if unset) and a ready ad; replay2 needs only
		// the ad; replay3 otherwise.
		if(SecurityPlayerPrefs.GetInt("heart", 5) > 1 && GameObject.Find("ADManager").GetComponent<LoadAds>().IsReady()) {
			GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/Buttons/ReplayButton/Background").GetComponent<UISprite>().spriteName = "button_replay1";
		} else if(GameObject.Find("ADManager").GetComponent<LoadAds>().IsReady()) {
			GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/Buttons/ReplayButton/Background").GetComponent<UISprite>().spriteName = "button_replay2";
		} else {
			GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow/Buttons/ReplayButton/Background").GetComponent<UISprite>().spriteName = "button_replay3";
		}
	}

	void GoToNextStage() {
		CSData.calculateCoin(true, CSData.coinCountOnStage * 10);
		
		GameObject.Find("DataManager").SendMessage("updateData");
		// A nextlevel up to lastStage loads the game scene again. Beyond it, nextlevel is clamped
		// back to lastStage and the game exits through OnExitGame, with dieCountOnStage left as it
		// is.
		if(CSData.nextlevel < CSData.lastStage + 1) {
			if(GameObject.Find("snd_firework") != null) {
				Destroy(GameObject.Find("snd_firework").gameObject);
			}
			
			if(GameObject.Find("game") != null) {
				GameObject.Find("game").GetComponent<AudioSource>().volume = 0.7f;
			}

			CSData.coinCountOnStage = 0;
			CSData.dieCountOnStage = 0;
			// Application.LoadLevel switches scenes at the end of the frame, so the ChangeType
			// broadcast below still reaches the current main camera and its children.
			LoadLevel();
			GameObject.FindWithTag("MainCamera").BroadcastMessage("ChangeType", SendMessageOptions.DontRequireReceiver);
		} else {
			
			CSData.coinCountOnStage = 0;
			CSData.nextlevel = CSData.lastStage;
			GameObject.Find("Buttons").SendMessage("OnExitGame");
		}
	}

	void Update () {
		if(!isReady) return;
		
		// GetMouseButton stays true while held, so the first tap clears isReady and stops the
		// pending StartSuccessProcess: GoToNextStage runs once.
		if(Input.touchCount > 0 || Input.GetMouseButton(0)) {
			if(CSData.gameMode == GameMode.NORMAL || CSData.gameMode == GameMode.CHALLENGE) {
				isReady = false;
				StopAllCoroutines();
				GoToNextStage();
			}
		}
	}

	public void playLaughSound() {
		CSData.playSound("snd_laugh", 1.0f);
	}

	public void playFireworkSound() {
		CSData.playSound("snd_firework", 1.0f);
	}

	public void showFirework() {
		GameObject firework = GameObject.Find("Fireworks").gameObject;
		firework.layer = 19;
		CSData.ChangeLayersRecursively(firework.transform, "Success");
	}

	/// <summary>
	/// Arms the tap-to-skip in Update; until this is called, taps are ignored.
	/// </summary>
	public void successProcess() {
		isReady = true;
	}

	void LoadLevel() {
		Application.LoadLevel("04_game");
	}
	
	/// <summary>
	/// Rates the run: no deaths and at least levelCoinCount coins give 3 stars, no deaths with
	/// fewer coins give 2, and any death gives 1. Example: 0 deaths with 4 of 5 coins gives 2. The
	/// score is stored on selectedCustomMapItem and sent through CustomMapDataController.
	/// </summary>
	void showStars() {
		GameObject[] stars = new GameObject[3];
		stars[0] = GameObject.Find("UI Root_Result/Popup/ResultWindow/Stars").transform.FindChild("Star01").gameObject;
		stars[1] = GameObject.Find("UI Root_Result/Popup/ResultWindow/Stars").transform.FindChild("Star02").gameObject;
		stars[2] = GameObject.Find("UI Root_Result/Popup/ResultWindow/Stars").transform.FindChild("Star03").gameObject;
		stars[0].SetActive(false);
		stars[1].SetActive(false);
		stars[2].SetActive(false);
		if(CSData.dieCountOnStage < 1) {
			if(CSData.coinCountOnStage >= CSData.levelCoinCount) {
				stars[0].SetActive(true);
				stars[1].SetActive(true);
				stars[2].SetActive(true);
				CSData.selectedCustomMapItem.Score = 3;
			}else {
				stars[0].SetActive(true);	
				stars[1].SetActive(true);
				CSData.selectedCustomMapItem.Score = 2;
			}
		}else {
			stars[0].SetActive(true);
			CSData.selectedCustomMapItem.Score = 1;
		}
		GameObject.Find("Stage").GetComponent<CustomMapDataController>().SendPlayScore(CSData.selectedCustomMapItem.Score);
	}
	
}
