using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    /// The types of native ads supported by the Google Mobile Ads SDK.
    public enum NativeAdType
    {
        /// A native ad with the template format specified using Google.
        CustomTemplate,
    };
}
