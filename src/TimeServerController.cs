/*
 * Polls a time server every ten seconds and keeps the answer in the static currTime, so other code
 * can read server time instead of the device clock. Requests go through the shared WWWHelper under
 * id 1000. The response handler rebuilds the returned digit string into a date, stores it and asks
 * ADManager to run checkDate, and parse failures are appended to CSData.errMessage[0].
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using SimpleJSON;
using System.Text;

public class TimeServerController : MonoBehaviour {

	private List<JSONClass> data = new List<JSONClass>();
	public static WWWHelper helper;
	/// <summary>
	/// Starts at the device clock and is replaced after the first successful response.
	/// </summary>
	public static DateTime currTime = DateTime.Now;
	
	private string timeServerUrl = "http://timeserver.example/bouncezombie/loadTime.php";
	private GameObject ADManager;
	
	private IDictionary<string, string> dic = new Dictionary<string, string>();
	private StringBuilder serverTime = new StringBuilder(20);
	private string serverTimeRawData = string.Empty;

	
	void Start () 
	{
		helper = WWWHelper.Instance;
		helper.OnHttpRequest += OnHttpRequest;
		
		ADManager = GameObject.Find("ADManager").gameObject;
		
		StartCoroutine(CheckTime(10.0f));
	}
	
	IEnumerator CheckTime(float interval)
	{
		LoadTimeData();
			
		yield return new WaitForSeconds(interval);
        
		StartCoroutine(CheckTime(interval));
	}
	
	void LoadTimeData()
	{
		// The dictionary is cleared right after posting, so the next Add of the same key does not
		// throw.
		dic.Add("load", "1");
		helper.post(1000, timeServerUrl, dic);
		
		dic.Clear();
	}
	
	void OnHttpRequest(int id, WWW www)
	{
		if(www.error != null)
		{
			Debug.Log("[Error]" + www.error);
		} 
		else
		{
			string jsonRawData = System.Text.Encoding.Default.GetString(www.bytes);
			JSONNode jsonResult = JSONNode.Parse(jsonRawData);
		
			try
			{
				switch(id)
				{
				case 1000:
					if(jsonResult["timedata"].Count > 0)
					{
						// The slices below read fourteen digits as year, month, day, hour, minute
						// and second, and rebuild them as yyyy.MM.dd HH:mm:ss for
						// Convert.ToDateTime; a shorter string throws and ends up in the catch.
						serverTimeRawData = jsonResult["timedata"][0]["date"].ToString().Replace("\"", string.Empty);
						        
						serverTime.Length = 0;
						serverTime.Append(serverTimeRawData.Substring(0, 4));
						serverTime.Append(".");
						serverTime.Append(serverTimeRawData.Substring(4, 2));
						serverTime.Append(".");
						serverTime.Append(serverTimeRawData.Substring(6, 2));
						serverTime.Append(" ");
						serverTime.Append(serverTimeRawData.Substring(8, 2));
						serverTime.Append(":");
						serverTime.Append(serverTimeRawData.Substring(10, 2));
						serverTime.Append(":");
						serverTime.Append(serverTimeRawData.Substring(12, 2));
						currTime = Convert.ToDateTime(serverTime.ToString());
						
						if(GameObject.Find("ADManager").gameObject != null)
						{
							GameObject.Find("ADManager").SendMessage("checkDate");
						}
					}
					break;
				}
			}
			catch(Exception e)
			{
				CSData.errMessage[0] += "err:"+ e.ToString() +"\n\r";
			}
		}
	}
}
