using System;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Platform interstitial client: create, load, then show once loaded.
    /// </summary>
    public interface IInterstitialClient
    {
        /// Called when an ad request has successfully loaded.
        event EventHandler<EventArgs> OnAdLoaded;

        /// Called when an ad request failed to load.
        event EventHandler<Api.AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// Called when the ad is about to be displayed.
        event EventHandler<EventArgs> OnAdOpening;

        /// Called when the ad is closed.
        event EventHandler<EventArgs> OnAdClosed;

        /// Called when the ad click caused the user to leave the application.
        event EventHandler<EventArgs> OnAdLeavingApplication;

        void CreateInterstitialAd(string adUnitId);

        void LoadAd(Api.AdRequest request);

        /// <summary>
        /// Check IsLoaded before ShowInterstitial, since LoadAd completes later through OnAdLoaded
        /// or OnAdFailedToLoad.
        /// </summary>
        bool IsLoaded();

        void ShowInterstitial();

        void DestroyInterstitial();
    }
}
