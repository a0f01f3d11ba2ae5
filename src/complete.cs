/*
 * Shows an interstitial ad once, when this component first runs Start.
 */
using UnityEngine;

public class complete : MonoBehaviour
{
    private void Start()
    {
        MoPubAds.showAd(MoPubAds._interstitialOnGpEndId);
    }

    private void Update()
    {
    }
}
