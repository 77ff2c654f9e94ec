// Stand-in for the Android Google Analytics plug-in: screen views and events are recorded and logged, not sent.
using System.Collections.Generic;
using UnityEngine;

public class AndroidGoogleAnalytics : SA_Singleton<AndroidGoogleAnalytics>
{
	/// <summary>Stand-in only: every view and event sent, in order.</summary>
	public readonly List<string> StandInSent = new List<string>();

	public void SendView(string screenName)
	{
		StandInSent.Add("view " + screenName);
		Debug.Log("[Analytics] view " + screenName);
	}

	public void SendEvent(string category, string action, string label, int value)
	{
		string e = "event " + category + "/" + action + "/" + label + "/" + value;
		StandInSent.Add(e);
		Debug.Log("[Analytics] " + e);
	}
}
