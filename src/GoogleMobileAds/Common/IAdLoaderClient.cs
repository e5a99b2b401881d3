/*
 * Contract for a native ad loader: LoadAd starts a request, and the outcome comes back through one
 * of two events.
 */
using GoogleMobileAds.Api;
using System;

namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;

    public interface IAdLoaderClient
    {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Loads a Native Ad.
        void LoadAd(AdRequest request);
    }
}
