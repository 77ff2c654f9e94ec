using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// The rewarded ad of the ad manager ("ADManager"), beside UnityAdsController.
/// </summary>
public class LoadAds : MonoBehaviour
{
	public bool IsReady()
	{
		return Advertisement.IsReady("rewardedVideoZone");
	}
}
