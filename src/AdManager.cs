/*
 * Loads one interstitial and one rewarded video in Start, using the unit ids set in the scene;
 * each Show method plays its advert only if it has loaded, then requests a new one either way, so
 * a later call may find one ready.
 */
using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// Shows the video and interstitial adverts that GUIController asks for on death.
/// </summary>
public class AdManager : MonoBehaviour
{
    public string InterstitialUnitId;
    public string VideoUnitId;

    private InterstitialAd _interstitial;

    void Start()
    {
        _interstitial = new InterstitialAd(InterstitialUnitId);
        _interstitial.LoadAd(new AdRequest.Builder().Build());
        RewardBasedVideoAd.Instance.LoadAd(new AdRequest.Builder().Build(), VideoUnitId);
    }

    public void ShowAd()
    {
        if (RewardBasedVideoAd.Instance.IsLoaded())
        {
            RewardBasedVideoAd.Instance.Show();
        }
        RewardBasedVideoAd.Instance.LoadAd(new AdRequest.Builder().Build(), VideoUnitId);
    }

    public void ShowInterstitial()
    {
        if (_interstitial.IsLoaded())
        {
            _interstitial.Show();
        }
        _interstitial.LoadAd(new AdRequest.Builder().Build());
    }
}
