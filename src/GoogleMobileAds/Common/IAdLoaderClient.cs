/*
 * Ad loader contract: LoadAd takes a request, and there are events for a failed load and for a
 * loaded custom native template ad.
 */
using System;

namespace GoogleMobileAds.Common
{
    public interface IAdLoaderClient
    {
        event EventHandler<Api.AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<Api.CustomNativeEventArgs>
            OnCustomNativeTemplateAdLoaded;

        void LoadAd(Api.AdRequest request);
    }
}
