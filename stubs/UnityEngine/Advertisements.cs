// Stand-in for the engine's Unity Ads service (UnityEngine.Advertisements): no ad is ready unless GAME_ADS says which result the rewarded video gives.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		const string RewardedZone = "rewardedVideoZone";

		// The result the rewarded video reports when shown, from GAME_ADS (finished, skipped or failed); null = no ad ready.
		static readonly ShowResult? setting = FromSetting();

		static bool showing;
		static ShowOptions pendingOptions;
		static ShowResult pendingResult;
		static int shownInFrame;
		static GameObject runner;
		// After a show the next ad takes a while to load, as the service's do.
		const float LoadSeconds = 5f;
		static float readyAt;

		static ShowResult? FromSetting()
		{
			string v = Environment.GetEnvironmentVariable("GAME_ADS");
			ShowResult r;
			if (!string.IsNullOrEmpty(v) && Enum.TryParse(v, true, out r))
			{
				return r;
			}
			return null;
		}

		public static bool isShowing
		{
			get { return showing; }
		}

		public static void Initialize(string appId, bool testMode)
		{
			Debug.Log("[UnityAds] Initialize " + appId + (testMode ? " (test mode)" : ""));
		}

		public static bool IsReady(string zoneId = null)
		{
			return setting.HasValue && zoneId == RewardedZone && Time.realtimeSinceStartup >= readyAt;
		}

		// The ad "plays" until the next frame, then its result goes to the callback.
		public static void Show(string zoneId, ShowOptions options)
		{
			if (showing)
			{
				Debug.Log("[UnityAds] Show " + zoneId + ": an ad is already showing");
				return;
			}
			ShowResult result = IsReady(zoneId) ? setting.Value : ShowResult.Failed;
			Debug.Log("[UnityAds] Show " + (zoneId ?? "default") + ": " + (IsReady(zoneId) ? result.ToString() : "not ready, Failed"));
			showing = true;
			readyAt = Time.realtimeSinceStartup + LoadSeconds;
			pendingOptions = options;
			pendingResult = result;
			shownInFrame = Time.frameCount;
			if (!runner)
			{
				runner = new GameObject("UnityAds");
				runner.AddComponent<AdvertisementRunner>();
				Object.DontDestroyOnLoad(runner);
			}
		}

		internal static void Finish()
		{
			if (!showing || Time.frameCount <= shownInFrame)
			{
				return;
			}
			ShowOptions options = pendingOptions;
			pendingOptions = null;
			showing = false;
			if (options != null && options.resultCallback != null)
			{
				options.resultCallback(pendingResult);
			}
		}
	}

	// The hidden object's script that ends a showing ad on the next frame.
	internal class AdvertisementRunner : MonoBehaviour
	{
		void Update()
		{
			Advertisement.Finish();
		}
	}
}
