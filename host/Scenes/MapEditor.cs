// 07_map_editor: the custom maps. The stage of 24 by 16 editor cells (pooled from the cell prefab
// by MapEditorStageController), the map store list and preview, the editor's side menu, the
// popups, the result window of a shared play and the clear sequence.
using NguiExtend;
using UnityEngine;

static partial class Scenes
{
	/// <summary>
	/// Cameras and PreviewCamera are built first because MapStorePanel and MapPopups look them up
	/// with GameObject.Find. DataManager comes last so it can take the heart labels of the top bar.
	/// </summary>
	static void MapEditor()
	{
		DefineLayers();
		GameObject cameras = B.Path("Cameras");
		B.Add<Camera>(B.Child(cameras, "PreviewCamera"));
		Camera game = B.Add<Camera>(B.Child(cameras, "GameCamera"));
		// A size of 6.8 makes the game camera show 13.6 world units from top to bottom.
		game.orthographicSize = 6.8f;
		MapEditorBack(cameras);

		GameObject uiRoot = B.Path("UI Root");
		GameObject backButton = B.Off(B.Child(uiRoot, "BackButton"));
		GameObject popup = B.Child(uiRoot, "Popup");
		GameObject store = B.Child(uiRoot, "MapStorePanel");
		GameObject editor = B.Child(uiRoot, "MapEditorPanel");
		GameObject sideMenu = B.Child(editor, "SideMenu");

		GameObject stage = B.Path("Stage");
		MapEditorStageController stageController = B.Add<MapEditorStageController>(stage);
		B.Add<CustomMapDataController>(stage);
		// Grid_50 starts hidden.
		B.Off(B.Child(stage, "Grid_50"));
		// The overlay that covers the grid while a sub-palette is open, in front of the cells.
		GameObject overlay = B.Off(B.Child(stage, "Collider"));
		overlay.transform.localPosition = new Vector3(-0.125f, 1.125f, -1f);
		BoxCollider cover = B.Add<BoxCollider>(overlay);
		// An 18 by 12 box centred at (-0.125, 1.125) on the stage.
		cover.size = new Vector3(18f, 12f, 1f);
		// The kill zone below the grid: a hero that falls off the map dies.
		GameObject border = B.At(B.Child(stage, "Border"), -0.125f, -7f);
		border.tag = "Border";
		BoxCollider2D borderBox = B.Add<BoxCollider2D>(border);
		borderBox.size = new Vector2(40f, 1f);
		// A 40-unit-wide trigger, so the hero enters it instead of landing on it.
		borderBox.isTrigger = true;
		// The marker and the goal copy are parked far left, at x -99 and -100, away from the grid.
		GameObject marker = B.At(B.Child(stage, "PlayerSprite"), -99f, 0f);
		marker.tag = "PlayerSprite";
		B.Add<SpriteRenderer>(marker).sprite = B.Art("player_marker");
		stageController.goal = MapGoalPrefab();
		// The scene holds one copy of the goal under Stage, while the controller keeps the prefab
		// itself.
		GameObject goal = Object.Instantiate(stageController.goal) as GameObject;
		goal.name = "Goal";
		goal.transform.parent = stage.transform;
		goal.transform.localPosition = new Vector3(-100f, 0f, 0f);
		stageController.blockPrefab = MapCellPrefab();
		stageController.playerPrefab = PlayerPrefab("Player");
		stageController.backButton = backButton;

		MapStorePanel(store, popup, backButton);
		MapEditorSideMenu(sideMenu, popup);
		MapPopups(uiRoot, popup, sideMenu, backButton);
		MapResult();

		GameObject top = B.Path("UI Root_Top");
		B.Off(B.Child(top, "Camera"));
		B.Label(top, "Panel/StageTitle/MapName", "");
		B.Label(top, "Panel/StageTitle/Creator", "");
		UILabel heart = B.Label(top, "Panel/Heart/Count", "");
		UILabel maxHeart = B.Label(top, "Panel/Heart/Max", "");

		// Only the two heart labels of the top bar are wired; every other slot is an empty array,
		// not null.
		DataManager data = B.Add<DataManager>(B.Path("DataManager"));
		data._heartSprite = new UISprite[0];
		data._timer24 = new UILabel[0];
		data._heart = new[] { heart };
		data._maxHeart = new[] { maxHeart };
		data._gold = new UILabel[0];
		data._coin = new UILabel[0];
		data._timer = new UILabel[0];
	}

	/// <summary>
	/// Reuses the NguiExButtonList already on the object or adds one, so repeated calls on one
	/// object share a single numbering.
	/// </summary>
	static NguiExButtonList IdList(GameObject go)
	{
		return go.GetComponent<NguiExButtonList>() ?? B.Add<NguiExButtonList>(go);
	}

	// The map list: the sort buttons, the list rows and the preview of the chosen map.
	static void MapStorePanel(GameObject store, GameObject popup, GameObject backButton)
	{
		B.Add<csCustomMap>(store);
		GameObject buttons = B.Child(store, "Buttons");
		MapStoreButtonController controller = B.Add<MapStoreButtonController>(buttons);
		// The sort and action buttons share this list with the preview's Play (6) and Rate (8).
		NguiExButtonList list = IdList(buttons);
		B.ListButton(list, buttons, "New", 1);
		B.ListButton(list, buttons, "Rating", 2);
		B.ListButton(list, buttons, "RatingCount", 3);
		B.ListButton(list, buttons, "Search", 4);
		B.ListButton(list, buttons, "Create", 5);
		B.ListButton(list, buttons, "PlayCount", 9);
		B.ListButton(list, buttons, "Creator", 10);
		B.ListButton(list, buttons, "Favorate", 11);
		B.ListButton(list, buttons, "Like", 12);
		B.ListButton(list, buttons, "Back", 51);

		GameObject vertical = B.Child(store, "Vertical");
		GameObject preview = B.Off(B.Child(vertical, "Preview"));
		B.Label(preview, "MapName", "");
		B.Label(preview, "Creator", "");
		B.Label(preview, "PlayCount/Count", "0");
		B.Label(preview, "LikeCount/Count", "0");
		// The three preview stars start hidden.
		for (int i = 1; i <= 3; i++) B.Off(B.Sprite(preview, "Star/Star0" + i, "star").gameObject);
		B.ListButton(list, preview, "Play", 6);
		B.ListButton(list, preview, "Rate", 8);

		GameObject scroll = B.At(B.Child(vertical, "Scroll View"), -274f, 20f);
		B.Add<UIScrollView>(scroll);
		B.Add<UIPanel>(scroll);
		GameObject wrap = B.Child(scroll, "UIWrap Content");
		B.Add<UIWrapContent>(wrap);
		MapStoreController rows = B.Add<MapStoreController>(wrap);
		// Tapping a row calls showCustomMap on the row itself, and its FavorateStar calls
		// setFavorateItem. The star sprite starts at alpha 0.1.
		rows.itemPrefab = Engine.Prefab("MapItem", row =>
		{
			B.Add<csCustomMapItem>(row);
			B.Add<BoxCollider>(row);
			UIButtonMessage show = B.Add<UIButtonMessage>(row);
			show.target = row;
			show.functionName = "showCustomMap";
			B.Label(row, "MapID", "");
			B.Label(row, "MapName", "");
			B.Label(row, "Creator", "");
			B.Label(row, "MakeDate", "");
			B.Label(row, "LikeCount/Count", "0");
			B.Button(row, "FavorateStar", row, "setFavorateItem");
			B.Sprite(row, "FavorateStar/Star", "star_favorate").alpha = 0.1f;
		});

		controller.backButton = backButton;
		// Cameras/PreviewCamera must already exist: FindChild returns null when the child is
		// missing, and reading .gameObject then throws.
		controller.previewCamera = GameObject.Find("Cameras").transform.FindChild("PreviewCamera").gameObject;
		// These are the same popup paths that MapPopups builds out later.
		controller.errWindow = B.Child(popup, "Error");
		controller.ratingWindow = B.Child(popup, "RatingWindow");
		controller.inputStringWindow = B.Child(popup, "InputString");
		controller.infoWindow = B.Child(popup, "Info");
		controller.loadMapWindow = B.Child(popup, "LoadMap");
	}

	// The result window of a shared play, and the clear sequence that leads to it.
	static void MapResult()
	{
		GameObject success = B.Off(B.Child(B.Path("SuccessCamera"), "Success"));
		SuccessControl control = B.Add<SuccessControl>(success);
		control.effectPrefab = Engine.Prefab("StarEffect", fx => B.Add<SpriteRenderer>(fx).sprite = B.Art("star_effect"));
		GameObject score = B.Child(success, "Score");
		B.Off(B.Child(score, "Hole"));
		// The hole and all three stars start hidden.
		for (int i = 1; i <= 3; i++) B.Add<SpriteRenderer>(B.Off(B.Child(score, "Star" + i))).sprite = B.Art("star");
		// The clear animation plays each time Success is shown; its events are the sounds and the
		// end of the sequence.
		B.Animate(success, B.Anim("success", 1.5f, 0.2f, "playLaughSound", 1.0f, "successProcess")).playAutomatically = true;

		// The result popup keeps its own numbering: Home 0, Like 1, Replay 2, and OK 3 on the
		// lack-of-hearts window.
		GameObject popup = B.Path("UI Root_Result/Popup");
		MapStoreResultController result = B.Add<MapStoreResultController>(popup);
		NguiExButtonList list = IdList(popup);
		B.Off(B.Child(popup, "BlackBack"));
		GameObject window = B.Off(B.Child(popup, "ResultWindow"));
		for (int i = 1; i <= 3; i++) B.Off(B.Sprite(window, "Stars/Star0" + i, "star").gameObject);
		B.Label(window, "ResultTitle", "");
		B.Label(window, "PlayCount/Count", "");
		B.Label(window, "LikeCount/Count", "");
		B.Label(window, "MapNameLabel", "");
		B.Label(window, "ByNameLabel", "");
		B.ListButton(list, window, "Buttons/HomeButton", 0);
		B.ListButton(list, window, "Buttons/LikeButton", 1);
		B.ListButton(list, window, "Buttons/ReplayButton", 2);
		B.Sprite(window, "Buttons/ReplayButton/Background", "button_replay3");
		GameObject lack = B.Off(B.Child(popup, "LackHeart"));
		B.ListButton(list, lack, "OK", 3);
		result.resultWindow = window;
		result.lackHeartWindow = lack;
		result.success = success;
	}

	// MapEditorBackController: the background layers that the device's tilt shifts.
	static void MapEditorBack(GameObject cameras)
	{
		// The layers hang under GameCamera/Back and are named Layer0 to Layer6. They fill the
		// controller's own arrays, which must hold seven entries. Speeds step by 0.25, from 0.5 to
		// 2.0, half the step of the stage backdrop.
		GameObject back = B.Child(cameras, "GameCamera/Back");
		MapEditorBackController parallax = B.Add<MapEditorBackController>(back);
		for (int i = 0; i < 7; i++)
		{
			GameObject layer = B.Child(back, "Layer" + i);
			B.Add<SpriteRenderer>(layer).sprite = B.Art("editor_back_" + i);
			parallax.layer[i] = layer.transform;
			parallax.moveSpeed[i] = 0.5f + 0.25f * i;
		}
	}
}
