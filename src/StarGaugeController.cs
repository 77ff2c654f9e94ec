/*
 * Shows star progress for the current 12-stage page and offers a one-time gold bonus once all 36
 * stars are earned. UpdateGaugeData reads the star and bonus strings from SecurityPlayerPrefs and
 * sets the gauge, label and button; GetBonusGold pays the gold and marks the page's bonus as
 * claimed.
 */
using UnityEngine;
using System;

public class StarGaugeController : MonoBehaviour {
	public UISprite _gauge;
	public UILabel _gaugeText;
	
	public GameObject _getGoldButton;
	
	string[] score;
	int from;
	int to;
	float starTotal;
	
	string oldData;
	string newData = string.Empty;

	void Start () {
		
	}
	
	void OnEnable() {
	}

	void Update () {
	
	}
	
	void UpdateGaugeData() {
		starTotal = 0.0f;
		
		score = SecurityPlayerPrefs.GetString("StarScore", CSData.defaultScore).Split(',');
		// Zero-based index range of the page's entries: page 2 gives 12 through 23.
		from = 12 * (CSData.currStagePage - 1) + 1 - 1;
		to = 12 * CSData.currStagePage - 1;
		for(int j = from; j <= to; j++) {
			// The fourth character of each entry is read as that stage's stars; 12 stages of 3
			// stars make the 36 maximum.
			starTotal += System.Convert.ToInt32(score[j].Substring(3, 1));
		}
		
		_gauge.fillAmount = starTotal / 36.0f;
		_gaugeText.text = string.Format("( {0}/36 )", starTotal);

		if (starTotal >= 36.0f) {
			// Entries are three characters apart ("10,"), so index (page-1)*3+1 is the page's
			// flag; page 3 reads index 7, and "0" means unclaimed.
			if(SecurityPlayerPrefs.GetString("ObtainBonus", "10,20,30,40,50,60,70,80,90").Substring((CSData.currStagePage - 1) * 3 + 1,1).Equals("0")) {
				_getGoldButton.transform.FindChild("background").GetComponent<UISprite>().color = Color.white;
				_getGoldButton.GetComponent<Collider>().enabled = true;
				_getGoldButton.SetActive(true);
			} else {
				_getGoldButton.SetActive(false);
			}
		} else {
			_getGoldButton.SetActive(false);
		}
	} //end of UpdateGaugeData
	
	void GetBonusGold () {
		SecurityPlayerPrefs.SetInt("gold" , SecurityPlayerPrefs.GetInt("gold" , 0) + 2);
		oldData = SecurityPlayerPrefs.GetString("ObtainBonus", "10,20,30,40,50,60,70,80,90");
		// Flips the page's flag; on page 3, "30" becomes "31".
		newData = oldData.Replace(string.Format("{0}0", CSData.currStagePage), string.Format("{0}1", CSData.currStagePage));
		SecurityPlayerPrefs.SetString("ObtainBonus", newData);
		_getGoldButton.SetActive(false);
		GameObject.Find("DataManager").SendMessage("updateData");
	}

	
}//end of StarGaugeController.cs
