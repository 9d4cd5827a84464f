namespace GoogleMobileAds.Common
{
    using System;
    using GoogleMobileAds.Api;

    /// <summary>
    /// A client interface for a banner Ad.
    /// </summary>
    internal interface IBannerClient
    {
        /// <summary>
        /// Event delegate for when an ad is received.
        /// </summary>
        event EventHandler<EventArgs> OnAdLoaded;

        /// <summary>
        /// Event delegate for when a request failed.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Event delegate for when a ad opens.
        /// </summary>
        event EventHandler<EventArgs> OnAdOpening;

        /// <summary>
        /// Event delegate for when a ad closed.
        /// </summary>
        event EventHandler<EventArgs> OnAdClosed;

        /// <summary>
        /// Event delegate for when the user should exit the application as a result Of clicking on
        /// the ad.
        /// </summary>
        event EventHandler<EventArgs> OnAdLeavingApplication;

        /// <summary>
        /// Creates a BannerView instance.
        /// </summary>
        /// <param name="adUnitId">Your AdMob or Ad Manager ad unit ID.</param>
        /// <param name="adSize">The size of the ad.</param>
        /// <param name="position">Position of banner ad in screen.</param>
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        /// <summary>
        /// Loads an ad in to the BannerView.
        /// </summary>
        /// <param name="request">The ad request object.</param>
        void LoadAd(AdRequest request);

        /// <summary>
        /// Shows the ad being controlled by the BannerView.
        /// </summary>
        void ShowBannerView();

        /// <summary>
        /// Hides the ad being controlled by the bannerView.
        /// </summary>
        void HideBannerView();

        /// <summary>
        /// Invokes when the ad should be destroyed.
        /// </summary>
        void DestroyBannerView();
    }
}
