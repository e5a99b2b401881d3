/*
 * Checks what the first start shows by default. It also checks that a second start on the same
 * save folder restores every setting changed in the first, and that the more-games button opens
 * the link in AppConst.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Job 1 (the start, and a second start reading back what the first saved) and job 11 (more games).
public class StartTests
{
    [Fact]
    public void StartLoadsTheBundlesOpensTheStartWindowAndPlaysTheMusic()
    {
        TestGame.Start();
        Assert.Equal("Coins: 5000", TestGame.Text("CoinText"));
        Assert.Equal("Remove\nAds", TestGame.Text("RemoveAdText"));
        Assert.Equal("Match Mode (2000 coins)", TestGame.Text("MatchText"));
        Assert.Equal("Happy Mode", TestGame.Text("BtnHappy/Label"));
        Assert.Equal("Your Name", TestGame.Text("NameInput"));
        Transform title = StandInPlayer.Find("Title").transform;
        // The title is spread over child Text objects, whose texts are joined in order before
        // comparing.
        Assert.Equal("Emoji Balls", string.Concat(Enumerable.Range(0, title.childCount).Select(i => title.GetChild(i).GetComponent<Text>().text)));
        Assert.True(TestGame.On("Color0") && TestGame.On("Count2") && TestGame.On("Time90"));
        Assert.False(TestGame.Shown("BtnMusic/Off") || TestGame.Shown("BtnSound/Off") || TestGame.Shown("BtnShake/Off"));
        // The restore and language buttons are hidden on Android.
        Assert.Null(StandInPlayer.Find("BtnRestore"));
        Assert.Null(StandInPlayer.Find("BtnLanguage"));
        // Background music starts at volume 1, and no error lines are printed during the start.
        Assert.Contains("[sound] bgm_game 1", TestGame.Lines);
        Assert.DoesNotContain(TestGame.Lines, l => l.StartsWith("[error]"));
    }

    [Fact]
    public void ASecondStartReadsBackEverySavedSetting()
    {
        string dir = TestGame.Start();
        StandInPlayer.Type("NameInput", "Zed");
        foreach (string path in new[] { "Color3", "Count6", "Time180", "BtnMusic", "BtnSound", "BtnShake" })
        {
            StandInPlayer.Click(path);
        }
        // Restarting on the same folder must bring every change back: the name, the three toggles
        // and the three switches.
        TestGame.Start(dir);
        Assert.Equal("Zed", TestGame.Text("NameInput"));
        Assert.True(TestGame.On("Color3") && TestGame.On("Count6") && TestGame.On("Time180"));
        Assert.False(TestGame.On("Color0") || TestGame.On("Count2") || TestGame.On("Time90"));
        Assert.True(TestGame.Shown("BtnMusic/Off") && TestGame.Shown("BtnSound/Off") && TestGame.Shown("BtnShake/Off"));
        // Sound off mutes the effect source, music off starts the background track at volume 0,
        // and vibration off clears the shake flag.
        Assert.Equal(0, SoundManager.Instance.m_ASEffect.volume);
        Assert.Contains("[sound] bgm_game 0", TestGame.Lines);
        Assert.False(GameManager.m_IsShake);
    }

    [Fact]
    public void MoreGamesOpensTheDevelopersPage()
    {
        TestGame.Start();
        StandInPlayer.Click("BtnMore");
        Assert.Contains("[url] " + AppConst.MoreGameUrl, TestGame.Lines);
    }
}
