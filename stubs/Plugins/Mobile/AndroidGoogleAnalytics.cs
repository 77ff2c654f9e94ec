// Stand-in for the Android Google Analytics plug-in: screen views and events are logged, not sent.
using UnityEngine;

public class AndroidGoogleAnalytics : SA_Singleton<AndroidGoogleAnalytics>
{
	public void SendView(string screenName)
	{
		Debug.Log("[Analytics] view " + screenName);
	}

	public void SendEvent(string category, string action, string label, int value)
	{
		Debug.Log("[Analytics] event " + category + "/" + action + "/" + label + "/" + value);
	}
}
