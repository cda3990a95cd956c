/*
 * Shows Google Mobile Ads banners and plays Unity Ads videos as interstitials, relaying ad events
 * to static delegates that other code subscribes to. Awake stores the instance statically so the
 * static PurchasedNoAds can reach the banner, and Start requests the banner, initializes Unity Ads
 * and resets the interstitial counter. Banner load results go to adLoaded or adFailed, and
 * HandleOnAdClosed routes a close to doubleClosed or interClosed depending on isDoubleOffer.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class AdMobController : MonoBehaviour {
	/// <summary>
	/// PurchasedNoAds needs this set by Awake and bannerView created in Start before it is called.
	/// </summary>
	private static AdMobController _instance;

	public string bannerAdUnitID;
	public string interstitialAdUnitId;
	public string testDeviceID;

	public delegate void InterstitialClosedEventHandler();
	public delegate void DoubleClosedEventHandler();
	public delegate void AdLoadedEventHandler();
	public delegate void AdFailedEventHandler();

	public int interstitialLimit;
	private int interstitialCount;

	public Text adDebug;

	public AdPosition adPosition;

	private BannerView bannerView;
	private InterstitialAd interstitial;

	public static InterstitialClosedEventHandler interClosed;
	public static DoubleClosedEventHandler doubleClosed;
	public static AdLoadedEventHandler adLoaded;
	public static AdFailedEventHandler adFailed;

	/// <summary>
	/// This is separate from UnityAdsManager.isDoubleOffer, so each flag is set on its own.
	/// </summary>
	public static bool isDoubleOffer;

	void Awake(){
		_instance = this;
	}

	// Use this for initialization
	void Start () {
		RequestBanner ();

		Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID");

		interstitialCount = interstitialLimit;
	}

	public void RequestBanner(){
		bannerView = new BannerView (bannerAdUnitID, AdSize.Banner, adPosition);
		// Handlers are attached before LoadAd so the load result reaches adLoaded or adFailed.
		bannerView.OnAdLoaded += HandleOnAdLoaded;
		bannerView.OnAdFailedToLoad += HandleOnAdFailedToLoad;
		AdRequest request = new AdRequest.Builder()
			.AddTestDevice(testDeviceID)
			.Build();

		bannerView.LoadAd(request);
	}

	public void RequestInterstitial(){
		interstitial = new InterstitialAd (interstitialAdUnitId);
		AdRequest request = new AdRequest.Builder ()
			.Build ();

		interstitial.LoadAd (request);
	}

	/// <summary>
	/// RequestInterstitial must have run first, because interstitial is null until then.
	/// </summary>
	public bool CheckInterstitial(){
		if (interstitial.IsLoaded ()) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Plays the Unity Ads default placement, not the AdMob interstitial, and returns false without
	/// showing when nothing is ready.
	/// </summary>
	public bool ShowInterstitial(){
		if (Advertisement.IsReady ()) {
			Advertisement.Show ();
			return true;
		} else {
			
			return false;
		}
	}

	void HandleOnAdLoaded(object sender, System.EventArgs args){
		// Invoking a delegate with no subscribers would throw, hence the null check.
		if (adLoaded != null) {
			adLoaded ();
		} 
	}

	void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args){
		if (adFailed != null) {
			adFailed ();
		}
	}

	void HandleOnAdClosed(object sender, System.EventArgs args){
		if (isDoubleOffer) {
			if (doubleClosed != null) {
				doubleClosed ();
			}
		} else {
			if (interClosed != null) {
				interClosed ();
			}
		}
	}

	/// <summary>
	/// Saves the purchase under the NoAds key and only hides the banner, leaving it alive.
	/// </summary>
	public static void PurchasedNoAds(){
		PlayerPrefs.SetString (StringManager.NoAdsPurchased, "purchased");
		_instance.bannerView.Hide ();
	}

	/// <summary>
	/// bannerView and interstitial must both exist, so both request methods must have run.
	/// </summary>
	private void HideAds(){
		bannerView.Hide ();
		bannerView.Destroy ();
		interstitial.Destroy ();
	}
}
