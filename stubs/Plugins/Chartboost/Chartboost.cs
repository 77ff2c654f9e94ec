// Stand-in for the Chartboost SDK (Chartboost, CBLocation): no interstitial or rewarded video ever loads; calls are logged.
using UnityEngine;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");

		readonly string name;

		CBLocation(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}
	}

	public static class Chartboost
	{
		public static void cacheInterstitial(CBLocation location)
		{
			Debug.Log("[Chartboost] cacheInterstitial " + location + ": no ad");
		}

		public static void cacheRewardedVideo(CBLocation location)
		{
			Debug.Log("[Chartboost] cacheRewardedVideo " + location + ": no ad");
		}

		public static bool hasInterstitial(CBLocation location)
		{
			// This stub always returns false, while the Chartboost SDK returns true once an
			// interstitial is cached.
			return false;
		}

		public static void showInterstitial(CBLocation location)
		{
			Debug.Log("[Chartboost] showInterstitial " + location + ": no ad");
		}

		public static bool hasRewardedVideo(CBLocation location)
		{
			return false;
		}

		public static void showRewardedVideo(CBLocation location)
		{
			Debug.Log("[Chartboost] showRewardedVideo " + location + ": no ad");
		}
	}
}
