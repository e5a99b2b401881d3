/*
 * Loads and shows ads from AdMob, Unity Ads and Mintegral, trying them in that order for both
 * interstitial and rewarded ads. AdMob event handlers only push a MobInfo value onto a locked
 * queue. Update drains that queue each frame and does the real work there: restoring sound and
 * time after a close, firing the reward callback, and reloading with a growing delay after a
 * failed load. Showing an ad sets Time.timeScale to 0 and mutes sound, and each close or result
 * path sets both back. Init has to run before any Show call, because it builds the shared request
 * and the ad objects.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class AdManager : MonoBehaviour
{
    private static AdManager m_Instance;
    /// <summary>
    /// Created on first access as a component on the GameManager object, so GameManager.Instance
    /// must already exist.
    /// </summary>
    public static AdManager Instance
    {
        get
        {
            if (m_Instance == null)
                m_Instance = GameManager.Instance.gameObject.AddComponent<AdManager>();
            return m_Instance;
        }
    }
    /// <summary>
    /// Callback from the latest ShowRewardAd that found an ad; it runs only when a network reports
    /// the reward as earned.
    /// </summary>
    private Action m_RewardVideoFinish;
    /// <summary>
    /// Events from the AdMob handlers, shared between them and Update; every access takes a lock on
    /// the queue itself.
    /// </summary>
    private Queue<MobInfo> m_AdmobInfos = new Queue<MobInfo>();
    /// <summary>
    /// True only from a processed BannerMedLoaded event until the next LoadBannerMed call or load
    /// failure; ShowBannerMed checks it.
    /// </summary>
    internal bool m_LoadedMed;
    private AdRequest m_Request;
    private RewardBasedVideoAd m_RewardVideo;
    private InterstitialAd m_InterVideo;
    private BannerView m_BannerMed;
    /// <summary>
    /// Set by Mintegral's interstitial loaded and failed events; ShowInter checks it before using
    /// Mintegral.
    /// </summary>
    bool m_MintegralInterLoaded;
    /// <summary>
    /// Seconds to wait before the next reload after a failure. Each failure doubles it and a
    /// successful load resets it to 3, so repeated failures wait 3, 6, 12, 24 seconds. The reward
    /// and interstitial delays below follow the same rule.
    /// </summary>
    int m_BannerMedDelayTime = 3;
    int m_RewardVideoDelayTime = 3;
    int m_InterVideoDelayTime = 3;
    private void Update()
    {
        lock (m_AdmobInfos)
        {
            // Drains every queued event in one frame, in the order the handlers added them.
            while (m_AdmobInfos.Count > 0)
            {
                MobInfo tmpInfo = m_AdmobInfos.Dequeue();
                switch (tmpInfo)
                {
                    // The reward ad is reloaded right after it closes, so the next ShowRewardAd
                    // can find it ready.
                    case MobInfo.RewardClosed:
                        SoundManager.Instance.Mute(false);
                        Time.timeScale = 1;
                        m_RewardVideo.LoadAd(m_Request, AppConst.MobRewardID);
                        break;
                    case MobInfo.Reward:
                        m_RewardVideoFinish?.Invoke();
                        break;
                    case MobInfo.RewardLoaded:
                        m_RewardVideoDelayTime = 3;
                        break;
                    case MobInfo.RewardLoadFailed:
                        // DelayRealTime waits in unscaled time, so the retry still fires while
                        // Time.timeScale is 0. The delay is read before it doubles: a first
                        // failure retries after 3 seconds and leaves 6 for the next one.
                        CoroutineManager.Instance.DelayRealTime(m_RewardVideoDelayTime, () =>
                        {
                            m_RewardVideo.LoadAd(m_Request, AppConst.MobRewardID);

                        });
                        m_RewardVideoDelayTime *= 2;
                        break;
                    // Handled like RewardClosed: unpause, unmute and load the next interstitial.
                    case MobInfo.InterClosed:
                        SoundManager.Instance.Mute(false);
                        Time.timeScale = 1;
                        m_InterVideo.LoadAd(m_Request);
                        break;
                    case MobInfo.InterLoaded:
                        m_InterVideoDelayTime = 3;
                        break;
                    case MobInfo.InterLoadFailed:
                        CoroutineManager.Instance.DelayRealTime(m_InterVideoDelayTime, () =>
                        {
                            m_InterVideo.LoadAd(m_Request);
                        });
                        m_InterVideoDelayTime *= 2;
                        break;
                    case MobInfo.BannerMedLoaded:
                        m_LoadedMed = true;
                        m_BannerMedDelayTime = 3;
                        break;
                    case MobInfo.BannerMedLoadFailed:
                        m_LoadedMed = false;
                        // LoadBannerMed replaces the banner object entirely instead of reloading
                        // the old one.
                        CoroutineManager.Instance.DelayRealTime(m_BannerMedDelayTime, () => { LoadBannerMed(); });
                        m_BannerMedDelayTime *= 2;
                        break;
                }
            }
        }
    }
    /// <summary>
    /// 广告商初始化
    /// </summary>
    public void Init()
    {
        Advertisement.Initialize(AppConst.UnityAdId, false);
        MobileAds.Initialize(AppConst.AdMobID);
        // This one request is reused for every AdMob load, including the reloads and retries
        // started from Update.
        m_Request = new AdRequest.Builder().Build();
        // Banner, reward and interstitial loads start here, and their results come back through
        // the queue.
        LoadBannerMed();
        LoadRewardVideo();
        LoadInter();
        Mintegral.initMTGSDK(AppConst.MintegralID, AppConst.MintegralKey);
        // Mintegral events call their handlers directly instead of going through the queue.
        MintegralManager.onRewardedVideoClosedEvent += onRewardedVideoClosedEvent;
        MintegralManager.onInterstitialVideoDismissedEvent += onInterstitialVideoDismissedEvent;
        MintegralManager.onInterstitialVideoShownFailedEvent += onInterstitialVideoShownFailedEvent;
        MintegralManager.onInterstitialVideoLoadedEvent += onInterstitialVideoLoadedEvent;
        MintegralManager.onInterstitialVideoFailedEvent += onInterstitialVideoFailedEvent;
        Mintegral.loadRewardedVideoPluginsForAdUnits(AppConst.MintegralRewardID);
        Mintegral.requestRewardedVideo(AppConst.MintegralRewardID[0]);
        // Only the first entry of each Mintegral ID array is requested and shown.
        MTGInterstitialVideoInfo[] info = { new MTGInterstitialVideoInfo { adUnitId = AppConst.MintegralInterID[0] } };
        Mintegral.loadInterstitialVideoPluginsForAdUnits(info);
        Mintegral.requestInterstitialVideoAd(AppConst.MintegralInterID[0]);

    }
    /// <summary>
    /// 加载奖励视频的广告
    /// </summary>
    public void LoadRewardVideo()
    {
        // The reward ad object is the SDK's shared instance, and its events feed the queue.
        m_RewardVideo = RewardBasedVideoAd.Instance;
        m_RewardVideo.OnAdClosed += OnMobRewardClosed;
        m_RewardVideo.OnAdRewarded += OnMobReward;
        m_RewardVideo.OnAdFailedToLoad += OnMobRewardLoadFailed;
        m_RewardVideo.OnAdLoaded += OnMobRewardLoaded;
        m_RewardVideo.LoadAd(m_Request, AppConst.MobRewardID);
    }
    /// <summary>
    /// 加载插屏广告
    /// </summary>
    public void LoadInter()
    {
        // A new interstitial object is made here; later reloads from Update call LoadAd on this
        // same object.
        m_InterVideo = new InterstitialAd(AppConst.InterID);
        m_InterVideo.OnAdClosed += OnMobInterClosed;
        m_InterVideo.OnAdFailedToLoad += OnMobInterLoadFailed;
        m_InterVideo.OnAdLoaded += OnMobInterLoaded;
        m_InterVideo.LoadAd(m_Request);
    }
    /// <summary>
    /// 加载中间横幅广告
    /// </summary>
    public void LoadBannerMed()
    {
        // The flag is cleared and the old banner destroyed before the new one is made, so
        // ShowBannerMed shows nothing until the new load succeeds.
        m_LoadedMed = false;
        if (m_BannerMed != null)
            m_BannerMed.Destroy();
        m_BannerMed = new BannerView(AppConst.BannerMedID, AdSize.MediumRectangle, AdPosition.Center);
        m_BannerMed.OnAdLoaded += OnMobBannerMedLoaded;
        m_BannerMed.OnAdFailedToLoad += OnMobBannerMedLoadFailed;
        m_BannerMed.LoadAd(m_Request);
        // Hidden right away, so the banner appears only when ShowBannerMed is called after a load.
        m_BannerMed.Hide();
    }
    /// <summary>
    /// 显示中间横幅广告
    /// </summary>
    public void ShowBannerMed()
    {
        if (m_LoadedMed)
            m_BannerMed.Show();
    }
    public void HideBannerMed()
    {
        if (m_BannerMed != null)
            m_BannerMed.Hide();
    }
    /// <summary>
    /// 显示插屏广告
    /// </summary>
    public void ShowInter()
    {
        // Players who removed ads get no interstitial; the reward ad below has no such check.
        if (GameManager.m_RemoveAd)
            return;
        if (m_InterVideo.IsLoaded())
            m_InterVideo.Show();
        else
        if (Advertisement.IsReady(AppConst.UnityInterPlaceId))
        {
            ShowOptions option = new ShowOptions();
            option.resultCallback += HandleInterResult;
            Advertisement.Show(AppConst.UnityInterPlaceId, option);
        }
        else
        if (m_MintegralInterLoaded && LanguageManager.Instance.GetNowLanguage() == 1)
            Mintegral.showInterstitialVideoAd(AppConst.MintegralInterID[0]);
        else return;

        // Pausing happens only after an ad was shown; the close or result handler of the network
        // that showed it undoes this.
        Time.timeScale = 0;
        SoundManager.Instance.Mute(true);
    }
    /// <summary>
    /// 显示奖励视频
    /// </summary>
    /// <param name="FinishCallBack"></param>
    public void ShowRewardAd(Action FinishCallBack = null)
    {
        // Networks are tried in the same order as in ShowInter: AdMob, then Unity Ads, then
        // Mintegral.
        if (m_RewardVideo.IsLoaded())
            m_RewardVideo.Show();
        else
      if (Advertisement.IsReady(AppConst.UnityRewardPlaceId))
        {
            ShowOptions option = new ShowOptions();
            option.resultCallback += HandleRewardResult;
            Advertisement.Show(AppConst.UnityRewardPlaceId, option);
        }
        else
      if (Mintegral.isVideoReadyToPlay(AppConst.MintegralRewardID[0]) && LanguageManager.Instance.GetNowLanguage() == 1)
            Mintegral.showRewardedVideo(AppConst.MintegralRewardID[0], "rewardid", "userId");
        else
        {
            // When no network is ready the player gets a window instead, and the callback is not
            // stored.
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowLackAD();
            return;
        }
        // The callback is stored after the show call. AdMob's reward comes through the queue and
        // is handled on a later Update, where this field is read.
        m_RewardVideoFinish = FinishCallBack;
        Time.timeScale = 0;
        SoundManager.Instance.Mute(true);
    }
    /// <summary>
    /// Unity Ads reward result: only Finished grants the reward, but every listed result unpauses
    /// and unmutes.
    /// </summary>
    private void HandleRewardResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                m_RewardVideoFinish?.Invoke();
                SoundManager.Instance.Mute(false);
                Time.timeScale = 1;
                break;
            case ShowResult.Failed:
                SoundManager.Instance.Mute(false);
                Time.timeScale = 1;
                break;
            case ShowResult.Skipped:
                SoundManager.Instance.Mute(false);
                Time.timeScale = 1;
                break;

            default:
                break;
        }
    }
    /// <summary>
    /// Unity Ads interstitial result: every listed result just unpauses and unmutes.
    /// </summary>
    private void HandleInterResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                SoundManager.Instance.Mute(false);
                Time.timeScale = 1;
                break;
            case ShowResult.Failed:
                SoundManager.Instance.Mute(false);
                Time.timeScale = 1;
                break;
            case ShowResult.Skipped:
                SoundManager.Instance.Mute(false);
                Time.timeScale = 1;
                break;

            default:
                break;
        }
    }
    /// <summary>
    /// Event kinds that the AdMob handlers put on the queue for Update.
    /// </summary>
    enum MobInfo
    {
        RewardClosed, Reward, RewardLoadFailed, RewardLoaded,
        InterClosed, InterLoadFailed, InterLoaded,
        BannerDownLoaded, BannerDownLoadFailed,
        BannerMedLoaded, BannerMedLoadFailed
    }
    /// <summary>
    /// Each AdMob handler only enqueues its event under the lock, and Update does the work.
    /// </summary>
    public void OnMobRewardClosed(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
            m_AdmobInfos.Enqueue(MobInfo.RewardClosed);
    }
    public void OnMobReward(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
            m_AdmobInfos.Enqueue(MobInfo.Reward);
    }
    public void OnMobRewardLoaded(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
            m_AdmobInfos.Enqueue(MobInfo.RewardLoaded);
    }
    public void OnMobRewardLoadFailed(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
            m_AdmobInfos.Enqueue(MobInfo.RewardLoadFailed);
    }
    public void OnMobInterLoaded(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
            m_AdmobInfos.Enqueue(MobInfo.InterLoaded);
    }
    public void OnMobInterClosed(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
            m_AdmobInfos.Enqueue(MobInfo.InterClosed);
    }
    public void OnMobInterLoadFailed(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
            m_AdmobInfos.Enqueue(MobInfo.InterLoadFailed);
    }
    public void OnMobBannerDownLoaded(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
            m_AdmobInfos.Enqueue(MobInfo.BannerDownLoaded);
    }
    public void OnMobBannerDownLoadFailed(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
            m_AdmobInfos.Enqueue(MobInfo.BannerDownLoadFailed);
    }
    public void OnMobBannerMedLoaded(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
            m_AdmobInfos.Enqueue(MobInfo.BannerMedLoaded);
    }
    public void OnMobBannerMedLoadFailed(object sender, EventArgs args)
    {
        lock (m_AdmobInfos)
            m_AdmobInfos.Enqueue(MobInfo.BannerMedLoadFailed);
    }
    /// <summary>
    /// Mintegral reward close: the callback runs only when rewardData.converted is set, and sound
    /// and time are restored either way.
    /// </summary>
    void onRewardedVideoClosedEvent(MintegralManager.MTGRewardData rewardData)
    {
        if (rewardData.converted)
        {
            m_RewardVideoFinish?.Invoke();
        }
        SoundManager.Instance.Mute(false);
        Time.timeScale = 1;
    }

    /// <summary>
    /// A failed Mintegral show restores time and sound and requests a new interstitial.
    /// </summary>
    void onInterstitialVideoShownFailedEvent(string adUnitId)
    {
        SoundManager.Instance.Mute(false);
        Time.timeScale = 1;
        Mintegral.requestInterstitialVideoAd(AppConst.MintegralInterID[0]);
    }
    void onInterstitialVideoDismissedEvent(string errorMsg)
    {
        SoundManager.Instance.Mute(false);
        Time.timeScale = 1;
    }

    void onInterstitialVideoLoadedEvent(string adUnitId)
    {
        m_MintegralInterLoaded = true;
    }

    void onInterstitialVideoFailedEvent(string errorMsg)
    {
        m_MintegralInterLoaded = false;
    }
}
