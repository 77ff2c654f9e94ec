/*
 * Handles the map editor's palette and menu buttons. Each press reaches OnBtnMsg with an id; it
 * first resets the palette through Init, then picks a placement tool, opens a sub-palette, starts
 * a test play or runs the upload checks. The chosen tool goes to the Stage's
 * MapEditorStageController through blockState, and the chosen slot is lit by setting its sprite
 * alpha to 1. Starting a test play calls SetBlockPlacementInfo, which records the player, the goal
 * and every grid cell in customMapItem and blockInfo; UploadBlockData later turns those two fields
 * into text, so it needs that record to exist. A player sprite at (-99,0,0) or a goal at
 * (-100,0,0) counts as not placed.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapEditorButtonController : MonoBehaviour
{
    /// <summary>
    /// Shared message popup; its "Text" child label is rewritten before each showing, so one window
    /// serves every validation error.
    /// </summary>
    public GameObject errWindow;
    public GameObject inputMapNameWindow;
    public GameObject uploadingWindow;
    public GameObject showADWindow;
    /// <summary>
    /// Label showing how many map coins are left, filled by UpdateCoinData.
    /// </summary>
    public UILabel useCoinCount;

    /// <summary>
    /// Scratch reference to the grid cell currently being read; only SetBlockPlacementInfo uses it.
    /// </summary>
    private Transform cell;
    /// <summary>
    /// Layout record built by SetBlockPlacementInfo and read by UploadBlockData; it stays null
    /// until a test play has started.
    /// </summary>
    private CustomMapItem customMapItem;

    /// <summary>
    /// Per-cell flag used in SetBlockPlacementInfo: it stays 0 when no child of the cell is active,
    /// which marks the cell empty.
    /// </summary>
    private int activeCount;
    /// <summary>
    /// Block section of the upload text, built in SetBlockPlacementInfo and appended as-is in
    /// UploadBlockData.
    /// </summary>
    private string blockInfo = string.Empty;

    /// <summary>
    /// Every object tagged "Slot" that was active at the last Init; these are the highlight sprites
    /// that get hidden.
    /// </summary>
    private GameObject[] slots;

    /// <summary>
    /// Single entry point for every editor button, selected by btn_id. Init runs first so that on
    /// each press the sub-palettes, the stage Collider and all slot highlights start off; each case
    /// then turns on only what it needs.
    /// </summary>
    void OnBtnMsg(int btn_id)
    {
        Init();
        CSData.playSound("snd_click", 1f);

        switch (btn_id)
        {
            // Back button. In test play it returns to the editor, locks and hides Upload, and
            // brings back Test Play and Eraser; in edit mode it raises the black backdrop and
            // leaves for the map store.
            case 0:
                if (CSData.gameMode == GameMode.MAP_EDIT_PLAY)
                {
                    GameObject.Find("Stage").SendMessage("GotoMapEditor");

                    DisableUploadButton();

                    GameObject.Find("MenuView").transform.FindChild("Upload").gameObject.SetActive(false);
                    ActiveTestPlayButton();
                    GameObject.Find("MenuView").transform.FindChild("TestPlay").gameObject.SetActive(true);
                    GameObject.Find("MenuView").transform.FindChild("Eraser").gameObject.SetActive(true);
                }
                else if (CSData.gameMode == GameMode.MAP_EDIT)
                {
                    GameObject.Find("UI Root_Result/Popup").transform.FindChild("BlackBack").gameObject.SetActive(true);
                    GameObject.Find("Stage").SendMessage("GotoMapStore", GameMode.MAP_EDIT);
                }
                break;
            // Test play. The goal is checked before the player, so a map missing both shows
            // "Please, Add Goal." first.
            case 1:
                if (ISAddGoal() && ISAddPlayer())
                {
                    InitToggle("All");
                    // The mode switches before the snapshot. Collider and Grid_50 are hidden, and
                    // SetBlockPlacementInfo reads the placed player and goal before EnableGamePlay
                    // starts the stage.
                    CSData.gameMode = GameMode.MAP_EDIT_PLAY;

                    GameObject.Find("Stage").transform.FindChild("Collider").gameObject.SetActive(false);
                    GameObject.Find("Stage").transform.FindChild("Grid_50").gameObject.SetActive(false);                    

                    SetBlockPlacementInfo();
                    GameObject.Find("Stage").GetComponent<MapEditorStageController>().EnableGamePlay();

                    // The palette and Eraser are hidden, and Test Play is locked, for the whole
                    // test run; case 0 brings Test Play and Eraser back.
                    transform.FindChild("ScrollView").gameObject.SetActive(false);
                    transform.FindChild("MenuView/Eraser").gameObject.SetActive(false);

                    DisableTestPlayButton();
                }
                else if (ISAddGoal() == false)
                {
                    errWindow.transform.FindChild("Text").GetComponent<UILabel>().text = "Please, Add Goal.";

                    if (CSData.adGGOn)
                        GameObject.Find("ADManager").SendMessage("OnHideBannerTopAd");
                    errWindow.SetActive(true);
                }
                else
                {
                    errWindow.transform.FindChild("Text").GetComponent<UILabel>().text = "Please, Add Player.";

                    if (CSData.adGGOn)
                        GameObject.Find("ADManager").SendMessage("OnHideBannerTopAd");
                    errWindow.SetActive(true);
                }
                break;
            // Upload. It needs a finished test. Below the free-map limit it goes straight to
            // naming. Above it, the ad window opens only when an ad is ready and the ad count is
            // under its limit; otherwise naming still opens. Example: with a limit of 3 and
            // MapCreatorCount 3, a ready ad and ADCountMap 0 open showADWindow.
            case 2:
                InitToggle("All");
                if (CSData.isTestDone)
                {
                    // The stored count is read with a default of 0, so a first-time creator is
                    // always under the free limit while that limit is positive.
                    if (SecurityPlayerPrefs.GetInt("MapCreatorCount", 0) < CSData.MAX_FREE_CREATE_MAP_COUNT)
                        ReadyUpload();
                    else
                    {
                        Debug.Log("isready:" + GameObject.Find("ADManager").GetComponent<LoadAds>().IsReady() + "," 
                            + SecurityPlayerPrefs.GetInt("ADCountMap", 0));
                        if (GameObject.Find("ADManager").GetComponent<LoadAds>().IsReady() && SecurityPlayerPrefs.GetInt("ADCountMap", 0) < CSData.MAX_CREATE_ADCOUNT)
                        {
                            showADWindow.SetActive(true);
                        }
                        else
                        {
                            ReadyUpload();
                        }
                    }
                }
                else
                {
                    if (CSData.adGGOn)
                        GameObject.Find("ADManager").SendMessage("OnHideBannerTopAd");
                    errWindow.transform.FindChild("Text").GetComponent<UILabel>().text = "Test your map.";
                    errWindow.SetActive(true);
                }
                break;
            // Cases 3 to 8, 19 and 20 pick a single tool: clear both sub-palette flags, set
            // blockState, and light only that slot.
            case 3:
                InitToggle("All");
                GameObject.Find("Stage").GetComponent<MapEditorStageController>().blockState = MapEditBlockState.Eraser;
                GameObject.Find("MenuView/Eraser/Slot").GetComponent<UISprite>().alpha = 1.0f;
                break;
            case 4:
                InitToggle("All");
                GameObject.Find("Stage").GetComponent<MapEditorStageController>().blockState = MapEditBlockState.Player;
                GameObject.Find("Grid/Player/Slot").GetComponent<UISprite>().alpha = 1.0f;
                break;
            case 5:
                InitToggle("All");
                GameObject.Find("Stage").GetComponent<MapEditorStageController>().blockState = MapEditBlockState.Goal;
                GameObject.Find("Grid/Goal/Slot").GetComponent<UISprite>().alpha = 1.0f;
                break;
            case 6:
                InitToggle("All");
                GameObject.Find("Stage").GetComponent<MapEditorStageController>().blockState = MapEditBlockState.Coin;
                GameObject.Find("Grid/Coin/Slot").GetComponent<UISprite>().alpha = 1.0f;
                break;
            case 7:
                InitToggle("All");
                GameObject.Find("Stage").GetComponent<MapEditorStageController>().blockState = MapEditBlockState.BlockF;
                GameObject.Find("Grid/BlockF/Slot").GetComponent<UISprite>().alpha = 1.0f;
                break;
            case 8:
                InitToggle("All");
                GameObject.Find("Stage").GetComponent<MapEditorStageController>().blockState = MapEditBlockState.BlockN;
                GameObject.Find("Grid/BlockN/Slot").GetComponent<UISprite>().alpha = 1.0f;
                break;
            case 9:
                // Opens or closes the LJ sub-palette. InitToggle("BlockLJ") resets only the BlockT
                // flag, so pressing twice toggles it: the first press opens it, the second closes it.
                InitToggle("BlockLJ");
                GameObject.Find("Grid/BlockLJ/Slot").GetComponent<UISprite>().alpha = 1.0f;
                if (transform.FindChild("ScrollView/Grid/BlockLJ").GetComponent<MapEditorToggle>().toggleVaue == false)
                {
                    transform.FindChild("ScrollView/Grid/BlockLJ/BlockLJSub").gameObject.SetActive(true);
                    // The stage Collider is shown while either sub-palette is open and hidden
                    // again when it closes or an option is chosen.
                    GameObject.Find("Stage").transform.FindChild("Collider").gameObject.SetActive(true);
                    transform.FindChild("ScrollView/Grid/BlockLJ").GetComponent<MapEditorToggle>().toggleVaue = true;
                }
                else
                {
                    transform.FindChild("ScrollView/Grid/BlockLJ/BlockLJSub").gameObject.SetActive(false);
                    GameObject.Find("Stage").transform.FindChild("Collider").gameObject.SetActive(false);
                    transform.FindChild("ScrollView/Grid/BlockLJ").GetComponent<MapEditorToggle>().toggleVaue = false;
                }
                break;
            case 10:
                InitToggle("All");
                GameObject.Find("Grid/Block2J/Slot").GetComponent<UISprite>().alpha = 1.0f;
                GameObject.Find("Stage").GetComponent<MapEditorStageController>().blockState = MapEditBlockState.Block2J;
                break;
            case 11:
                InitToggle("All");
                GameObject.Find("Grid/BlockFJ/Slot").GetComponent<UISprite>().alpha = 1.0f;
                GameObject.Find("Stage").GetComponent<MapEditorStageController>().blockState = MapEditBlockState.BlockFJ;
                break;
            // Left or right jump variant chosen from the LJ sub-palette. Copying the option's
            // localScale onto the palette image makes the icon match the choice, for example a
            // mirrored scale for the right variant. InitToggle("All") has cleared the flag, so the
            // next case-9 press reopens the sub-palette.
            case 12:
                InitToggle("All");
                GameObject.Find("Grid/BlockLJ/Slot").GetComponent<UISprite>().alpha = 1.0f;
                GameObject.Find("Stage").GetComponent<MapEditorStageController>().blockState = MapEditBlockState.BlockLJ;
                GameObject.Find("Grid/BlockLJ/Image").transform.localScale = transform.FindChild("ScrollView/Grid/BlockLJ/BlockLJSub/BlockLJ").transform.localScale;
                transform.FindChild("ScrollView/Grid/BlockLJ/BlockLJSub").gameObject.SetActive(false);
                GameObject.Find("Stage").transform.FindChild("Collider").gameObject.SetActive(false);
                break;
            case 13:
                InitToggle("All");
                GameObject.Find("Grid/BlockLJ/Slot").GetComponent<UISprite>().alpha = 1.0f;
                GameObject.Find("Stage").GetComponent<MapEditorStageController>().blockState = MapEditBlockState.BlockRJ;
                GameObject.Find("Grid/BlockLJ/Image").transform.localScale = transform.FindChild("ScrollView/Grid/BlockLJ/BlockLJSub/BlockRJ").transform.localScale;
                transform.FindChild("ScrollView/Grid/BlockLJ/BlockLJSub").gameObject.SetActive(false);
                GameObject.Find("Stage").transform.FindChild("Collider").gameObject.SetActive(false);
                break;
            // Same open/close toggle as case 9, for the T sub-palette; InitToggle("BlockT") clears
            // only the LJ flag, so BlockT's own flag survives.
            case 14:
                InitToggle("BlockT");
                GameObject.Find("Grid/BlockT/Slot").GetComponent<UISprite>().alpha = 1.0f;
                if (transform.FindChild("ScrollView/Grid/BlockT").GetComponent<MapEditorToggle>().toggleVaue == false)
                {
                    transform.FindChild("ScrollView/Grid/BlockT/BlockTSub").gameObject.SetActive(true);
                    GameObject.Find("Stage").transform.FindChild("Collider").gameObject.SetActive(true);                    
                    transform.FindChild("ScrollView/Grid/BlockT").GetComponent<MapEditorToggle>().toggleVaue = true;
                }
                else
                {
                    transform.FindChild("ScrollView/Grid/BlockT/BlockTSub").gameObject.SetActive(false);
                    GameObject.Find("Stage").transform.FindChild("Collider").gameObject.SetActive(false);
                    transform.FindChild("ScrollView/Grid/BlockT").GetComponent<MapEditorToggle>().toggleVaue = false;
                }
                break;
            // Cases 15 to 18 pick one of the four T orientations, copying both rotation and scale
            // from the chosen option onto the palette image so the icon matches the placed block.
            case 15:
                InitToggle("All");
                GameObject.Find("Grid/BlockT/Slot").GetComponent<UISprite>().alpha = 1.0f;
                GameObject.Find("Grid/BlockT/Image").transform.localRotation = transform.FindChild("ScrollView/Grid/BlockT/BlockTSub/BlockUT").transform.localRotation;
                GameObject.Find("Grid/BlockT/Image").transform.localScale = transform.FindChild("ScrollView/Grid/BlockT/BlockTSub/BlockUT").transform.localScale;
                GameObject.Find("Stage").GetComponent<MapEditorStageController>().blockState = MapEditBlockState.BlockUT;
                transform.FindChild("ScrollView/Grid/BlockT/BlockTSub").gameObject.SetActive(false);
                GameObject.Find("Stage").transform.FindChild("Collider").gameObject.SetActive(false);
                break;
            case 16:
                InitToggle("All");
                GameObject.Find("Grid/BlockT/Slot").GetComponent<UISprite>().alpha = 1.0f;
                GameObject.Find("Grid/BlockT/Image").transform.localRotation = transform.FindChild("ScrollView/Grid/BlockT/BlockTSub/BlockDT").transform.localRotation;
                GameObject.Find("Grid/BlockT/Image").transform.localScale = transform.FindChild("ScrollView/Grid/BlockT/BlockTSub/BlockDT").transform.localScale;
                GameObject.Find("Stage").GetComponent<MapEditorStageController>().blockState = MapEditBlockState.BlockDT;
                transform.FindChild("ScrollView/Grid/BlockT/BlockTSub").gameObject.SetActive(false);
                GameObject.Find("Stage").transform.FindChild("Collider").gameObject.SetActive(false);
                break;
            case 17:
                InitToggle("All");
                GameObject.Find("Grid/BlockT/Slot").GetComponent<UISprite>().alpha = 1.0f;
                GameObject.Find("Grid/BlockT/Image").transform.localRotation = transform.FindChild("ScrollView/Grid/BlockT/BlockTSub/BlockRT").transform.localRotation;
                GameObject.Find("Grid/BlockT/Image").transform.localScale = transform.FindChild("ScrollView/Grid/BlockT/BlockTSub/BlockRT").transform.localScale;
                GameObject.Find("Stage").GetComponent<MapEditorStageController>().blockState = MapEditBlockState.BlockRT;
                transform.FindChild("ScrollView/Grid/BlockT/BlockTSub").gameObject.SetActive(false);
                GameObject.Find("Stage").transform.FindChild("Collider").gameObject.SetActive(false);
                break;
            case 18:
                InitToggle("All");
                GameObject.Find("Grid/BlockT/Slot").GetComponent<UISprite>().alpha = 1.0f;
                GameObject.Find("Grid/BlockT/Image").transform.localRotation = transform.FindChild("ScrollView/Grid/BlockT/BlockTSub/BlockLT").transform.localRotation;
                GameObject.Find("Grid/BlockT/Image").transform.localScale = transform.FindChild("ScrollView/Grid/BlockT/BlockTSub/BlockLT").transform.localScale;
                GameObject.Find("Stage").GetComponent<MapEditorStageController>().blockState = MapEditBlockState.BlockLT;
                transform.FindChild("ScrollView/Grid/BlockT/BlockTSub").gameObject.SetActive(false);
                GameObject.Find("Stage").transform.FindChild("Collider").gameObject.SetActive(false);
                break;
            case 19:
                InitToggle("All");
                GameObject.Find("Grid/BlockSPB/Slot").GetComponent<UISprite>().alpha = 1.0f;
                GameObject.Find("Stage").GetComponent<MapEditorStageController>().blockState = MapEditBlockState.BlockSPB;
                break;
            case 20:
                InitToggle("All");
                GameObject.Find("Grid/BloodA/Slot").GetComponent<UISprite>().alpha = 1.0f;
                GameObject.Find("Stage").GetComponent<MapEditorStageController>().blockState = MapEditBlockState.BloodA;
                break;
        }
    }

    /// <summary>
    /// Opens the map-name input and asks the Popup to reset it; the top banner is hidden while the
    /// window is open.
    /// </summary>
    public void ReadyUpload()
    {
        inputMapNameWindow.SetActive(true);
        GameObject.Find("UI Root/Popup").SendMessage("InitInputMapNameWindow");

        if (CSData.adGGOn)
            GameObject.Find("ADManager").SendMessage("OnHideBannerTopAd");
    }

    /// <summary>
    /// Records the current layout into a new CustomMapItem, stores it in
    /// CSData.selectedCustomMapItem, and rebuilds blockInfo from scratch.
    /// </summary>
    public void SetBlockPlacementInfo()
    {
        customMapItem = new CustomMapItem();

        // Creator name: the Google Play player on Android when connected, the Game Center user on
        // iOS when authenticated, otherwise the literal "user".
        if (Application.platform == RuntimePlatform.Android && 
            GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
            customMapItem.Creator = GooglePlayManager.instance.player.name;
        else if (Application.platform == RuntimePlatform.IPhonePlayer &&
            Social.localUser.authenticated)
            customMapItem.Creator = Social.localUser.userName;
        else
            customMapItem.Creator = "user";
        
        // The player's placed position is saved and handed to the stage, then the editor sprite is
        // parked at (-99,0,0); from then on ISAddPlayer returns false until the sprite is placed
        // again.
        customMapItem.PlayerPos = GameObject.FindWithTag("PlayerSprite").transform.localPosition;
        GameObject.Find("Stage").GetComponent<MapEditorStageController>().AddPlayer(customMapItem.PlayerPos);
        GameObject.FindWithTag("PlayerSprite").transform.localPosition = new Vector3(-99, 0, 0);

        // When no goal object exists, one is made from the stage's goal prefab and parked at
        // (-100,0,0). FindWithTag after that cannot return null, and the recorded GoalPos is then
        // that parked position.
        if (GameObject.FindWithTag("nextlevel") == null)
        {
            GameObject go = Instantiate(GameObject.Find("Stage").GetComponent<MapEditorStageController>().goal, transform.position, transform.rotation) as GameObject;
            go.transform.parent = GameObject.Find("Stage").transform;
            GameObject.FindWithTag("nextlevel").transform.localPosition = new Vector3(-100, 0, 0);
        }
        customMapItem.GoalPos = GameObject.FindWithTag("nextlevel").transform.localPosition;

        blockInfo = "block:[";     
        // Cells are read with x (i) outer and y (j) inner, so blockInfo lists column by column.
        // Cell objects are found by two-digit names: i=3, j=5 gives "Stage/Block0305". A missing
        // cell object throws on .transform.
        for (int i = 0; i < CSData.MAX_WIDTH; i++)
        {
            for (int j = 0; j < CSData.MAX_HEIGHT; j++)
            {
                cell = GameObject.Find(string.Format("Stage/Block{0:d2}{1:d2}", i, j)).transform;
                activeCount = 0;
                for (int k = 0; k < cell.childCount; k++)
                {
                    // Only the first active child counts: its name becomes the cell's type and the
                    // loop breaks, so any later active children are ignored.
                    if (cell.GetChild(k).gameObject.activeSelf)
                    {
                        customMapItem.Block[i, j] = cell.GetChild(k).gameObject.name;
                        blockInfo += "{" + string.Format("type:{0}", cell.GetChild(k).gameObject.name) + "}";
                        activeCount++;
                        break;
                    }
                }
                
                // A cell with no active child is recorded as "-" in both the array and the string,
                // e.g. "{type:-}".
                if (activeCount == 0)
                {                    
                    customMapItem.Block[i, j] = "-";
                    blockInfo += "{type:-}";                                    
                }

                // Cell (23,15) is treated as the last one and closes the list with "]"; every
                // other cell gets a comma, giving "block:[{type:-},{type:BlockF},...]".
                if (i == 23 && j == 15)
                {
                    blockInfo += "]";
                }
                else
                {
                    blockInfo += ",";
                }
            }
        }
        CSData.selectedCustomMapItem = customMapItem;
    }

    /// <summary>
    /// Resets the palette to its closed state. The palette items are activated before the slot
    /// search because FindGameObjectsWithTag returns only active objects.
    /// </summary>
    public void Init()
    {
        transform.FindChild("ScrollView/Grid/Coin").gameObject.SetActive(true);

        transform.FindChild("ScrollView/Grid/BlockF").gameObject.SetActive(true);

        transform.FindChild("ScrollView/Grid/BlockN").gameObject.SetActive(true);

        transform.FindChild("ScrollView/Grid/Block2J").gameObject.SetActive(true);

        transform.FindChild("ScrollView/Grid/BlockFJ").gameObject.SetActive(true);

        transform.FindChild("ScrollView/Grid/BlockLJ").gameObject.SetActive(true);
        transform.FindChild("ScrollView/Grid/BlockLJ/BlockLJSub").gameObject.SetActive(false);

        transform.FindChild("ScrollView/Grid/BlockT").gameObject.SetActive(true);
        transform.FindChild("ScrollView/Grid/BlockT/BlockTSub").gameObject.SetActive(false);
        // The stage Collider is switched off here as well, so pressing any button closes an open
        // sub-palette's collider before the case runs.
        GameObject.Find("Stage").transform.FindChild("Collider").gameObject.SetActive(false);

        slots = GameObject.FindGameObjectsWithTag("Slot");
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i].GetComponent<UISprite>().alpha = 0.0f;
        }
    }

    /// <summary>
    /// Shows the coins left, never negative: with MaxMapCoinCount 10 and useMapCoinCount 3 it shows
    /// "7", and with 12 used it shows "0".
    /// </summary>
    void UpdateCoinData()
    {
        useCoinCount.text = CSData.MaxMapCoinCount - CSData.useMapCoinCount > 0 ?
            (CSData.MaxMapCoinCount - CSData.useMapCoinCount).ToString() : "0";
    }

    /// <summary>
    /// Shows the uploading window and sets timeScale to 0, so time-scaled updates stop while it
    /// sends. customMapItem must already be set by a test play, or reading its positions throws a
    /// NullReferenceException.
    /// </summary>
    public void UploadBlockData()
    {
        uploadingWindow.SetActive(true);
        Time.timeScale = 0;

        // Resulting text, e.g. "player:{x:1,y:2,z:0},goal:{x:5,y:3,z:0},block:[...]", sent with
        // the map name and creator through CustomMapDataController.SendBlockData.
        string data = "player:{" + string.Format("x:{0},y:{1},z:{2}", customMapItem.PlayerPos.x, customMapItem.PlayerPos.y, customMapItem.PlayerPos.z) + "},";
        data += "goal:{" + string.Format("x:{0},y:{1},z:{2}", customMapItem.GoalPos.x, customMapItem.GoalPos.y, customMapItem.GoalPos.z) + "},";
        data += blockInfo;
        
        GameObject.Find("Stage").GetComponent<CustomMapDataController>().SendBlockData(CSData.customMapName, customMapItem.Creator, data);
    }

    /// <summary>
    /// "All" resets both sub-palettes' toggle flags; "BlockLJ" resets BlockT's and "BlockT" BlockLJ's.
    /// </summary>
    void InitToggle(string value)
    {
        // Any other value leaves both flags unchanged.
        switch (value)
        {
            case "All":
                transform.FindChild("ScrollView/Grid/BlockLJ").GetComponent<MapEditorToggle>().toggleVaue = false;
                transform.FindChild("ScrollView/Grid/BlockT").GetComponent<MapEditorToggle>().toggleVaue = false;
                break;
            
            case "BlockLJ":
                transform.FindChild("ScrollView/Grid/BlockT").GetComponent<MapEditorToggle>().toggleVaue = false;
                break;
            case "BlockT":
                transform.FindChild("ScrollView/Grid/BlockLJ").GetComponent<MapEditorToggle>().toggleVaue = false;
                break;
        }
    }

    /// <summary>
    /// True once the goal has moved away from its parked (-100,0,0) spot. It expects an object
    /// tagged "nextlevel" to exist, since FindWithTag returns null otherwise and the property
    /// access would throw.
    /// </summary>
    public bool ISAddGoal()
    {
        bool isAdd = false;

        if (GameObject.FindWithTag("nextlevel").transform.localPosition != new Vector3(-100, 0, 0))
        {
            isAdd = true;
            return isAdd;
        }
        else
        {
            return isAdd;
        }

    }

    /// <summary>
    /// True once the player sprite has moved away from its parked (-99,0,0) spot; an object tagged
    /// "PlayerSprite" must exist for the same reason.
    /// </summary>
    public bool ISAddPlayer()
    {
        bool isAdd = false;

        if (GameObject.FindWithTag("PlayerSprite").transform.localPosition != new Vector3(-99, 0, 0))
        {
            isAdd = true;
            return isAdd;
        }
        else
        {
            return isAdd;
        }
    }    

    /// <summary>
    /// The enable and disable pairs below change the sprite and the BoxCollider together, so a
    /// button drawn as off also ignores clicks.
    /// </summary>
    void ActiveTestPlayButton()
    {
        GameObject.Find("MenuView").transform.FindChild("TestPlay").GetComponent<UISprite>().spriteName = "button_crt_test_on";
        GameObject.Find("MenuView").transform.FindChild("TestPlay").GetComponent<BoxCollider>().enabled = true;
    }

    void DisableTestPlayButton()
    {
        GameObject.Find("MenuView").transform.FindChild("TestPlay").GetComponent<UISprite>().spriteName = "button_crt_test_off";
        GameObject.Find("MenuView").transform.FindChild("TestPlay").GetComponent<BoxCollider>().enabled = false;
    }

    void ActiveUploadButton()
    {
        GameObject.Find("MenuView").transform.FindChild("Upload").GetComponent<UISprite>().spriteName = "button_crt_upload_on";
        GameObject.Find("MenuView").transform.FindChild("Upload").GetComponent<BoxCollider>().enabled = true;
    }

    void DisableUploadButton()
    {
        GameObject.Find("MenuView").transform.FindChild("Upload").GetComponent<UISprite>().spriteName = "button_crt_upload_off";
        GameObject.Find("MenuView").transform.FindChild("Upload").GetComponent<BoxCollider>().enabled = false;        
    }
}
