// Stand-in for the Google Mobile Ads Unity SDK (GoogleMobileAds.Api): there is no ad service here,
// so an interstitial never loads and Show() does nothing.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize { }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }

    public class InterstitialAd
    {
        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) { }

        public bool IsLoaded() { return false; }
        public void Show() { }
        public void Destroy() { }
    }
}
