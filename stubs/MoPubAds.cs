// A stand-in for the MoPub ad service's plug-in, not the service: each call logs one line through
// Debug.Log. No ad is fetched or shown.
using UnityEngine;

public enum MoPubAdPosition { TopLeft }

public static class MoPubAds
{
    public const string _bannerAdUnitId = "banner";
    public const string _interstitialOnGpEndId = "gameplay-end";
    public const string _interstitialOnSelectionId = "selection";
    public const string _interstitialOnGpExitId = "gameplay-exit";

    public static void initBanner(string adUnitId, MoPubAdPosition position) { Debug.Log("ad: initBanner " + adUnitId + " " + position); }
    public static void showBanner() { Debug.Log("ad: showBanner"); }
    public static void hideBanner() { Debug.Log("ad: hideBanner"); }
    public static void loadAd(string adUnitId) { Debug.Log("ad: loadAd " + adUnitId); }
    public static void showAd(string adUnitId) { Debug.Log("ad: showAd " + adUnitId); }
}
