// Stand-in for the OpenClik ad plug-in's OpenClikManager: nothing is ever shown; calls are logged.
using UnityEngine;

public class OpenClikManager
{
	public enum AdType
	{
		NONE,
		InterstitialAd
	}

	static readonly OpenClikManager _instance = new OpenClikManager();

	public static OpenClikManager instance
	{
		get { return _instance; }
	}

	public void Request(AdType type)
	{
		Debug.Log("[OpenClik] Request " + type);
	}

	public void Show(AdType type)
	{
		Debug.Log("[OpenClik] Show " + type + ": no ad");
	}
}
