/*
 * Shows Unity Ads videos and raises a static event when a rewarded video is watched to the end.
 * CheckAvailability enables the ad button based on whether the rewardedVideo placement is ready.
 * ShowRewardedAd plays that placement with HandleShowResult as callback, which fires
 * doubleOfferFinish when isDoubleOffer is set and videoFinish otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class UnityAdsManager : MonoBehaviour {

	public delegate void RewardVideoFinishEventHandler();
	public delegate void DoubleRewardVideoFinishEventHandler();

	public Button adsBtn;
	public Animator btnAnim;

	public static bool isDoubleOffer;

	public static event RewardVideoFinishEventHandler videoFinish;
	public static event DoubleRewardVideoFinishEventHandler doubleOfferFinish;

	public static bool IsAvailable{
		get{
			return Advertisement.IsReady ("rewardedVideo");
		}
	}

	public void CheckAvailability(){
		adsBtn.interactable = Advertisement.IsReady ("rewardedVideo");
		// An animator speed of 0 freezes the button animation while no rewarded video is ready.
		btnAnim.speed = Advertisement.IsReady ("rewardedVideo") ? 1 : 0;
	}

	public void ShowAd(){
		if (Advertisement.IsReady ()) {
			Advertisement.Show ();
		}
	}

	public void ShowRewardedAd(){
		if (Advertisement.IsReady ("rewardedVideo")) {
			ShowOptions options = new ShowOptions {
				resultCallback = HandleShowResult
			};
			Advertisement.Show ("rewardedVideo", options);
		}
	}

	void HandleShowResult(ShowResult result){
		switch (result) {
		case ShowResult.Finished:
			Debug.Log (isDoubleOffer);
			if (isDoubleOffer) {
				OnDoubleFinish();
			} else {
				OnVideoFinish ();
			}
			break;
		// Skipped and failed views raise no event, so no reward is given.
		case ShowResult.Skipped:
			break;
		case ShowResult.Failed:
			break;
		}
	}

	void OnVideoFinish(){
		// Raising an event with no subscribers would throw, hence the null check.
		if (videoFinish != null) {
			videoFinish ();
		}
	}

	void OnDoubleFinish(){
		if (doubleOfferFinish != null) {
			doubleOfferFinish ();
		}
	}
}
