/*
 * Builds and runs the stage for the custom-map screens. On wake it fills a grid of pooled block
 * cells, opens the map store panel and preview camera, closes the editor panel and game camera,
 * starts a platform sign-in and banner ad, and freezes the play objects. Update handles the Escape
 * key, closing the open popup or stepping back according to the shared CSData scene and game mode.
 * InitStage either blanks the map or rebuilds it from CSData.selectedCustomMapItem, then places
 * the player and goal. EnableGamePlay and DisableGamePlay switch the goal, coins and double-jump
 * items on and off, and RestartGame runs them in sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapEditorStageController : MonoBehaviour
{
	public GameObject playerPrefab;

	public GameObject blockPrefab;
	
	public GameObject backButton;

	/// <summary>
	/// Goal prefab; InitStage instantiates it under this object when no nextlevel-tagged object is
	/// found.
	/// </summary>
	public GameObject goal;
	
	
	/// <summary>
	/// Grid size comes from CSData, and InitStage and IsChangedBlockPlacement loop over
	/// CSData.MAX_WIDTH and MAX_HEIGHT and look cells up by name. If a cell were not created here,
	/// GameObject.Find would return null and the .transform access would throw.
	/// </summary>
	int hSize = CSData.MAX_WIDTH, vSize = CSData.MAX_HEIGHT;
	/// <summary>
	/// Offsets added to every cell's world position to shift the whole grid.
	/// </summary>
	float yOffset = 0.0f, hOffset = -0.125f;

	/// <summary>
	/// Holds one pre-made block per cell; it is disposed in OnApplicationQuit.
	/// </summary>
	MemoryPool pool = new MemoryPool();
	GameObject[,] block;
	Vector3 pos;
	public MapEditBlockState blockState;

	void Awake()
	{
		CSData.errMessage[0] = string.Empty;
		CSData.currScene = SceneName.MAP_STORE;

		int max = hSize * vSize;	// 미리 생성할 Block 수
		pool.Create(blockPrefab, max);
		
		block = new GameObject[hSize, vSize];
		for (int i = 0; i < hSize; i++)
		{
			for (int j = 0; j < vSize; j++)
			{
				block[i, j] = null;
				block[i, j] = pool.NewItem() as GameObject;

				// Cells sit 0.75 units apart. For example, cell (0,0) lands at x = -8.625 - 0.125
				// = -8.75, y = -4.5, and cell (2,1) at x = -7.25, y = -3.75.
				pos.x = -8.625f + (i * 0.75f) + hOffset;
				pos.y = -4.5f + (j * 0.75f) + yOffset;
				block[i, j].transform.parent = transform;
				block[i, j].transform.position = pos;
				// The name is the lookup key for later calls. For i=3, j=7 it gives Block0307,
				// which matches the "Stage/Block{0:d2}{1:d2}" paths built in InitStage and
				// IsChangedBlockPlacement. Those paths resolve only while this object is the one
				// named Stage.
				block[i, j].name = string.Format("Block{0:00}{1:00}", i, j);
			}
		}

		CSData.isTestDone = false;
		GameObject.Find("UI Root").transform.FindChild("MapStorePanel").gameObject.SetActive(true);
		GameObject.Find("Cameras").transform.FindChild("PreviewCamera").gameObject.SetActive(true);
		GameObject.Find("UI Root").transform.FindChild("MapEditorPanel").gameObject.SetActive(false);
		GameObject.Find("Cameras").transform.FindChild("GameCamera").gameObject.SetActive(false);

		// Sign-in is requested by message name only when the player is not already connected or
		// authenticated.
		if (Application.platform == RuntimePlatform.Android)
		{
			if (GooglePlayConnection.state != GPConnectionState.STATE_CONNECTED)
				GameObject.Find("GooglePlayGameManager").SendMessage("GoogleLogin");
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if (!Social.localUser.authenticated)
				GameObject.Find("GameCenterManager").SendMessage("GameCenterLogin");
		}

		if (CSData.adGGOn)
		{
			GameObject.Find("ADManager").SendMessage("OnShowBannerTopAd");
		}

		// Awake calls this without creating a goal, so a nextlevel-tagged goal must already be
		// active in the scene.
		DisableGamePlay();
	}

	void OnApplicationQuit()
	{
		pool.Dispose();
	}
	void Update()
	{
		// Escape is handled in priority order: first an open popup under UI Root/Popup, then the
		// result window, then back navigation chosen by CSData.currScene.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (GameObject.Find("UI Root/Popup").transform.FindChild("Error").gameObject.activeSelf ||
				GameObject.Find("UI Root/Popup").transform.FindChild("InputMapName").gameObject.activeSelf ||
				GameObject.Find("UI Root/Popup").transform.FindChild("Info").gameObject.activeSelf ||
				GameObject.Find("UI Root/Popup").transform.FindChild("RatingWindow").gameObject.activeSelf ||
				GameObject.Find("UI Root/Popup").transform.FindChild("InputString").gameObject.activeSelf ||
				GameObject.Find("UI Root/Popup").transform.FindChild("LoadMap").gameObject.activeSelf ||
				GameObject.Find("UI Root/Popup").transform.FindChild("ShowAD").gameObject.activeSelf ||
				GameObject.Find("UI Root/Popup").transform.FindChild("Exit").gameObject.activeSelf
				)
			{
				// Only the first active popup in this order is closed on each press, and each one
				// sends its own OnBtnMsg code (Error 1, InputMapName 3, Info 4, RatingWindow 6,
				// InputString 8, LoadMap 12, ShowAD 13, Exit 16). A new popup therefore needs an
				// entry in the condition above and a matching branch here.
				if (GameObject.Find("UI Root/Popup").transform.FindChild("Error").gameObject.activeSelf)
					GameObject.Find("UI Root/Popup").SendMessage("OnBtnMsg", 1);

				else if (GameObject.Find("UI Root/Popup").transform.FindChild("InputMapName").gameObject.activeSelf)
					GameObject.Find("UI Root/Popup").SendMessage("OnBtnMsg", 3);

				else if (GameObject.Find("UI Root/Popup").transform.FindChild("Info").gameObject.activeSelf)
					GameObject.Find("UI Root/Popup").SendMessage("OnBtnMsg", 4);

				else if (GameObject.Find("UI Root/Popup").transform.FindChild("RatingWindow").gameObject.activeSelf)
					GameObject.Find("UI Root/Popup").SendMessage("OnBtnMsg", 6);

				else if (GameObject.Find("UI Root/Popup").transform.FindChild("InputString").gameObject.activeSelf)
					GameObject.Find("UI Root/Popup").SendMessage("OnBtnMsg", 8);

				else if (GameObject.Find("UI Root/Popup").transform.FindChild("LoadMap").gameObject.activeSelf)
					GameObject.Find("UI Root/Popup").SendMessage("OnBtnMsg", 12);

				else if (GameObject.Find("UI Root/Popup").transform.FindChild("ShowAD").gameObject.activeSelf)
					GameObject.Find("UI Root/Popup").SendMessage("OnBtnMsg", 13);

				else if (GameObject.Find("UI Root/Popup").transform.FindChild("Exit").gameObject.activeSelf)
					GameObject.Find("UI Root/Popup").SendMessage("OnBtnMsg", 16);
			}
			else if (GameObject.Find("UI Root_Result/Popup").transform.FindChild("ResultWindow").gameObject.activeSelf)
			{
				GameObject.Find("UI Root_Result/Popup").GetComponent<MapStoreResultController>().OnBtnMsg(0);
			}
			else
			{
				switch (CSData.currScene)
				{
					case SceneName.MAP_STORE:
						Application.LoadLevel("03_opening");
						CSData.prevScene = SceneName.MAP_STORE;
						CSData.currScene = SceneName.OPENING;

						// Leaving the store also hides the top banner that Awake showed when ads
						// are on.
						if (CSData.adGGOn)
						{
							GameObject.Find("ADManager").SendMessage("OnHideBannerTopAd");
						}
						break;

					case SceneName.MAP_EDIT:
						// In test play (MAP_EDIT_PLAY), Escape returns to the editor and swaps the
						// Upload button for TestPlay and Eraser. In plain editing it leaves for
						// the store, which can save changes.
						switch (CSData.gameMode)
						{
							case GameMode.MAP_EDIT_PLAY:
								GotoMapEditor();
								GameObject.Find("MapEditorPanel/SideMenu").SendMessage("DisableUploadButton");
								GameObject.Find("MenuView").transform.FindChild("Upload").gameObject.SetActive(false);
								GameObject.Find("MapEditorPanel/SideMenu").SendMessage("ActiveTestPlayButton");
								GameObject.Find("MenuView").transform.FindChild("TestPlay").gameObject.SetActive(true);
								GameObject.Find("MenuView").transform.FindChild("Eraser").gameObject.SetActive(true);
								break;

							case GameMode.MAP_EDIT:
								// BlackBack is shown here and hidden at the end of _GotoMapStore,
								// so it covers the half-second delay.
								GameObject.Find("UI Root_Result/Popup").transform.FindChild("BlackBack").gameObject.SetActive(true);
								GotoMapStore(GameMode.MAP_EDIT);
								break;
						}
						break;

					case SceneName.MAP_SHARE:
						GameObject.Find("UI Root/Popup").transform.FindChild("Exit").gameObject.SetActive(true);

						// The replay sprite depends on two conditions. More than one heart (5 when
						// unset) with an ad ready gives button_replay1. An ad ready with one heart
						// or fewer gives button_replay2. No ad ready gives button_replay3.
						if (SecurityPlayerPrefs.GetInt("heart", 5) > 1 && GameObject.Find("ADManager").GetComponent<LoadAds>().IsReady())
							GameObject.Find("UI Root/Popup").transform.FindChild("Exit/Button/ReplayButton/Background").GetComponent<UISprite>().spriteName = "button_replay1";
						else if (GameObject.Find("ADManager").GetComponent<LoadAds>().IsReady())
							GameObject.Find("UI Root/Popup").transform.FindChild("Exit/Button/ReplayButton/Background").GetComponent<UISprite>().spriteName = "button_replay2";
						else
							GameObject.Find("UI Root/Popup").transform.FindChild("Exit/Button/ReplayButton/Background").GetComponent<UISprite>().spriteName = "button_replay3";

						// Pauses play under the Exit popup; GotoMapEditor and GotoMapStore set
						// timeScale back to 1.
						Time.timeScale = 0.0f;
							
						break;
				}
			}
		}
	}

	public void GotoMapEditor()
	{
		// Undoes a pause left by the share Exit popup.
		Time.timeScale = 1.0f;

		CSData.gameMode = GameMode.MAP_EDIT;

		GameObject.Find("UI Root/MapEditorPanel/SideMenu").transform.FindChild("ScrollView").gameObject.SetActive(true);
		GameObject.Find("Stage").transform.FindChild("Grid_50").gameObject.SetActive(true);

		// Removes the live test-play player. In editing, the PlayerSprite marker shows the start
		// position instead.
		if (GameObject.FindWithTag("Player") != null)
			Destroy(GameObject.FindWithTag("Player").gameObject);

		GameObject.Find("UI Root/MapEditorPanel/SideMenu/MenuView/BackButton").transform.localPosition = new Vector3(530, 330, 0f);

		// Play objects are frozen before the stage is rebuilt. With gameMode now MAP_EDIT,
		// InitStage(false) moves the PlayerSprite rather than spawning a player, as long as
		// currScene is MAP_STORE or MAP_EDIT.
		DisableGamePlay();
		InitStage(false);
	}

	public void AddPlayer(Vector3 pos)
	{
		GameObject clone = Instantiate( playerPrefab, transform.position, transform.rotation) as GameObject;
		clone.transform.parent = transform;
		clone.transform.position = pos;
		// x = -99 is the off-grid parking spot for the PlayerSprite. IsChangedBlockPlacement and
		// InitStage(true) treat that exact value as "no player placed".
		GameObject.FindWithTag("PlayerSprite").transform.localPosition = new Vector3(-99f, 0f, 0f);
	}
	#region test_play
	public void GotoMapStore(GameMode value)
	{
		// Resetting timeScale first matters because WaitForSeconds runs on scaled time, so the
		// coroutine's 0.5 s wait would never finish while the game is paused.
		Time.timeScale = 1.0f;

		StartCoroutine(_GotoMapStore(value));
	}

	IEnumerator _GotoMapStore(GameMode value)
	{
		yield return new WaitForSeconds(0.5f);
		if (value == GameMode.MAP_EDIT)
		{
			// Placement info is gathered before the change check. The save is skipped when the
			// player marker and goal are still parked and no cell child is active.
			GameObject.Find("UI Root").transform.FindChild("MapEditorPanel/SideMenu").GetComponent<MapEditorButtonController>().SetBlockPlacementInfo();

			if (IsChangedBlockPlacement())
			{
				csCustomMap.Save();
			}
		}

		CSData.currScene = SceneName.MAP_STORE;
		GameObject.Find("UI Root").transform.FindChild("MapStorePanel").gameObject.SetActive(true);
		GameObject.Find("Cameras").transform.FindChild("PreviewCamera").gameObject.SetActive(true);
		
		GameObject.Find("Stage").GetComponent<CustomMapDataController>().LoadBlockDataByNew();

		GameObject.Find("Cameras").transform.FindChild("GameCamera").gameObject.SetActive(false);
		backButton.SetActive(false);

		if (GameObject.FindWithTag("Player") != null)
			Destroy(GameObject.FindWithTag("Player").gameObject);

		DisableGamePlay();

		// For MapEditor
		if (value == GameMode.MAP_EDIT)
		{
			GameObject.Find("UI Root").transform.FindChild("MapEditorPanel").gameObject.SetActive(false);
			CSData.prevScene = SceneName.MAP_EDIT;
			// Blanks the stage for a new map after leaving the editor, then sends OnBtnMsg 1 to
			// the store buttons.
			InitStage(true);
			GameObject.Find("UI Root/MapStorePanel").transform.FindChild("Buttons").gameObject.SendMessage("OnBtnMsg", 1);
		}
		// For ShareMap
		else if (value == GameMode.SHARE_PLAY)
		{
			CSData.prevScene = SceneName.MAP_SHARE;
			// Shared maps are rebuilt from the selected map item instead of being blanked.
			InitStage(false);
		}

		GameObject.Find("UI Root_Result/Popup").transform.FindChild("BlackBack").gameObject.SetActive(false);
	}
	#endregion

	public void EnableGamePlay()
	{
		// Also restores full opacity through TempAlpha, which DisableGamePlay does not touch, so
		// faded items reappear when play starts.
		GameObject.FindWithTag("nextlevel").GetComponent<CircleCollider2D>().enabled = true;
		GameObject.FindWithTag("nextlevel").transform.FindChild("pelmeni").GetComponent<AnimController>().enabled = true;
		GameObject.FindWithTag("nextlevel").GetComponent<FadeObjectController>().TempAlpha = 1f;
		GameObject.FindWithTag("nextlevel").transform.FindChild("pelmeni").GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);
		GameObject.FindWithTag("nextlevel").transform.FindChild("Particle System1").gameObject.SetActive(true);
		GameObject.FindWithTag("nextlevel").transform.FindChild("Particle System2").gameObject.SetActive(true);

		// FindGameObjectsWithTag returns only active objects, so coins that InitStage hid as
		// already eaten stay disabled.
		GameObject[] obj = GameObject.FindGameObjectsWithTag("Coin");
		for (int i = 0; i < obj.Length; i++)
		{
			obj[i].GetComponent<CoinController>().enabled = true;
			obj[i].GetComponent<CircleCollider2D>().enabled = true;
			obj[i].GetComponent<FadeObjectController>().TempAlpha = 1f;
		}
		obj = GameObject.FindGameObjectsWithTag("DoubleJump");
		for (int i = 0; i < obj.Length; i++)
		{
			obj[i].GetComponent<AnimController>().enabled = true;
			obj[i].GetComponent<CircleCollider2D>().enabled = true;
			obj[i].GetComponent<FadeObjectController>().TempAlpha = 1f;
		}
	}

	public void DisableGamePlay()
	{
		GameObject.FindWithTag("nextlevel").GetComponent<CircleCollider2D>().enabled = false;
		GameObject.FindWithTag("nextlevel").transform.FindChild("pelmeni").GetComponent<AnimController>().enabled = false;
		GameObject.FindWithTag("nextlevel").transform.FindChild("pelmeni").GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);
		GameObject.FindWithTag("nextlevel").transform.FindChild("Particle System1").gameObject.SetActive(false);
		GameObject.FindWithTag("nextlevel").transform.FindChild("Particle System2").gameObject.SetActive(false);
		GameObject[] obj = GameObject.FindGameObjectsWithTag("Coin");
		for (int i = 0; i < obj.Length; i++)
		{
			// Each item is set back to its first animation frame before its controller is stopped,
			// so the frozen stage shows a steady image.
			obj[i].GetComponent<SpriteRenderer>().sprite = obj[i].GetComponent<CoinController>()._coin[0];
			obj[i].GetComponent<CoinController>().enabled = false;
			obj[i].GetComponent<CircleCollider2D>().enabled = false;
		}
		obj = GameObject.FindGameObjectsWithTag("DoubleJump");
		for (int i = 0; i < obj.Length; i++)
		{
			obj[i].GetComponent<SpriteRenderer>().sprite = obj[i].GetComponent<AnimController>()._sp[0];
			obj[i].GetComponent<AnimController>().enabled = false;
			obj[i].GetComponent<CircleCollider2D>().enabled = false;
		}
	}

	/// <summary>
	/// Reports a change when the PlayerSprite is off (-99,0,0), the goal is off (-100,0,0), or any
	/// cell has an active child. These are the values InitStage(true) writes, so a freshly reset
	/// stage returns false.
	/// </summary>
	public bool IsChangedBlockPlacement()
	{
		bool result = false;

		if (GameObject.FindWithTag("PlayerSprite").transform.localPosition != new Vector3(-99f, 0f, 0f))
		{
			result = true;
		}
		else if (GameObject.FindWithTag("nextlevel").transform.localPosition != new Vector3(-100f, 0f, 0f))
		{
			result = true;
		}
		else
		{

			for (int x = 0; x < CSData.MAX_WIDTH; x++)
			{
				for (int y = 0; y < CSData.MAX_HEIGHT; y++)
				{
					Transform cell = GameObject.Find(string.Format("Stage/Block{0:d2}{1:d2}", x, y)).transform;

					for (int i = 0; i < cell.childCount; i++)
					{
						if (cell.GetChild(i).gameObject.activeSelf)
						{
							result = true;
							// The break leaves only the child loop, so the cell scan goes on, but
							// result is never set back to false.
							break;
						}
					}
				}
			}
		}

		return result;
	}

	/// <summary>
	/// With isNew true it empties the map and parks the player marker and goal; with false it
	/// rebuilds CSData.selectedCustomMapItem.
	/// </summary>
	public void InitStage(bool isNew)
	{
		Transform t;
		for (int x = 0; x < CSData.MAX_WIDTH; x++)
		{
			for (int y = 0; y < CSData.MAX_HEIGHT; y++)
			{
				t = GameObject.Find(string.Format("Stage/Block{0:d2}{1:d2}", x, y)).transform;

				for (int i = 0; i < t.childCount; i++)
				{
					// Cell children are switched on later by kind name; turning them all off here
					// empties the stage.
					t.GetChild(i).gameObject.SetActive(false);
				}
			}
		}

		if (isNew)
		{
			GameObject.FindWithTag("PlayerSprite").transform.localPosition = new Vector3(-99f, 0f, 0f);
			if (GameObject.FindWithTag("nextlevel") == null)
			{
				// The goal is created when missing, because later lines dereference the nextlevel
				// tag without a null check.
				t = (Instantiate(goal, transform.position, transform.rotation) as GameObject).transform;
				t.transform.parent = transform;
			}
			GameObject.FindWithTag("nextlevel").transform.localPosition = new Vector3(-100f, 0f, 0f);
			// The coin count starts from 0 for a new map; loading a map counts its coins from 0 too.
			CSData.useMapCoinCount = 0;
		}
		else
		{
			CustomMapItem map = CSData.selectedCustomMapItem;
			CSData.useMapCoinCount = 0;
			if (GameObject.FindWithTag("nextlevel") == null)
			{
				t = (Instantiate(goal, transform.position, transform.rotation) as GameObject).transform;
				t.transform.parent = transform;
			}

			for (int x = 0; x < CSData.MAX_WIDTH; x++)
			{
				for (int y = 0; y < CSData.MAX_HEIGHT; y++)
				{
					// "-" marks an empty cell, and any other string names the cell child to
					// activate. For example, "BlockF" at x=3, y=5 activates
					// Stage/Block0305/BlockF.
					if (!string.Equals(map.Block[x, y], "-"))
					{
						t = GameObject.Find(string.Format("Stage/Block{0:d2}{1:d2}", x, y)).transform.FindChild(map.Block[x, y]);
						t.gameObject.SetActive(true);

						// Fading and jumping blocks get back their first sprite, no fade, full
						// alpha and an enabled collider. Side-jump blocks only get their collider
						// back.
						switch (map.Block[x, y])
						{
							case "BlockF":
								t.GetComponent<SpriteRenderer>().sprite = t.GetComponent<csFBlock>()._sprite[0];
								t.GetComponent<FadeObjectController>().isFade = false;
								t.GetComponent<FadeObjectController>().TempAlpha = 1f;
								t.GetComponent<BoxCollider2D>().enabled = true;
								break;

							case "BlockFJ":
								t.GetComponent<SpriteRenderer>().sprite = t.GetComponent<JumpController>().jumpSprite[0];
								t.GetComponent<FadeObjectController>().isFade = false;
								t.GetComponent<FadeObjectController>().TempAlpha = 1f;
								t.GetComponent<BoxCollider2D>().enabled = true;
								break;

							case "BlockLJ":
							case "BlockRJ":
								t.GetComponent<BoxCollider2D>().enabled = true;

								break;

							case "Coin":
								// Every Coin cell is counted, even one hidden next as already
								// eaten in shared play. Eaten coins are matched by the cell name
								// plus ",Coin", e.g. Block0305,Coin.
								CSData.useMapCoinCount++;
								if (CSData.currScene == SceneName.MAP_SHARE && CSData.eatenItem != null && CSData.eatenItem.Contains(t.transform.parent.name + ",Coin"))
									t.gameObject.SetActive(false);

								break;
						}

						// An opaque white colour and a zero local offset undo any tint or movement
						// left from a previous run.
						t.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);
						t.localPosition = Vector3.zero;
					}
				}
			}

			// Player placement depends on the scene and mode. In the store and plain editing, the
			// PlayerSprite marker is moved. In shared play and test play, the live player is
			// replaced by a new one from AddPlayer at map.PlayerPos.
			if (CSData.currScene == SceneName.MAP_STORE)
			{
				GameObject.FindWithTag("PlayerSprite").transform.localPosition = map.PlayerPos;
			}
			else if (CSData.currScene == SceneName.MAP_SHARE || (CSData.currScene == SceneName.MAP_EDIT && CSData.gameMode == GameMode.MAP_EDIT_PLAY))
			{
				if (GameObject.FindWithTag("Player") != null)
					Destroy(GameObject.FindWithTag("Player").gameObject);

				GameObject.Find("Stage").GetComponent<MapEditorStageController>().AddPlayer(map.PlayerPos);

			}
			else if (CSData.currScene == SceneName.MAP_EDIT && CSData.gameMode == GameMode.MAP_EDIT)
			{
				GameObject.FindWithTag("PlayerSprite").transform.localPosition = map.PlayerPos;
			}

			GameObject.FindWithTag("nextlevel").transform.localPosition = map.GoalPos;
		}
	}
	/// <summary>
	/// The order matters: freeze, rebuild from the selected map (which respawns the player in play
	/// modes), then enable the objects that are active after the rebuild.
	/// </summary>
	public void RestartGame()
	{
		GameObject.Find("Stage").GetComponent<MapEditorStageController>().DisableGamePlay();
		GameObject.Find("Stage").GetComponent<MapEditorStageController>().InitStage(false);
		GameObject.Find("Stage").GetComponent<MapEditorStageController>().EnableGamePlay();
	}

	/// <summary>
	/// Toggles CSData.recording only while recordMode is on. The recorder background is made almost
	/// invisible (alpha 0.001) while recording and set back to 1 afterwards. In 03_opening this
	/// applies to both the Opening and Map buttons; elsewhere it applies to the single Recorder
	/// object.
	/// </summary>
	void OnRecord()
	{
		CSData.playSound("snd_click", 1.0f);
		Log.Write(string.Format("[click]RecordButton\nrecordMode:{0}", CSData.recordMode));

		if (CSData.recordMode)
		{
			if (!CSData.recording)
			{
				CSData.recording = true;
				if (Application.loadedLevelName == "03_opening")
				{
					GameObject.Find("Opening/UIPanel/Buttons/Recorder/Background").GetComponent<UISprite>().alpha = 0.001f;
					GameObject.Find("Map/UIPanel/Buttons/Recorder/Background").GetComponent<UISprite>().alpha = 0.001f;
				}
				else
				{
					GameObject.Find("Recorder/Background").GetComponent<UISprite>().alpha = 0.001f;
				}
				Log.Write("Start Recording");
			}
			else
			{
				CSData.recording = false;
				if (Application.loadedLevelName == "03_opening")
				{
					GameObject.Find("Opening/UIPanel/Buttons/Recorder/Background").GetComponent<UISprite>().alpha = 1f;
					GameObject.Find("Map/UIPanel/Buttons/Recorder/Background").GetComponent<UISprite>().alpha = 1f;
				}
				else
				{
					GameObject.Find("Recorder/Background").GetComponent<UISprite>().alpha = 1f;
				}
				Log.Write("Stop Recording");
			}
		}
	}
}
