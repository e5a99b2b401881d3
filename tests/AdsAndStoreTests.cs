/*
 * Drives the rewarded-ad button, the rate prompt, the no-ad dialog and the remove-ads purchase
 * through clicks and timed steps, then checks window texts, logged ad and store lines, coins and
 * saved keys. Each test begins with TestGame.Start, which the coin checks show leaves 5000 coins.
 * The last test reuses the save folder that Start returns, to prove a purchase survives a restart.
 * The ad and store classes are switched to fail or to pay through their ForTests members before
 * the click they affect.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

// Job 8 (an ad for coins, the rate dialog, the no-ad dialog) and job 9 (remove ads: the unpaid store and a paid one).
public class AdsAndStoreTests
{
    [Fact]
    public void TheFirstAdIsAskedForThenAdsPayCoinsAndAreCounted()
    {
        TestGame.Start();
        // The first click only opens the confirm window, and the next assert shows that no ad is
        // requested until Yes.
        StandInPlayer.Click("BtnWatchAd");
        Assert.Equal("Watch an ad for 3000 coins?", TestGame.Text("Window_CW/Root/Content"));
        Assert.DoesNotContain(TestGame.Lines, l => l.StartsWith("[ad] admob rewarded"));
        StandInPlayer.Click("BtnYes");
        // The reward arrives within 1.5 s: 5000 + 3000 = 8000, both shown and saved.
        StandInPlayer.Step(1.5f);
        Assert.Contains("[ad] admob rewarded shown", TestGame.Lines);
        Assert.Equal("Coins: 8000", TestGame.Text("CoinText"));
        Assert.Equal("8000", TestGame.Saved(AppConst.KeyPlayerCoins));
        // Once an ad has been watched, a click plays at once without the confirm window and pays
        // another 3000, to 11000. After these two ads the saved count is 1.
        StandInPlayer.Click("BtnWatchAd");
        Assert.Null(StandInPlayer.Find("Window_CW"));
        StandInPlayer.Step(1.5f);
        Assert.Equal("Coins: 11000", TestGame.Text("CoinText"));
        Assert.Equal("1", TestGame.Saved(AppConst.KeyWatchAdCount));
    }

    [Fact]
    public void FromTheThirdCountAnUnratedPlayerIsAskedToRateAndPaidLater()
    {
        TestGame.Start();
        // Marking an ad as watched, with a count of 2, sends the next click to the rate prompt
        // instead of an ad.
        GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyWatchedAD, "True");
        GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyWatchAdCount, "2");
        StandInPlayer.Click("BtnWatchAd");
        Assert.Equal("Like the game? Rate it and get free coins!", TestGame.Text("Window_CW/Root/Content"));
        StandInPlayer.Click("BtnYes");
        Assert.Contains("[url] " + AppConst.LikeUrl, TestGame.Lines);
        Assert.Equal("True", TestGame.Saved(AppConst.KeyAppraise));
        // The 3000 for rating lands between 2.9 s and 3.1 s after Yes: coins are still 5000 at 2.9
        // s and 8000 after another 0.2 s.
        StandInPlayer.Step(2.9f);
        Assert.Equal(5000, GameManager.m_CoinNum);
        StandInPlayer.Step(0.2f);
        Assert.Equal(8000, GameManager.m_CoinNum);
        // Rated: the next click plays the ad.
        StandInPlayer.Click("BtnWatchAd");
        Assert.Contains("[ad] admob rewarded shown", TestGame.Lines);
        Assert.DoesNotContain(TestGame.Lines, l => l.StartsWith("[error]"));
    }

    [Fact]
    public void WithNoAdReadyTheNoAdDialogShowsAndNothingIsPaid()
    {
        TestGame.Start();
        GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyWatchedAD, "True");
        // Both ad networks fail every load from here on, so the only ad left is the one loaded
        // during Start.
        MobileAds.FailLoadsForTests = true;
        Advertisement.FailLoadsForTests = true;
        // The ad loaded at the start plays; its reload fails.
        StandInPlayer.Click("BtnWatchAd");
        StandInPlayer.Step(1.5f);
        StandInPlayer.Click("BtnWatchAd");
        Assert.Equal("No ad available, try again later", TestGame.Text("Window_CW/Root/Content"));
        // The no-ad dialog has only the Yes button, and closing it pays nothing beyond the 3000
        // from the one ad that played.
        Assert.Null(StandInPlayer.Find("Window_CW/Root/BtnNo"));
        StandInPlayer.Click("BtnYes");
        StandInPlayer.Step(1);
        Assert.Equal(8000, GameManager.m_CoinNum);
    }

    [Fact]
    public void TheUnpaidStoreFailsThePurchaseAndTheRestore()
    {
        TestGame.Start();
        StandInPlayer.Click("BtnRemoveAd");
        Assert.Contains("[store] purchase 2048ballpool_removead", TestGame.Lines);
        // While the purchase is pending the button reads Loading. The unpaid store fails it within
        // 0.1 s, and the label returns.
        Assert.Equal("Loading", TestGame.Text("RemoveAdText"));
        StandInPlayer.Step(0.1f);
        Assert.Equal("Purchase failed", TestGame.Text("FloatText"));
        Assert.Equal("Remove\nAds", TestGame.Text("RemoveAdText"));
        Assert.False(GameManager.m_RemoveAd);
        // The Android build hides the restore button; its handler still answers.
        TestGame.Window<Window_Start>(WindowName.Window_Start).Btn_Restore();
        StandInPlayer.Step(0.1f);
        Assert.Equal("Restore failed", TestGame.Text("FloatText"));
    }

    [Fact]
    public void APaidPurchaseHidesTheCornerForGoodAndStopsInterstitials()
    {
        string dir = TestGame.Start();
        // The store pays only the purchase that comes next.
        UnityPurchasing.PayNextPurchaseForTests();
        StandInPlayer.Click("BtnRemoveAd");
        StandInPlayer.Step(0.1f);
        Assert.Null(StandInPlayer.Find("BtnRemoveAd"));
        Assert.Equal("Purchase successful", TestGame.Text("FloatText"));
        // Restarting on the same folder reads the saved purchase back.
        TestGame.Start(dir);
        Assert.True(GameManager.m_RemoveAd);
        Assert.Null(StandInPlayer.Find("BtnRemoveAd"));
        AdManager.Instance.ShowInter();
        Assert.DoesNotContain(TestGame.Lines, l => l.Contains("interstitial"));
    }
}
