/*
 * Runs the store screen's tabs, cameras and popups through message handlers. setPurchaseType
 * selects the Heart or Gold tab toggle, OnButtonMessage reacts to tab clicks, closeStore hands the
 * view back to the camera for the current scene, and closeWindow hides the open popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreController : MonoBehaviour {
	public GameObject openingCamera;
	public GameObject mapCamera;
	public GameObject storeCamera;
	public GameObject window;
	public GameObject[] purchaseType;
	public GameObject attention;


	string purType = "Heart";
	
	void setPurchaseType(string type) {
		attention.SetActive(false);
		purType = type;
		// Gold uses toggle index 1 and shows the attention note; Heart uses index 0. Any other
		// type is stored but selects no toggle and leaves the note hidden.
		switch(type) {
		case "Gold":
			purchaseType[1].GetComponent<UIToggle>().value = true;
			attention.SetActive(true);
			break;
		case "Heart":
			purchaseType[0].GetComponent<UIToggle>().value = true;
			break;
		}
	}
	
	void closeStore() {
		CSData.playSound("snd_click", 1.0f);
		
		storeCamera.SetActive(false);		
		// Only the opening and map scenes get a camera re-enabled here; from any other scene none
		// is turned back on.
		if(CSData.currScene == SceneName.OPENING) {
			openingCamera.SetActive(true);
		} else if(CSData.currScene == SceneName.MAP) {
			mapCamera.SetActive(true);
		}
		Log.Write("[Store] Exit Store");
	}

	void OnButtonMessage(int id) {
		if(id == 0){
			attention.SetActive(true);
		}else{
			attention.SetActive(false);
		}
		CSData.playSound("snd_click", 1.0f);
		// purType is the value last set by setPurchaseType; this handler does not change it.
		Log.Write(string.Format("[Store][click] {0} Tab", purType));
	}

	void closeWindow() {
		CSData.playSound("snd_click", 1.0f);
		// Only the first active child is closed, and its Item/Image children are switched off as
		// well.
		for(int index = 0; index < window.transform.childCount; index++) {
			if(window.transform.GetChild(index).gameObject.activeSelf) {
				Transform imgChilds = window.transform.GetChild(index).transform.FindChild("Item/Image");
				for(int i = 0; i < imgChilds.childCount; i++){
					imgChilds.GetChild(i).gameObject.SetActive(false);
				}
				window.transform.GetChild(index).gameObject.SetActive(false);
				break;
			}
		}
		Log.Write("[Store][click]Close Popup");
	}

}
