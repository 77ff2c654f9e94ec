/*
 * Paints a map-editor cell while the pointer is over it. The cell reads the stage controller's
 * current brush and shows the matching child. Player and Goal brushes move the unique player or
 * goal marker onto the cell, and any other brush shows its own child and hides the rest.
 * CSData.useMapCoinCount counts active coins across all cells, and the side menu's test-play
 * button and coin display are refreshed after each change.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapEditorBlock : MonoBehaviour {
	private string blockState = string.Empty;
	
	void OnMouseOver () {
		
		blockState = GameObject.Find("Stage").GetComponent<MapEditorStageController>().blockState.ToString();
		SetBlock ();
		
	}
	
	void SetBlock(){
		// Painting is skipped while any of these popups or the result window is open.
		if(GameObject.Find("UI Root/Popup").transform.FindChild("InputMapName").gameObject.activeSelf ||
		GameObject.Find("UI Root/Popup").transform.FindChild("Error").gameObject.activeSelf  || 
		GameObject.Find("UI Root/Popup").transform.FindChild("Uploading").gameObject.activeSelf  || 
		GameObject.Find("UI Root/Popup").transform.FindChild("Info").gameObject.activeSelf  || 
		GameObject.Find("UI Root/Popup").transform.FindChild("RatingWindow").gameObject.activeSelf  || 
		GameObject.Find("UI Root/Popup").transform.FindChild("InputString").gameObject.activeSelf  || 
		GameObject.Find("UI Root/Popup").transform.FindChild("LoadMap").gameObject.activeSelf  ||
		GameObject.Find("UI Root/Popup").transform.FindChild("ShowAD").gameObject.activeSelf ||
		GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow").gameObject.activeSelf) return;
		
		if(CSData.currScene == SceneName.MAP_EDIT){
			if(CSData.gameMode == GameMode.MAP_EDIT){
				// Any edit clears the test-passed flag.
				CSData.isTestDone = false;
				
				int count = transform.childCount;
				switch(blockState){
					case "Player":
						for(int i = 0; i < count; i++){
							// Each active coin hidden here is taken off the shared count, which
							// never drops below 0.
							if(transform.GetChild(i).name.Equals("Coin") && CSData.useMapCoinCount > 0 && transform.GetChild(i).gameObject.activeSelf){
								CSData.useMapCoinCount--;
							}
							transform.GetChild(i).gameObject.SetActive(false);
						}
						// Only one marker fits a cell: the displaced goal goes to x -100 and the
						// displaced player to x -99.
						if(GameObject.FindWithTag("nextlevel").transform.localPosition == transform.localPosition){
							GameObject.FindWithTag("nextlevel").transform.localPosition = new Vector3(-100f , 0 , 0);
						}
						GameObject.FindWithTag("PlayerSprite").transform.localPosition = transform.localPosition;
						break;	
						
					case "Goal":
						for(int i =0; i < count; i++){
							if(transform.GetChild(i).name.Equals("Coin") && CSData.useMapCoinCount > 0 && transform.GetChild(i).gameObject.activeSelf){
								CSData.useMapCoinCount--;
							}
							transform.GetChild(i).gameObject.SetActive(false);
						}
						if(GameObject.FindWithTag("PlayerSprite").transform.localPosition == transform.localPosition){
							GameObject.FindWithTag("PlayerSprite").transform.localPosition = new Vector3(-99, 0, 0);
						}
						GameObject.FindWithTag("nextlevel").transform.localPosition = transform.localPosition;
						break;
						
					default:
						// A goal is created from the stage controller's template when none is
						// tagged in the scene.
						if(GameObject.FindWithTag("nextlevel") == null){
							GameObject newGoal = Instantiate(GameObject.Find("Stage").GetComponent<MapEditorStageController>().goal , transform.position , transform.rotation) as GameObject;
							newGoal.transform.parent = GameObject.Find("Stage").transform;
							
							
						}
						if(GameObject.FindWithTag("PlayerSprite").transform.localPosition == transform.localPosition){
							GameObject.FindWithTag("PlayerSprite").transform.localPosition = new Vector3(-99, 0, 0);
						}
						if(GameObject.FindWithTag("nextlevel").transform.localPosition == transform.localPosition){
							GameObject.FindWithTag("nextlevel").transform.localPosition = new Vector3(-100, 0, 0);
						}
						// At the coin limit, painting a coin stops here, before any child changes
						// and before the side menu is refreshed.
						if(blockState.Equals("Coin") && CSData.useMapCoinCount > CSData.MaxMapCoinCount-1){
							return;
						}
						for(int i = 0; i < count; i++)
						{
							if(transform.GetChild(i).name.Equals(blockState))
							{
								// The count rises only when a hidden coin is shown, so repainting
								// a cell that already holds a coin leaves it unchanged.
								if((blockState.Equals("Coin")) && (transform.GetChild(i).gameObject.activeSelf==false))
								{
									if(CSData.useMapCoinCount < CSData.MaxMapCoinCount)
									{
										CSData.useMapCoinCount++;
									}
								}
								transform.GetChild(i).gameObject.SetActive(true);
							}	
							else 
							{
								if(transform.GetChild(i).name.Equals("Coin") && CSData.useMapCoinCount > 0 && transform.GetChild(i).gameObject.activeSelf)
								{
									CSData.useMapCoinCount--;
								}
								transform.GetChild(i).gameObject.SetActive(false);
							}
						}
						break;
				}
				
				// Test play is enabled only once both a goal and a player have been placed.
				if(GameObject.Find("MapEditorPanel/SideMenu").GetComponent<MapEditorButtonController>().ISAddGoal() && GameObject.Find("MapEditorPanel/SideMenu").GetComponent<MapEditorButtonController>().ISAddPlayer()){
					GameObject.Find("MapEditorPanel/SideMenu").SendMessage("ActiveTestPlayButton");
				}else{
					GameObject.Find("MapEditorPanel/SideMenu").SendMessage("DisableTestPlayButton");
				}
				
				GameObject.Find("MapEditorPanel/SideMenu").SendMessage("UpdateCoinData");
			}
		}
	}
}
