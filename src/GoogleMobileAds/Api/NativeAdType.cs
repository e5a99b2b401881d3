namespace GoogleMobileAds.Api
{
    using GoogleMobileAds.Common;

    // Enumerates the formats of native ads.
    public enum NativeAdType
    {
        // Native ad with a predefined set of components.
        CustomTemplate,
    }
}
