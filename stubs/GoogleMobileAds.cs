// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): the types IBannerClient names and the
// interstitial and rewarded video ads that AdManager shows. No ad network is asked: loading succeeds
// at once and showing an ad prints a line.
using System;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public int Width { get; }
        public int Height { get; }
        public AdSize(int width, int height) { Width = width; Height = height; }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class InterstitialAd
    {
        private readonly string _adUnitId;
        private bool _loaded;
        public InterstitialAd(string adUnitId) { _adUnitId = adUnitId; }
        public void LoadAd(AdRequest request) => _loaded = true;
        public bool IsLoaded() => _loaded;
        public void Show()
        {
            _loaded = false;
            Console.WriteLine($"[ads] interstitial shown ({_adUnitId})");
        }
    }

    public class RewardBasedVideoAd
    {
        private string _adUnitId;
        private bool _loaded;
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        public void LoadAd(AdRequest request, string adUnitId) { _adUnitId = adUnitId; _loaded = true; }
        public bool IsLoaded() => _loaded;
        public void Show()
        {
            _loaded = false;
            Console.WriteLine($"[ads] video ad shown ({_adUnitId})");
        }
    }
}
