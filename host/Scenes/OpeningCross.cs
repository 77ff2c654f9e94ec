// 03_opening: the cross-promotion window.
using NguiExtend;
using UnityEngine;

static partial class Scenes
{
	static void OpeningCross(GameObject uiRoot)
	{
		GameObject window = B.Child(uiRoot, "Opening/UIPanel/Popup/Window");

		// The list, hidden until ButtonController 28 opens it; its entries are made from the
		// prefab each time it is shown, and filled through UIWrapContent.onInitializeItem.
		GameObject list = B.Off(B.Child(window, "CrossShockList"));
		// Its OK button (ButtonController 29) hides it and clears its entries.
		NguiExButtonList buttons = B.Child(uiRoot, "Opening/UIPanel/Buttons").GetComponent<NguiExButtonList>();
		B.ListButton(buttons, list, "OK", 29);
		B.Add<UIScrollView>(B.Child(list, "Vertical/Scroll View"));
		GameObject wrap = B.Child(list, "Vertical/Scroll View/UIWrap Content");
		B.Add<UIWrapContent>(wrap);
		B.Add<CrossShockListController>(wrap).itemPrefab = Engine.Prefab("CrossShockItem", item =>
		{
			B.Label(item, "TitleText", "");
			B.Add<UITexture>(B.Child(item, "Item"));
			B.Label(item, "DetailText", "");
			B.Label(item, "AppKey", "");
			GameObject button = B.Child(item, "Button");
			B.Add<csCrossShockItem>(button);
			B.Button(item, "Button", button, "showCrossShockAD");
		});

		// The window that tells the list could not be loaded.
		GameObject error = B.Child(window, "Error");
		B.Off(error);
		B.Label(error, "Text", "");
	}
}
