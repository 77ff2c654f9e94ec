/*
 * Handles a click on a store item. It treats the item as Gold or Heart from its parent's name,
 * picks the Purchase, Confirm or Lack popup, then fills that popup with the item's image, name,
 * type and price by message.
 */
using UnityEngine;
using System;

public class StoreItem : MonoBehaviour {

	void purchase() {
		CSData.playSound("snd_click", 1.0f);

		string type = transform.parent.name.Equals("Content 1") ? "Gold" : "Heart";
		Log.Write(string.Format("[Store-{0}] clicked item :{1}", type, transform.FindChild("Name").GetComponent<UILabel>().text));
		GameObject popup = GameObject.Find("UI Root/Store/UIPanel/StorePanel/Popup/Window").transform.FindChild("Purchase").gameObject;
		// SendMessage runs isHeartFreeState before the next line reads indexHeartFree.
		GameObject.Find("DataManager").SendMessage("isHeartFreeState");
		if(CSData.ownItems.Count > 0 && type.Equals("Heart") && GameObject.Find("DataManager").GetComponent<DataManager>().indexHeartFree >= 0 ) {
			popup = GameObject.Find("UI Root/Store/UIPanel/StorePanel/Popup/Window").transform.FindChild("Confirm").gameObject;
		}
		// For Heart items the price label is stripped of commas and G and parsed, so "1,200 G"
		// gives 1200. When checkGold returns false, Lack replaces Purchase or Confirm.
		if( !type.Equals("Gold"))  {
			if(!CSData.checkGold(Convert.ToInt32((transform.FindChild("Button/Price").GetComponent<UILabel>().text).Replace(",","").Replace("G","").Trim()))) {
				popup = GameObject.Find("UI Root/Store/UIPanel/StorePanel/Popup/Window").transform.FindChild("Lack").gameObject;
			}
		}
		popup.SetActive(true);
		popup.SendMessage("setItemImage", transform.FindChild("Image").GetChild(0).gameObject.name);
		popup.SendMessage("setItemName", transform.FindChild("Name").GetComponent<UILabel>().text);
		popup.SendMessage("setItemType", type);
		popup.SendMessage("setItemPrice", transform.FindChild("Button/Price").GetComponent<UILabel>().text);
	}
}
