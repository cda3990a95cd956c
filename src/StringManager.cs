/*
 * Holds shared string constants: the player tag, PlayerPrefs keys for settings, the no-ads
 * purchase and tutorial flags, and a store page link.
 */
using UnityEngine;

public static class StringManager {

	public static readonly string PlayerTag = "Player";

	//PlayerPrefs
	public static readonly string RatePrefs = "Rate";
	/// <summary>
	/// Changing a key's value leaves data already saved under the old value unread.
	/// </summary>
	public static readonly string AudioPrefs = "Audio";
	public static readonly string MusicPrefs = "Music";
	public static readonly string NotificationPrefs = "Notification";
	/// <summary>
	/// AdMobController.PurchasedNoAds stores the value "purchased" under this key.
	/// </summary>
	public static readonly string NoAdsPurchased = "NoAds";

	//Tutorial PlayerPrefs
	public static readonly string TutorialPrefs = "TutorialTap";
	/// <summary>
	/// Each tutorial key marks a separate tutorial in PlayerPrefs.
	/// </summary>
	public static readonly string AdsTutorialPrefs = "AdsTut";
	public static readonly string AchievementTutPrefs = "AchievementTut";
	public static readonly string UnlockCarTutPrefs = "UnlockTut";
	public static readonly string UpgradeCarTutPrefs = "UpgradeTut";
	public static readonly string AchievementMenuTutPrefs = "AchieveMenuTut";
	public static readonly string OptMenuTutPrefs = "OptMenuTut";

	//String
	public static readonly string PlayStoreLink = "https://play.google.com/store/apps/details?id=com.gambirstudio.saltbae&hl=en";
}
