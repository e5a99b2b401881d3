// Stand-in for the first ad network's API (GoogleMobileAds.Api beside src/GoogleMobileAds): loads fill a frame later, a show ends as watched.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    public class AdSize
    {
        public static readonly AdSize MediumRectangle = new AdSize();
    }

    public static class MobileAds
    {
        // Set only by tests: every load of this network fails with OnAdFailedToLoad.
        public static bool FailLoadsForTests;

        /// <summary>
        /// Empty in this stub; the Google Mobile Ads SDK starts up here with the given app id.
        /// </summary>
        public static void Initialize(string appId)
        {
        }

        // A load's answer: fires loaded or failed-to-load and tells whether the ad filled.
        internal static bool Answer(object ad, EventHandler loaded, EventHandler<AdFailedToLoadEventArgs> failed)
        {
            if (FailLoadsForTests)
                failed?.Invoke(ad, new AdFailedToLoadEventArgs());
            else
                loaded?.Invoke(ad, EventArgs.Empty);
            return !FailLoadsForTests;
        }
    }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd s_Instance;
        bool m_Loaded;

        public static RewardBasedVideoAd Instance => s_Instance ??= new RewardBasedVideoAd();

        public event EventHandler OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler OnAdRewarded;
        public event EventHandler OnAdClosed;

        internal static void Forget()
        {
            s_Instance = null;
        }

        /// <summary>
        /// The request and adUnitId are ignored in this stub, whereas the SDK asks for an ad from
        /// that unit.
        /// </summary>
        public void LoadAd(AdRequest request, string adUnitId)
        {
            StandInPlayer.Later(() => m_Loaded = MobileAds.Answer(this, OnAdLoaded, OnAdFailedToLoad));
        }

        public bool IsLoaded()
        {
            return m_Loaded;
        }

        public void Show()
        {
            if (!m_Loaded)
                return;
            m_Loaded = false;
            StandInPlayer.Print("[ad] admob rewarded shown");
            StandInPlayer.Later(() =>
            {
                OnAdRewarded?.Invoke(this, EventArgs.Empty);
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }

    public class InterstitialAd
    {
        bool m_Loaded;

        /// <summary>
        /// adUnitId is ignored in this stub; the SDK's interstitial loads its ads from this unit.
        /// </summary>
        public InterstitialAd(string adUnitId)
        {
        }

        public event EventHandler OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler OnAdClosed;

        public void LoadAd(AdRequest request)
        {
            StandInPlayer.Later(() => m_Loaded = MobileAds.Answer(this, OnAdLoaded, OnAdFailedToLoad));
        }

        public bool IsLoaded()
        {
            return m_Loaded;
        }

        public void Show()
        {
            if (!m_Loaded)
                return;
            m_Loaded = false;
            StandInPlayer.Print("[ad] admob interstitial shown");
            StandInPlayer.Later(() => OnAdClosed?.Invoke(this, EventArgs.Empty));
        }
    }

    public class BannerView
    {
        bool m_Destroyed;

        // position is the game's own AdPosition enum (kept in src/, so taken as Enum here).
        public BannerView(string adUnitId, AdSize adSize, Enum position)
        {
        }

        public event EventHandler OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public void LoadAd(AdRequest request)
        {
            StandInPlayer.Later(() =>
            {
                if (!m_Destroyed)
                    MobileAds.Answer(this, OnAdLoaded, OnAdFailedToLoad);
            });
        }

        public void Show()
        {
            StandInPlayer.Print("[ad] admob banner shown");
        }

        public void Hide()
        {
            StandInPlayer.Print("[ad] admob banner hidden");
        }

        public void Destroy()
        {
            m_Destroyed = true;
        }
    }
}
