/*
 * Drives AdMob ads through the AndroidAdMobController plugin singleton, and does nothing unless
 * CSData.adGGOn is true. Start sets up the plugin, preloads an interstitial and creates a bottom
 * banner, a top banner and a medium rectangle, all kept hidden until a matching OnShow method is
 * called. The plugin's loaded and opened events keep IsInterstisialsAdReady current, so
 * OnShowFullAd shows an interstitial only when one is waiting and then requests the next one.
 */
using System.Collections;
using System.Collections.Generic;
using UnionAssets.FLE;
using UnityEngine;

public class AdmobController : MonoBehaviour
{
	const string MY_BANNERS_AD_UNIT_ID = "YOUR_BANNER_AD_UNIT_ID";
	const string MY_INTERSTISIALS_AD_UNIT_ID = "YOUR_INTERSTITIAL_AD_UNIT_ID";

	GoogleMobileAdBanner banner1;
	GoogleMobileAdBanner banner2;

	/// <summary>
	/// bannerView, bannerTopView and mediumView are assigned only by the OnLoad methods, which
	/// Start calls only when ads are on; otherwise they stay null, which is why the hide methods
	/// check for null first.
	/// </summary>
	GoogleMobileAdBanner bannerView;
	GoogleMobileAdBanner bannerTopView;
	GoogleMobileAdBanner mediumView;
	GoogleMobileAdBanner smartView;



	GoogleMobileAdBanner interstitialAd;

	/// <summary>
	/// True between the plugin's loaded event and its opened event, so an interstitial that has
	/// been opened is not counted as ready again.
	/// </summary>
	public bool IsInterstisialsAdReady;

	IEnumerator Start ()
	{
		// The ads flag is read a tenth of a second after the object starts, not on its first
		// frame.
		yield return  new  WaitForSeconds (0.1f);
		if (CSData.adGGOn) {
			// Keeps this object, and the banner references it holds, alive across scene loads.
			DontDestroyOnLoad (gameObject);
			AndroidAdMobController.instance.Init (MY_BANNERS_AD_UNIT_ID);
			AndroidAdMobController.instance.SetInterstisialsUnitID (MY_INTERSTISIALS_AD_UNIT_ID);
			AndroidAdMobController.instance.addEventListener ("on_interstitial_ad_loaded", OnInterstisialsLoaded);
			AndroidAdMobController.instance.addEventListener ("on_interstitial_ad_opened", OnInterstisialsOpen);

			LoadInterstitialAd ();

			OnLoadBannerAd();
			OnLoadBannerTopAd();

			OnLoadMediumAd();

		}
	}

	void OnEnable ()
	{

	}

	void OnShowFullAd ()
	{
		if (IsInterstisialsAdReady) {
			ShowInterstitialAd ();
		}
		// A new interstitial is requested on every call, whether or not one was just shown, so a
		// later call can find one ready.
		LoadInterstitialAd ();
	}


	void Update () {
	}


	public void StartInterstitialAd ()
	{
		if (CSData.adGGOn) {
			AndroidAdMobController.instance.StartInterstitialAd ();
		}
	}


	public void LoadInterstitialAd ()
	{
		if (CSData.adGGOn) {
			AndroidAdMobController.instance.LoadInterstitialAd ();
		}
	}

	public void ShowInterstitialAd ()
	{
		if (CSData.adGGOn) {
			AndroidAdMobController.instance.ShowInterstitialAd ();

		}
	}


	public void OnLoadBannerAd ()
	{
		bannerView = AndroidAdMobController.instance.CreateAdBanner (TextAnchor.LowerCenter, GADBannerSize.BANNER);
		// ShowOnLoad false keeps the banner hidden after it loads until OnShowBannerAd is called.
		bannerView.ShowOnLoad = false;

	}


	public void OnHideBannerAd ()
	{
		if (CSData.adGGOn) {
			if (bannerView != null) {
				bannerView.Hide ();
				bannerView.Refresh ();
			}
		}
	}

	public void OnShowBannerAd ()
	{
		if (CSData.adGGOn) {
			bannerView.Show();
		}
	}


	public void OnLoadBannerTopAd ()
	{
		bannerTopView = AndroidAdMobController.instance.CreateAdBanner (TextAnchor.UpperCenter, GADBannerSize.BANNER);
		bannerTopView.ShowOnLoad = false;
	}


	public void OnHideBannerTopAd ()
	{
		if (CSData.adGGOn) {
			if (bannerTopView != null) {
				bannerTopView.Hide();
			}
		}
	}

	public void OnShowBannerTopAd ()
	{
		if (CSData.adGGOn) {
			// Shows the banner only once it has loaded and only if it is not already on screen, so
			// repeated calls do nothing.
			if (bannerTopView.IsLoaded) {
				if (!bannerTopView.IsOnScreen) {
					bannerTopView.Show ();
				}
			}
		}
	}


	public void OnLoadMediumAd ()
	{
		mediumView = AndroidAdMobController.instance.CreateAdBanner (TextAnchor.UpperCenter,
		                                                             GADBannerSize.MEDIUM_RECTANGLE);
		mediumView.ShowOnLoad = false;
	}


	public void OnHideMediumAd ()
	{
		if (CSData.adGGOn) {
			if (mediumView != null) {
				mediumView.Hide ();
				mediumView.Refresh ();
			}
		}
	}

	public void OnShowMediumAd ()
	{
		if (CSData.adGGOn) {
			if (mediumView.IsLoaded) {
				if (!mediumView.IsOnScreen) {
					mediumView.Show ();
				}
			}
		}
	}





	void OnInterstisialsLoaded ()
	{
		IsInterstisialsAdReady = true;
	}

	void OnInterstisialsOpen ()
	{
		IsInterstisialsAdReady = false;
	}

	void OnInAppRequest (CEvent e)
	{
		// e.data must hold a string product id; any other type makes this cast throw
		// InvalidCastException.
		string productId = (string)e.data;
		AN_PoupsProxy.showMessage ("In App Request", "In App Request for product Id: " + productId + " received");

		//Saying Google that request was resolved
		//There possible ways of in app request processing:
		//GADInAppResolution.RESOLUTION_SUCCESS - user has got the bonus smoothly
		//GADInAppResolution.RESOLUTION_FAILED - an error occured during award process
		//GADInAppResolution.RESOLUTION_DEFERRED - postpone awarding to a later time
		AndroidAdMobController.instance.RecordInAppResolution (GADInAppResolution.RESOLUTION_SUCCESS);
	}



}
