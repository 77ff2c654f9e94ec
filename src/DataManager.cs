/*
 * Refreshes the heart, max-heart, gold and coin labels from SecurityPlayerPrefs and CSData each
 * time the object is enabled. In the opening and map scenes it also toggles the pulsing max-heart
 * button. Each label array is wired in the inspector and may hold several labels, and all of them
 * get the same value. updateData can also be reached by SendMessage, as csCrossShock does after a
 * reward. In challenge mode inside the game scene, a separate one-heart counter replaces the
 * stored values.
 */
using UnityEngine;
using System.Collections;

public class DataManager : MonoBehaviour
{
	public UISprite [] _heartSprite;
	public UILabel [] _timer24;
	public UILabel [] _heart;
	public UILabel [] _maxHeart;
	public UILabel [] _gold;
	public UILabel [] _coin;
	public UILabel [] _timer;
	
	
	/// <summary>
	/// Holds the last result of isHeartFreeState: the ownItems position of the matching item while
	/// it is still valid, otherwise -1.
	/// </summary>
	public int indexHeartFree = -1;
	
	void Start()
	{
	
	}
	
	void OnEnable()
	{
		updateData();
	}
	
	void Update()
	{

		
	}
	
	/// <summary>
	/// Scans CSData.ownItems for the first entry with that id and stops there. An entry whose
	/// validity is at or before CSData.checkCurrentTime() is removed and yields -1, and a live
	/// entry yields its position.
	/// </summary>
	private int isHeartFreeState()
	{
		int result = -1;
		
		if(CSData.ownItems.Count > 0)
		{
			for(int i=0; i<CSData.ownItems.Count; i++)
			{
				if(CSData.ownItems[i].id.Equals("b0005"))
				{
					if(CSData.checkCurrentTime() >= CSData.ownItems[i].validity)
					{
						CSData.ownItems.RemoveAt(i);
						Log.Write("ownItem Remove");
					}
					else
					{
						Log.Write(string.Format("result:{0}", result));
						result = i;
					}
					break;
				}
			}
		}
		
		return indexHeartFree = result;
	}
	
	/// <summary>
	/// Waits one second of scaled time and refreshes once; it does not repeat.
	/// </summary>
	IEnumerator timerOn()
	{
		yield return new WaitForSeconds(1.0f);
		
		updateData();
	}
	
	void updateData()
	{
		for(int i = 0; i < _heartSprite.Length; i++)
		{
			_heartSprite[i].spriteName = "ui_heart";
		}

		for(int i = 0; i < _timer24.Length; i++)
		{
			_timer24[i].gameObject.SetActive(false);
		}
		
		for(int i = 0; i < _heart.Length; i++)
		{
			_heart[i].transform.parent.gameObject.SetActive(true);
		}
		
		// 하트
		for(int i = 0; i < _heart.Length; i++)
		{
			if(CSData.currScene == SceneName.GAME && CSData.gameMode == GameMode.CHALLENGE)
			{
				_heart[i].text = CSData.challengeHeart.ToString();
			}
			else
			{
				// Once ADCount reaches CSData.MAXADCOUNT, fixed text replaces the stored heart
				// count, and the max label below follows the same rule.
				if(SecurityPlayerPrefs.GetInt("ADCount", 0) < CSData.MAXADCOUNT)
				{
					_heart[i].text = SecurityPlayerPrefs.GetInt("heart", 0).ToString();
				}
				else
				{
					_heart[i].text = "FR";
				}
			}
		}
		
		// 최대 하트
		for(int i = 0; i < _maxHeart.Length; i++)
		{
			if(CSData.currScene == SceneName.GAME && CSData.gameMode == GameMode.CHALLENGE)
			{
				_maxHeart[i].text = "/1";
			}
			else
			{
				if(SecurityPlayerPrefs.GetInt("ADCount", 0) < CSData.MAXADCOUNT)
				{
					_maxHeart[i].text = "/" + SecurityPlayerPrefs.GetInt("maxHeart", CSData.MAXHEART);
				}
				else
				{
					_maxHeart[i].text = "EE";
				}
			}
		}
		
		// 별
		for(int i = 0; i < _gold.Length; i++)
		{
			// Formatted with thousands separators, so 12345 shows as 12,345; coins below use the
			// same format.
			_gold[i].text = SecurityPlayerPrefs.GetInt("gold", 0).ToString("#,##0");
		}
		
		// UI Root/Opening
		if(CSData.currScene == SceneName.OPENING)
		{
			// The max button pulses only while gold is at least 10 and hearts are below 99. An
			// absent heart key counts as 5 here, but as 0 in the label above.
			if(SecurityPlayerPrefs.GetInt("gold", 0) >= 10 && SecurityPlayerPrefs.GetInt("heart", 5) < 99)
			{
				// Reaches the button as a child named max two levels above the first max-heart
				// label, so _maxHeart needs at least one entry in this scene.
				if(!_maxHeart[0].transform.parent.parent.FindChild("max").GetComponent<TweenScale>().enabled)
				{
					_maxHeart[0].transform.parent.parent.FindChild("max").GetComponent<TweenScale>().enabled = true;
				}
			}
			else
			{
				if(_maxHeart[0].transform.parent.parent.FindChild("max").GetComponent<TweenScale>().enabled)
				{
					_maxHeart[0].transform.parent.parent.FindChild("max").GetComponent<TweenScale>().enabled = false;
				}
			}
		
			// At 99 hearts the button gets its off sprite, loses its collider so it cannot be
			// clicked, and stops pulsing.
			if(SecurityPlayerPrefs.GetInt("heart", 5) >= 99)
			{
				GameObject.Find("UI Root/Opening/UIPanel/Top 1/heartBack/max").GetComponent<UISprite>().spriteName = "button_maxplus_off";
				GameObject.Find("UI Root/Opening/UIPanel/Top 1/heartBack/max").GetComponent<Collider>().enabled = false;
				
				 _maxHeart[0].transform.parent.parent.FindChild("max").GetComponent<TweenScale>().enabled = false;
			}
		}
		// UI Root/Map
		else if(CSData.currScene == SceneName.MAP)
		{
			// Same rule as in the opening scene, but the button is found by its full path in the
			// map UI.
			if(SecurityPlayerPrefs.GetInt("gold", 0) >= 10 && SecurityPlayerPrefs.GetInt("heart", 5) < 99)
			{
				if(!GameObject.Find("UI Root/Map/UIPanel/Buttons/max").GetComponent<TweenScale>().enabled)
				{
					GameObject.Find("UI Root/Map/UIPanel/Buttons/max").GetComponent<TweenScale>().enabled = true;
				}
			}
			else
			{
				if(GameObject.Find("UI Root/Map/UIPanel/Buttons/max").GetComponent<TweenScale>().enabled)
				{
					GameObject.Find("UI Root/Map/UIPanel/Buttons/max").GetComponent<TweenScale>().enabled = false;
				}
			}
			
			if(SecurityPlayerPrefs.GetInt("heart", 5) >= 99)
			{
				GameObject.Find("UI Root/Map/UIPanel/Buttons/max").GetComponent<UISprite>().spriteName = "button_maxplus_off";
				GameObject.Find("UI Root/Map/UIPanel/Buttons/max").GetComponent<Collider>().enabled = false;
				GameObject.Find("UI Root/Map/UIPanel/Buttons/max").GetComponent<TweenScale>().enabled = false;
			}
		}
		
		

		// 코인
		for(int i = 0; i < _coin.Length; i++)
		{
			_coin[i].text = SecurityPlayerPrefs.GetInt("coin", 0).ToString("#,##0");
		}
				
		Log.Write(string.Format("Heart:{0}, maxHeart:{1}, gold:{2:#,##0}, coin:{3:#,##0}", SecurityPlayerPrefs.GetInt("heart", 5),
		                                                                                SecurityPlayerPrefs.GetInt("maxHeart", CSData.MAXHEART), 
		                                                                                SecurityPlayerPrefs.GetInt("gold", 0), 
		                                                                                SecurityPlayerPrefs.GetInt("coin", 0)));
	}
	
	/// <summary>
	/// Turns every _timer label on; hideTimer does the reverse.
	/// </summary>
	private void showTimer()
	{
		for(int i = 0; i < _timer.Length; i++)
		{
			_timer[i].gameObject.SetActive(true);
		}
	}
	
	private void hideTimer()
	{
		for(int i = 0; i < _timer.Length; i++)
		{
			_timer[i].gameObject.SetActive(false);
		}
	}
}
