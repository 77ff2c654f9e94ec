// 03_opening: the stage map view ("UI Root/Map"), shown by its camera when the opening's Play
// button is pressed: nine pages of twelve stage buttons, the page label, the paging buttons and
// swipe area, the star gauge with its bonus button, hearts, gold and coin, and the map's popups.
using NguiExtend;
using UnityEngine;

static partial class Scenes
{
	static void OpeningMap(GameObject uiRoot)
	{
		GameObject map = B.Child(uiRoot, "Map");
		map.tag = "map";
		GameObject camera = B.Off(B.Child(map, "Camera"));
		if (camera.GetComponent<Camera>() == null) B.Add<Camera>(camera);
		GameObject panel = B.Child(map, "UIPanel");
		B.Add<UIPanel>(panel);

		GameObject buttons = B.Child(panel, "Buttons");
		B.Add<ButtonController>(buttons);
		NguiExButtonList list = B.Add<NguiExButtonList>(buttons);
		B.ListButton(list, buttons, "Next", 300);
		B.ListButton(list, buttons, "Prev", 301);
		B.ListButton(list, buttons, "Back", 302);
		GameObject max = B.ListButton(list, buttons, "max", 12);
		B.Sprite(buttons, "max", "button_maxplus_on");
		TweenScale beat = B.Add<TweenScale>(max);
		beat.to = new Vector3(1.1f, 1.1f, 1.1f);
		beat.enabled = false;
		B.ListButton(list, buttons, "Recorder", 6);
		B.Sprite(buttons, "Recorder/Background", "button_rec");

		MapTop(panel, buttons);
		B.Label(panel, "Page", "1/9");
		B.Add<PageController>(B.Button(panel, "Swipe", null, null));

		for (int i = 1; i <= 9; i++)
		{
			GameObject page = B.Child(panel, "Page" + i.ToString("00"));
			for (int j = 1; j <= 12; j++)
			{
				GameObject item = B.Child(page, "List_Stage" + j.ToString("00"));
				B.Sprite(page, item.name, "stage_nbg_off");
				ListStageController stage = B.Add<ListStageController>(item);
				stage._stage = B.Label(item, "Stage", "").gameObject;
				B.Button(page, item.name, item, "OnPlayGame");
				GameObject star = B.Off(B.Child(item, "Star"));
				B.Off(B.Sprite(star, "Hole", "stage_star_hole").gameObject);
				for (int k = 1; k <= 3; k++) B.Off(B.Sprite(star, "Star" + k.ToString("00"), "stage_star").gameObject);
			}
		}

		GameObject gauge = B.Child(panel, "SubPanel/StarGauge");
		StarGaugeController gaugeController = B.Add<StarGaugeController>(gauge);
		gaugeController._gauge = B.Sprite(gauge, "Gauge", "gauge_star");
		gaugeController._gaugeText = B.Label(gauge, "Text", "( 0/36 )");
		gaugeController._getGoldButton = B.Off(B.ListButton(list, gauge, "GetGold", 305));
		B.Sprite(gaugeController._getGoldButton, "background", "button_bonus");

		GameObject window = B.Child(panel, "Popup/Window");
		B.ListButton(list, B.Off(B.Child(window, "CheckStage")), "Close", 304);
		B.ListButton(list, B.Off(B.Child(window, "LackHeart")), "Close", 303);
		MaxHeartWindows(list, window);
		B.Off(B.Child(panel, "Popup/Loading"));

	}

	// Hearts, gold and coin as on the opening (DataManager fills both), and the store's entries.
	static void MapTop(GameObject panel, GameObject buttons)
	{
		GameObject top = B.Child(panel, "Top");
		B.Button(top, "heartBack/plus", buttons, "OpenStoreHeart");
		B.Button(top, "goldBack/plus", buttons, "OpenStoreGold");
		// The opening's DataManager is built before the map.
		DataManager dm = GameObject.Find("DataManager").GetComponent<DataManager>();
		dm._heartSprite = Append(dm._heartSprite, B.Sprite(top, "heartBack/icon", "ui_heart"));
		dm._heart = Append(dm._heart, B.Label(top, "heartBack/count/heart", "5"));
		dm._maxHeart = Append(dm._maxHeart, B.Label(top, "heartBack/count/maxHeart", "/5"));
		dm._gold = Append(dm._gold, B.Label(top, "goldBack/gold", "0"));
		dm._coin = Append(dm._coin, B.Label(top, "coinBack/coin", "0"));
	}

	static T[] Append<T>(T[] items, T item)
	{
		T[] all = new T[items.Length + 1];
		items.CopyTo(all, 0);
		all[items.Length] = item;
		return all;
	}

}
