// 03_opening: the opening screen (buttons, option menu, popups, hearts display, plus menu), the
// store, and the three views' cameras; the stage map and the cross-promotion window have their
// own files.
using NguiExtend;
using UnityEngine;

static partial class Scenes
{
	static void Opening()
	{
		GameObject uiRoot = B.Path("UI Root");

		// The views: each is found by tag or by name and shown by turning its "Camera" child on.
		GameObject opening = B.Child(uiRoot, "Opening");
		opening.tag = "opening";
		GameObject openingCamera = B.Child(opening, "Camera");
		GameObject map = B.Child(uiRoot, "Map");
		map.tag = "map";
		GameObject mapCamera = B.Off(B.Child(map, "Camera"));
		GameObject store = B.Child(uiRoot, "Store");
		store.tag = "Store";
		GameObject storeCamera = B.Off(B.Child(store, "Camera"));

		GameObject panel = B.Child(opening, "UIPanel");
		OpeningBackground(panel);

		// Built before the map's, so GameObject.Find("Buttons") finds this list.
		GameObject buttons = B.Child(panel, "Buttons");
		B.Add<ButtonController>(buttons);
		NguiExButtonList list = B.Add<NguiExButtonList>(buttons);
		OpeningOptionMenu(buttons, list);
		B.ListButton(list, buttons, "Recorder", 6);
		B.Sprite(buttons, "Recorder/Background", "button_rec");
		B.ListButton(list, buttons, "ExitApp", 7);
		OpeningBounce(B.Off(B.ListButton(list, buttons, "Earn", 17)));
		B.Off(B.ListButton(list, buttons, "GoogleLogin", 18));
		B.Off(B.ListButton(list, buttons, "GameCenterLogin", 18));
		foreach (string signedIn in new[] { "Google", "GameCenter" })
		{
			B.Off(B.Child(buttons, signedIn));
			B.ListButton(list, buttons, signedIn + "/Achievement", 19);
			B.ListButton(list, buttons, signedIn + "/Leaderboard", 20);
		}
		OpeningBounce(B.ListButton(list, buttons, "Event", 28));
		OpeningBounce(B.ListButton(list, buttons, "MapStore", 31));

		OpeningPlusMenu(panel, list);
		OpeningTop(panel, buttons, list);
		OpeningPopups(panel, list);
		OpeningStore(store, openingCamera, mapCamera, storeCamera);

		OpeningMap(uiRoot);
		OpeningCross(uiRoot);
	}

	/// <summary>The max-heart windows of the opening and the map: Purchase, Lack and Limit (ids 13-16).</summary>
	static void MaxHeartWindows(NguiExButtonList list, GameObject window)
	{
		GameObject purchase = B.Off(B.Child(window, "Purchase"));
		B.Label(purchase, "Item/Price", "-10");
		B.ListButton(list, purchase, "OK", 13);
		B.ListButton(list, purchase, "Cancel", 14);
		B.ListButton(list, B.Off(B.Child(window, "Lack")), "OK", 15);
		GameObject limit = B.Off(B.Child(window, "Limit"));
		B.Label(limit, "Item/Price", "-10");
		B.ListButton(list, limit, "OK", 16);
	}

	/// <summary>A button that shrinks and springs back when pressed.</summary>
	static GameObject OpeningBounce(GameObject go)
	{
		B.Add<ButtonAnimController>(go).tr = go.transform;
		return go;
	}

	// Two strips of the scrolling sky that wrap around.
	static void OpeningBackground(GameObject panel)
	{
		for (int i = 0; i < 2; i++)
		{
			GameObject strip = B.At(B.Child(panel, "Background/BG0" + (i + 1)), i * 1280f, 0f);
			B.Sprite(panel, "Background/BG0" + (i + 1), "bg_sky");
			// The root is not scaled to the screen here, so the speed is in the strips' pixels.
			B.Add<BG_Move>(strip).speed = -36f;
		}
	}

	// The option button opens the menu of sound, music, info and exit; the menu's Animator clips
	// end with the changeOptionSprite event.
	static void OpeningOptionMenu(GameObject buttons, NguiExButtonList list)
	{
		GameObject option = B.ListButton(list, buttons, "Option", 5);
		OptionController oc = B.Add<OptionController>(option);
		UISprite background = B.Sprite(option, "background", "button_c");
		TweenScale pop = B.Add<TweenScale>(background.gameObject);
		pop.from = new Vector3(1.1f, 1.1f, 1.1f);
		pop.to = Vector3.one;
		pop.duration = 0.2f;
		pop.enabled = false;
		UISprite ico = B.Sprite(option, "background/ico", "button_option");
		TweenRotation turn = B.Add<TweenRotation>(ico.gameObject);
		turn.to = new Vector3(0f, 0f, -180f);
		turn.duration = 0.3f;
		turn.enabled = false;
		oc.background = background.transform;
		oc.ico = ico.transform;
		oc.menu = B.Add<Animator>(option);
		B.Animate(option, B.Anim("openMenu", 0.3f, 0.3f, "changeOptionSprite"), B.Anim("closeMenu", 0.3f, 0.3f, "changeOptionSprite"));
		B.Add<OpeningMenuStates>(option);

		B.ListButton(list, buttons, "Sound", 2);
		B.Sprite(buttons, "Sound/background", "button_c");
		B.Sprite(buttons, "Sound/background/ico", "button_fx_on");
		B.ListButton(list, buttons, "Music", 3);
		B.Sprite(buttons, "Music/background", "button_c");
		B.Sprite(buttons, "Music/background/ico", "button_bgm_on");
		B.ListButton(list, buttons, "Info", 4);
	}

	// Play slides aside for the items of the paid quick starts; Plus turns into the close button.
	static void OpeningPlusMenu(GameObject panel, NguiExButtonList list)
	{
		GameObject plus = B.Child(panel, "Button_Plus");
		GameObject play = OpeningBounce(B.At(B.ListButton(list, plus, "Play", 1), 0f, -0.46f));
		B.Add<TweenScale>(play).enabled = false;
		OpeningBounce(B.At(B.ListButton(list, plus, "Plus", 21), 0.575f, -0.4625f));
		GameObject group = B.Off(B.Child(plus, "ItemGroup"));
		B.ListButton(list, group, "Back", 22);
		int[] ids = { 23, 24, 25, 27 };
		for (int i = 0; i < 4; i++)
		{
			GameObject item = OpeningBounce(B.At(B.ListButton(list, group, "Item0" + (i + 1), ids[i]), -2.75f, -0.46f));
			TweenScale ts = B.Add<TweenScale>(item);
			ts.duration = 0.2f;
			ts.enabled = false;
		}
	}

	// Hearts, gold and coin, the max-heart button, and the store's entries.
	static void OpeningTop(GameObject panel, GameObject buttons, NguiExButtonList list)
	{
		GameObject top = B.Child(panel, "Top 1");
		GameObject max = OpeningBounce(B.ListButton(list, top, "heartBack/max", 12));
		B.Sprite(top, "heartBack/max", "button_maxplus_on");
		TweenScale beat = B.Add<TweenScale>(max);
		beat.from = Vector3.one;
		beat.to = new Vector3(1.1f, 1.1f, 1.1f);
		beat.enabled = false;
		B.Button(top, "heartBack/plus", buttons, "OpenStoreHeart");
		B.Button(top, "goldBack/plus", buttons, "OpenStoreGold");

		DataManager dm = B.Add<DataManager>(B.Path("DataManager"));
		dm._heartSprite = new[] { B.Sprite(top, "heartBack/icon", "ui_heart") };
		dm._heart = new[] { B.Label(top, "heartBack/count/heart", "5") };
		dm._maxHeart = new[] { B.Label(top, "heartBack/count/maxHeart", "/5") };
		dm._timer24 = new[] { B.Label(top, "heartBack/timer24", "24:00:00") };
		UILabel timer = B.Label(top, "heartBack/timer", "00:00.00");
		B.Add<TimerContoller>(timer.gameObject).timeText = timer;
		dm._timer = new[] { timer };
		dm._gold = new[] { B.Label(top, "goldBack/gold", "0") };
		dm._coin = new[] { B.Label(top, "coinBack/coin", "0") };
	}

	// The opening's popups; each opens inactive.
	static void OpeningPopups(GameObject panel, NguiExButtonList list)
	{
		GameObject window = B.Child(panel, "Popup/Window");
		GameObject exit = B.Off(B.Child(window, "Exit"));
		B.ListButton(list, exit, "OK", 9);
		B.ListButton(list, exit, "Cancel", 10);
		B.ListButton(list, B.Off(B.Child(window, "Info")), "OK", 11);
		MaxHeartWindows(list, window);
		B.ListButton(list, B.Off(B.Child(window, "LackCoin")), "OK", 26);
		GameObject error = B.Off(B.Child(window, "Error"));
		B.Label(error, "Text", "");
		B.ListButton(list, error, "OK", 30);
		// The back key looks at the cross-promotion list (OpeningCross fills it in) before Error;
		// its OK button is one of the opening's list buttons.
		B.Off(B.Child(window, "CrossShockList"));
		B.ListButton(list, window, "CrossShockList/OK", 29);
	}

	static readonly string[,] OpeningGoldItems = { { "Gold 10", "$0.99", "gold_10" }, { "Gold 55", "$4.99", "gold_55" }, { "Gold 120", "$9.99", "gold_120" } };
	static readonly string[,] OpeningHeartItems = { { "Heart 1", "100", "heart_1" }, { "Heart 5", "450", "heart_5" }, { "Heart 10", "800", "heart_10" }, { "1Day Free", "3,000", "heart_free" } };

	// The store: the Heart and Gold tabs, the item rows, and the Purchase, Confirm and Lack popups.
	static void OpeningStore(GameObject store, GameObject openingCamera, GameObject mapCamera, GameObject storeCamera)
	{
		GameObject storePanel = B.Child(store, "UIPanel/StorePanel");
		StoreController sc = B.Add<StoreController>(B.Child(store, "StoreManager"));
		sc.openingCamera = openingCamera;
		sc.mapCamera = mapCamera;
		sc.storeCamera = storeCamera;
		B.Add<Billing>(sc.gameObject);
		B.Button(storePanel, "Close", sc.gameObject, "closeStore");

		NguiExToggleList tabs = B.Add<NguiExToggleList>(B.Child(storePanel, "Tabs"));
		tabs._target = sc.gameObject;
		string[] tabNames = { "Heart", "Gold" };
		sc.purchaseType = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject tab = B.Button(storePanel, "Tabs/" + tabNames[i], null, null);
			// The Heart tab shows the heart rows (Content 2), the Gold tab the gold rows (Content 1).
			B.Add<UIToggledObjects>(tab).activate.Add(B.Child(storePanel, i == 0 ? "Content 2" : "Content 1"));
			UIToggle toggle = B.Add<UIToggle>(tab);
			toggle.group = 1;
			toggle.value = i == 0;
			NguiExToggleListObject t = B.Add<NguiExToggleListObject>(tab);
			// The Gold tab sends 0, which shows the notice about gold purchases.
			t._id = 1 - i;
			tabs._toggleList.Add(new NguiExToggleList.Toggle { btn_ = t });
			sc.purchaseType[i] = tab;
		}
		UILabel notice = B.Label(storePanel, "Attention", "Gold is bought with real money.");
		MessageManager fade = B.Add<MessageManager>(notice.gameObject);
		fade.timer = 3f;
		sc.attention = B.Off(notice.gameObject);

		OpeningStoreItems(B.Child(storePanel, "Content 1"), OpeningGoldItems);
		OpeningStoreItems(B.Child(storePanel, "Content 2"), OpeningHeartItems);

		GameObject window = B.Child(storePanel, "Popup/Window");
		sc.window = window;
		foreach (string name in new[] { "Purchase", "Confirm", "Lack" })
		{
			GameObject popup = B.Off(B.Child(window, name));
			WindowController wc = B.Add<WindowController>(popup);
			wc._itemName = B.Label(popup, "Item/Name", "");
			wc._itemPrice = B.Label(popup, "Item/Price", "");
			wc._unit = B.Sprite(popup, "Item/Unit", "ui_coin").gameObject;
			GameObject images = B.Child(popup, "Item/Image");
			wc._imagePos = images.transform;
			foreach (string[,] items in new[] { OpeningGoldItems, OpeningHeartItems })
				for (int i = 0; i < items.GetLength(0); i++)
					B.Off(B.Sprite(images, items[i, 2], items[i, 2]).gameObject);
			if (name != "Lack") B.Button(popup, "OK", popup, "purchase");
			B.Button(popup, name == "Lack" ? "OK" : "Cancel", sc.gameObject, "closeWindow");
		}
	}

	static void OpeningStoreItems(GameObject content, string[,] items)
	{
		for (int i = 0; i < items.GetLength(0); i++)
		{
			GameObject row = B.Child(content, "Item0" + (i + 1));
			B.Add<StoreItem>(row);
			B.Label(row, "Name", items[i, 0]);
			B.Label(row, "Button/Price", items[i, 1]);
			B.Sprite(row, "Image/" + items[i, 2], items[i, 2]);
			B.Button(row, "Button", row, "purchase");
		}
	}
}

/// <summary>
/// The option menu's animator controller: a bool parameter set true plays the clip of its name,
/// whose end event tells the OptionController that the menu has opened or closed.
/// </summary>
class OpeningMenuStates : MonoBehaviour
{
	bool opened;
	bool closed;

	void Update()
	{
		Animator menu = GetComponent<Animator>();
		if (!menu.enabled) return;
		bool open = menu.GetBool("openMenu");
		bool close = menu.GetBool("closeMenu");
		if (open && !opened) GetComponent<Animation>().Play("openMenu");
		else if (close && !closed) GetComponent<Animation>().Play("closeMenu");
		opened = open;
		closed = close;
	}
}
