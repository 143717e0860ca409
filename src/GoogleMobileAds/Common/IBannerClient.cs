using System;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Platform banner client: create a view, then LoadAd, then show, hide or destroy it.
    /// </summary>
    public interface IBannerClient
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

        void CreateBannerView(string adUnitId, Api.AdSize adSize,
                              Api.AdPosition position);

        /// <summary>
        /// x and y place the banner directly instead of using an AdPosition preset.
        /// </summary>
        void CreateBannerView(string adUnitId,
                          GoogleMobileAds.Api.AdSize adSize,
                          int x,
                          int y);

        void LoadAd(Api.AdRequest request);

        void ShowBannerView();

        void HideBannerView();

        void DestroyBannerView();
    }
}
