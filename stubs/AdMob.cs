// Stand-in for the AdMob ads plug-in (an ad service): it records in the log what the game asked
// of it (ad id, banner kind, placement, hiding); no ad is fetched or shown.
using UnityEngine;

public enum AdMobBanner { BANNER, SMART_BANNER }
public enum AdMobLocation { TOP_LEFT, TOP_CENTER, TOP_RIGHT, BOTTOM_LEFT, BOTTOM_CENTER, BOTTOM_RIGHT, CUSTOM_POSITION }

public static class AdMob
{
	public static void init(string androidId, string iosId) { Debug.Log("AdMob.init " + androidId); }
	public static void createBanner(AdMobBanner type, AdMobLocation placement) { Debug.Log("AdMob.createBanner " + type + " " + placement); }
}

public static class AdMobAndroid
{
	public static void hideBanner(bool shouldHide) { Debug.Log("AdMobAndroid.hideBanner " + shouldHide); }
}
