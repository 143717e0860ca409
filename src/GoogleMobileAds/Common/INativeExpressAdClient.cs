using System;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Platform client for native express ad views, with the same lifecycle as the banner: create,
    /// load, show or hide, destroy.
    /// </summary>
    public interface INativeExpressAdClient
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

        void CreateNativeExpressAdView(string adUnitId,
            GoogleMobileAds.Api.AdSize adSize,
            GoogleMobileAds.Api.AdPosition position);

        /// <summary>
        /// Places the view at x,y instead of at a preset AdPosition.
        /// </summary>
        void CreateNativeExpressAdView(string adUnitId,
                               GoogleMobileAds.Api.AdSize adSize,
                               int x,
                               int y);

        void LoadAd(GoogleMobileAds.Api.AdRequest request);

        void ShowNativeExpressAdView();

        void HideNativeExpressAdView();

        void DestroyNativeExpressAdView();
    }
}
