// Stand-in for the Android AdMob plug-in (AndroidAdMobController, GoogleMobileAdBanner, GADBannerSize, GADInAppResolution): no ad ever loads or shows; calls are logged.
using System;
using UnityEngine;

public enum GADBannerSize
{
	BANNER,
	MEDIUM_RECTANGLE
}

public enum GADInAppResolution
{
	RESOLUTION_SUCCESS
}

public class AndroidAdMobController : SA_Singleton<AndroidAdMobController>
{
	public void Init(string bannerUnitId)
	{
		Debug.Log("[AdMob] Init " + bannerUnitId);
	}

	public void SetInterstisialsUnitID(string unitId)
	{
		Debug.Log("[AdMob] interstitial unit " + unitId);
	}

	// No ad event ever happens, so the handler is never called.
	public void addEventListener(string eventName, Action handler)
	{
		Debug.Log("[AdMob] listener for " + eventName);
	}

	public void LoadInterstitialAd()
	{
		Debug.Log("[AdMob] LoadInterstitialAd: no ad");
	}

	public void ShowInterstitialAd()
	{
		Debug.Log("[AdMob] ShowInterstitialAd: no ad");
	}

	public void StartInterstitialAd()
	{
		Debug.Log("[AdMob] StartInterstitialAd: no ad");
	}

	public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		Debug.Log("[AdMob] CreateAdBanner " + anchor + " " + size);
		return new GoogleMobileAdBanner(anchor, size);
	}

	public void RecordInAppResolution(GADInAppResolution resolution)
	{
		Debug.Log("[AdMob] RecordInAppResolution " + resolution);
	}
}

public class GoogleMobileAdBanner
{
	readonly string label;

	public bool ShowOnLoad = true;

	internal GoogleMobileAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		label = size + "@" + anchor;
	}

	public bool IsLoaded
	{
		// This stub always returns false, while the plug-in's banner reports true once an ad has
		// loaded.
		get { return false; }
	}

	public bool IsOnScreen
	{
		get { return false; }
	}

	public void Show()
	{
		Debug.Log("[AdMob] banner " + label + " Show: not loaded");
	}

	public void Hide()
	{
		Debug.Log("[AdMob] banner " + label + " Hide");
	}

	public void Refresh()
	{
		Debug.Log("[AdMob] banner " + label + " Refresh: no ad");
	}
}

public static class AN_PoupsProxy
{
	public static void showMessage(string title, string message)
	{
		Debug.Log("[Popup] " + title + ": " + message);
	}
}
