namespace GoogleMobileAds.Common
{
    using System;
    using System.Collections.Generic;
    using GoogleMobileAds.Api;

    /// <summary>
    /// Wraps one loaded custom-template ad. Assets are looked up by the keys GetAvailableAssetNames
    /// returns, and images come back as raw bytes.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        // Returns the name of this ad native ad's template id.
        string GetTemplateId();

        // Returns image for given key.
        byte[] GetImageByteArray(string key);

        // Returns the names of the assets on this native ad.
        List<string> GetAvailableAssetNames();

        // Returns string for given key.
        string GetText(String key);

        // Performs a click on the underlying native ad view for the given asset.
        void PerformClick(String assetName);

        // Records a user impression for this native ad.
        void RecordImpression();
    }
}
