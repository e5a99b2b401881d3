namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;

    /// <summary>
    /// Each platform implements these SDK-wide calls. Initialize takes the app ID, and the volume
    /// and mute setters apply to all ads.
    /// </summary>
    public interface IMobileAdsClient
    {

        // Initializes SDK apps. This method should only be called from Start.
        void Initialize(string appId);

        // Sets the global app volume.
        void SetApplicationVolume(float volume);

        // Mutes or unmutes the global app volume.
        void SetApplicationMuted(bool muted);

        // Configure on iOS whether the application should pause when it enters the background. This will pause
        // Unity and the game as well as ads. The audio will be muted when entering the background
        // regardless of this setting. This defaults to true.
        void SetiOSAppPauseOnBackground(bool pause);
    }
}
