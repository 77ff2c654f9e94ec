/*
 * Fills a store popup from strings and carries out the purchase when it is confirmed. setItemType
 * must run before setItemPrice, because the price layout depends on purchaseType. purchase updates
 * stored gold, hearts or owned items, then asks DataManager to refresh and StoreManager to close
 * the window. Vars holds static sound settings and the source that soundSource registers.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

class Vars{
	public static int snd = 1;
	public static int bgm = 1;
	public static soundSource soundSource;
}
public class WindowController : MonoBehaviour {
	public  UILabel _itemName;
	public  Transform _imagePos;
	public  UILabel _itemPrice;
	public 	GameObject _unit;
	
	private string 							purchaseType = string.Empty;
	private int 							iPrice;
	
	/// <summary>
	/// Activates only the first child whose name matches Image; other children keep their current
	/// state.
	/// </summary>
	private void setItemImage(string Image){
		for(int i=0; i<_imagePos.childCount; i++){
			if(_imagePos.GetChild(i).name.Equals(Image)){
				_imagePos.GetChild(i).gameObject.SetActive(true);
				break;
			}
		}
	}
	
	private void setItemName(string Name){
		_itemName.text = Name;
	}
	
	private void setItemPrice(string Price){
		_itemPrice.text = Price;
		// Strips separators and currency marks before parsing, so "1,200G" gives 1200 and "$0.99"
		// gives 99; any other leftover character makes Convert.ToInt32 throw.
		iPrice = Convert.ToInt32(Price.Replace(",",string.Empty).Replace("G",string.Empty).Replace("$",string.Empty).Replace(".",string.Empty).Replace("元",string.Empty).Trim());
		
		if(purchaseType.Equals("Gold")){
			_unit.SetActive(false);
			_itemPrice.transform.localPosition = new Vector3(0, -30, 0);
		}
		else{
			_itemPrice.transform.localPosition = new Vector3(-20, -30, 0);
			_unit.SetActive(true);
		}
	}
	
	private void setItemType(string type){
		purchaseType = type;
	}
	
	private void purchase(){
		CSData.playSound("snd_click", 1);
		
		switch(purchaseType){
		case "Gold":
			GameObject.Find("StoreManager").SendMessage("callBilling");
			// The amount comes from the item name after "Gold ", so "Gold 500" adds 500.
			SecurityPlayerPrefs.SetInt("gold", SecurityPlayerPrefs.GetInt("gold",0)+ Convert.ToInt32(_itemName.text.Replace("Gold ","")));		
			Log.Write(string.Format("[Store] try to purchase Item({0},{1}元)", _itemName.text, iPrice*0.1f));
			break;
			
		case "Heart":
			CSData.calculateCoin(false, iPrice);
			
			if(_itemName.text.Equals("1Day Free")){
				CSData.Item myItem = new CSData.Item();
				myItem.id = "b0005";
				myItem.purchseDate = DateTime.Now;
				myItem.validity = CSData.checkCurrentTime() + 30;
				CSData.ownItems.Add(myItem);
				// Saved before the list is cleared, then reloaded so ownItems matches what was
				// stored.
				CSData.Save();
				CSData.ownItems.Clear();
				CSData.Load();
			}
			else{
				SecurityPlayerPrefs.SetInt("heart", SecurityPlayerPrefs.GetInt("heart",0)+ Convert.ToInt32(_itemName.text.Replace("Heart ","")));
			}
			Log.Write("[Store] purchase Item("+_itemName.text+") by coin("+iPrice+").");
			break;
		}
		
		GameObject.Find("DataManager").SendMessage("updateData");
		Log.Write("[Store] Close Popup Window");
		GameObject.Find("StoreManager").SendMessage("closeWindow");
	}
}
