// 07_map_editor: the editor's side menu (palette, sub-palettes, menu buttons, coin counter) and the
// popups of the store and the editor (MapStorePopupController and its windows).
using NguiExtend;
using UnityEngine;

static partial class Scenes
{
	/// <summary>
	/// Numbers the palette 4 to 20 and the menu 0 to 3 on one list. The cannon entry (9) and the
	/// spike entry (14) carry MapEditorToggle and hidden sub-palettes with their own numbers. The
	/// windows wired here use the popup paths that MapPopups builds out.
	/// </summary>
	static void MapEditorSideMenu(GameObject sideMenu, GameObject popup)
	{
		MapEditorButtonController controller = B.Add<MapEditorButtonController>(sideMenu);
		NguiExButtonList list = IdList(sideMenu);
		controller.errWindow = B.Child(popup, "Error");
		controller.inputMapNameWindow = B.Child(popup, "InputMapName");
		controller.uploadingWindow = B.Child(popup, "Uploading");
		controller.showADWindow = B.Child(popup, "ShowAD");
		// The coin counter starts at CSData.MaxMapCoinCount.
		controller.useCoinCount = B.Label(sideMenu, "CoinCount/Count", CSData.MaxMapCoinCount.ToString());

		GameObject grid = B.Child(sideMenu, "ScrollView/Grid");
		MapPaletteEntry(list, grid, "Player", 4);
		MapPaletteEntry(list, grid, "Goal", 5);
		MapPaletteEntry(list, grid, "Coin", 6);
		MapPaletteEntry(list, grid, "BlockF", 7);
		MapPaletteEntry(list, grid, "BlockN", 8);
		MapPaletteEntry(list, grid, "Block2J", 10);
		MapPaletteEntry(list, grid, "BlockFJ", 11);
		GameObject cannons = MapPaletteEntry(list, grid, "BlockLJ", 9);
		B.Add<MapEditorToggle>(cannons);
		GameObject cannonSub = B.Off(B.Child(cannons, "BlockLJSub"));
		MapPaletteVariant(list, cannonSub, "BlockLJ", 12, 1f, 0f);
		// The cannon variants differ only by a mirror: BlockRJ has x scale -1.
		MapPaletteVariant(list, cannonSub, "BlockRJ", 13, -1f, 0f);
		GameObject spikes = MapPaletteEntry(list, grid, "BlockT", 14);
		B.Add<MapEditorToggle>(spikes);
		GameObject spikeSub = B.Off(B.Child(spikes, "BlockTSub"));
		// The spike variants keep scale 1 and only turn: up 0°, down 180°, right -90°, left 90°.
		MapPaletteVariant(list, spikeSub, "BlockUT", 15, 1f, 0f);
		MapPaletteVariant(list, spikeSub, "BlockDT", 16, 1f, 180f);
		MapPaletteVariant(list, spikeSub, "BlockRT", 17, 1f, -90f);
		MapPaletteVariant(list, spikeSub, "BlockLT", 18, 1f, 90f);
		MapPaletteEntry(list, grid, "BlockSPB", 19);
		MapPaletteEntry(list, grid, "BloodA", 20);

		GameObject menu = B.Child(sideMenu, "MenuView");
		B.Sprite(menu, "Upload", "button_crt_upload_off");
		// Upload starts hidden with its collider off, and TestPlay starts visible with its
		// collider off. Clicking either is refused by Target as "not active" or "not clickable".
		B.Off(B.ListButton(list, menu, "Upload", 2)).GetComponent<BoxCollider>().enabled = false;
		B.Sprite(menu, "TestPlay", "button_crt_test_off");
		B.ListButton(list, menu, "TestPlay", 1).GetComponent<BoxCollider>().enabled = false;
		B.ListButton(list, menu, "Eraser", 3);
		// Eraser gets the same Slot highlight as the palette entries, but no icon.
		MapSlot(B.Child(menu, "Eraser"));
		B.ListButton(list, menu, "BackButton", 0);
		// BackButton is placed at (530, 330).
		B.At(B.Child(menu, "BackButton"), 530f, 330f);
	}

	// A palette entry: its button, the icon and the highlight ("Slot", tagged so Init finds it).
	static GameObject MapPaletteEntry(NguiExButtonList list, GameObject grid, string name, int id)
	{
		GameObject entry = B.ListButton(list, grid, name, id);
		B.Sprite(entry, "Image", "palette_" + name);
		MapSlot(entry);
		return entry;
	}

	static void MapSlot(GameObject entry)
	{
		// Each highlight starts fully transparent.
		UISprite slot = B.Sprite(entry, "Slot", "palette_slot");
		slot.gameObject.tag = "Slot";
		slot.alpha = 0f;
	}

	// A sub-palette choice; its scale and rotation are copied onto the entry's icon.
	static void MapPaletteVariant(NguiExButtonList list, GameObject sub, string name, int id, float scaleX, float angle)
	{
		GameObject variant = B.ListButton(list, sub, name, id);
		// The icon goes on the sub-palette child with the variant's name.
		B.Sprite(sub, name, "palette_" + name);
		variant.transform.localScale = new Vector3(scaleX, 1f, 1f);
		variant.transform.localRotation = Quaternion.Euler(0f, 0f, angle);
	}

	static void MapPopups(GameObject uiRoot, GameObject popup, GameObject sideMenu, GameObject backButton)
	{
		// Everything shares one list on Popup: window buttons take 0 to 17 and the rating stars
		// 100 to 104.
		MapStorePopupController controller = B.Add<MapStorePopupController>(popup);
		NguiExButtonList list = IdList(popup);
		// UI Root's BackButton, which MapEditor left hidden, joins the list as 0.
		B.ListButton(list, uiRoot, "BackButton", 0);
		controller.sideMenu = sideMenu;
		controller.backButton = backButton;
		controller.previewCamera = GameObject.Find("Cameras").transform.FindChild("PreviewCamera").gameObject;

		controller.errWindow = MapWindow(popup, "Error");
		B.Label(controller.errWindow, "Text", "");
		B.ListButton(list, controller.errWindow, "OK", 1);

		controller.inputMapNameWindow = MapWindow(popup, "InputMapName");
		// The UIInput on each input field is what the type command sets.
		B.Add<UIInput>(B.Child(controller.inputMapNameWindow, "MapNameInputField"));
		B.ListButton(list, controller.inputMapNameWindow, "OK", 2);
		B.ListButton(list, controller.inputMapNameWindow, "Cancel", 3);

		controller.infoWindow = MapWindow(popup, "Info");
		B.Label(controller.infoWindow, "Text", "");
		B.ListButton(list, controller.infoWindow, "OK", 4);

		controller.uploadingWindow = MapWindow(popup, "Uploading");
		// Uploading has only a label and no buttons.
		B.Label(controller.uploadingWindow, "Text", "Uploading...");

		controller.ratingWindow = MapWindow(popup, "RatingWindow");
		controller.stars = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			// Star1 is 100 and Star5 is 104.
			controller.stars[i] = B.ListButton(list, controller.ratingWindow, "Stars/Star" + (i + 1), 100 + i);
			B.Sprite(controller.ratingWindow, "Stars/Star" + (i + 1), "rating_star");
		}
		B.ListButton(list, controller.ratingWindow, "OK", 5);
		B.ListButton(list, controller.ratingWindow, "Cancel", 6);

		controller.inputStringWindow = MapWindow(popup, "InputString");
		B.Add<UIInput>(B.Child(controller.inputStringWindow, "StringInputField"));
		B.ListButton(list, controller.inputStringWindow, "OK", 7);
		B.ListButton(list, controller.inputStringWindow, "Cancel", 8);

		controller.inputUserNameWindow = MapWindow(popup, "InputUserName");
		B.Add<UIInput>(B.Child(controller.inputUserNameWindow, "UserNameInputField"));
		B.ListButton(list, controller.inputUserNameWindow, "OK", 9);
		B.ListButton(list, controller.inputUserNameWindow, "Cancel", 10);

		controller.loadMap = MapWindow(popup, "LoadMap");
		B.ListButton(list, controller.loadMap, "Load", 11);
		B.ListButton(list, controller.loadMap, "New", 12);

		controller.ShowADWindow = MapWindow(popup, "ShowAD");
		B.ListButton(list, controller.ShowADWindow, "No", 13);
		B.ListButton(list, controller.ShowADWindow, "Yes", 14);

		controller.exitWindow = MapWindow(popup, "Exit");
		B.ListButton(list, controller.exitWindow, "Button/ExitButton", 15);
		B.ListButton(list, controller.exitWindow, "Button/CancelButton", 16);
		B.ListButton(list, controller.exitWindow, "Button/ReplayButton", 17);
		B.Sprite(controller.exitWindow, "Button/ReplayButton/Background", "button_replay3");
	}

	static GameObject MapWindow(GameObject popup, string name)
	{
		// Every window is a child of Popup and starts hidden.
		return B.Off(B.Child(popup, name));
	}
}
