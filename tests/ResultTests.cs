/*
 * Reaches the results window either by playing happy mode to its end or by setting scores and
 * opening the window directly. It then checks the ranking rows, the win or loss sound, the coin
 * reward and its save, the banner, and the Share, Restart and Home buttons.
 */
using UnityEngine;
using Xunit;

// Job 7 (the results window): ranking, the banner, the reward, Share, Restart and Home.
public class ResultTests
{
    /// <summary>
    /// The open results window, looked up again on each use.
    /// </summary>
    static Window_Result Result => TestGame.Window<Window_Result>(WindowName.Window_Result);

    [Fact]
    public void ResultsRankPayShareAndRestart()
    {
        TestGame.Start();
        UnityEngine.Random.InitState(2);
        StandInPlayer.Click("BtnHappy");
        PlayerHappyMode[] players = TestGame.Window<Window_HappyMode>(WindowName.Window_HappyMode).m_NowPlayers;
        // Seed 2 and a press held at (540, 1400) make both players end with different positive
        // scores.
        StandInPlayer.Press("Player0", 540, 1400);
        // 94 s passes the 90 s clock and the 3 s wait before the results.
        StandInPlayer.Step(94);
        Assert.NotNull(StandInPlayer.Find("Window_Result"));

        int mine = players[0].m_Score, theirs = players[1].m_Score;
        Assert.True(mine > 0 && theirs > 0 && mine != theirs);
        PlayerHappyMode top = mine > theirs ? players[0] : players[1], next = mine > theirs ? players[1] : players[0];
        // Rows are ordered by score, each showing the score, "pt." and the name, in the player's
        // colour.
        Assert.Equal($"{top.m_Score}pt.{top.m_PlayerName}", Result.m_ResultTexts[0].text);
        Assert.Equal(next.m_PlayerColor, Result.m_ResultTexts[1].color);
        // There are only two players, so there is no third row.
        Assert.Null(StandInPlayer.Find("Row2"));
        Assert.Contains(mine > theirs ? "[sound] effect_success 1" : "[sound] effect_failed 1", TestGame.Lines);
        // The happy-mode pool of 2000 is shared by score: 30 out of 100 would give 5000 + 600.
        int coins = 5000 + Mathf.FloorToInt(2000f * mine / (mine + theirs));
        Assert.Equal(coins.ToString(), TestGame.Saved(AppConst.KeyPlayerCoins));
        Assert.Contains("[ad] admob banner shown", TestGame.Lines);
        StandInPlayer.Step(4);
        // After 4 s the counting text shows the saved total.
        Assert.Equal(coins.ToString(), Result.m_GetText.text);

        // Share: the buttons hide for the screenshot, then the share call, then they come back.
        TestGame.Lines.Clear();
        StandInPlayer.Click("BtnShare");
        Assert.Null(StandInPlayer.Find("Buttons"));
        Assert.True(Result.m_ShareImage.enabled && Result.m_ShareTexts[1].enabled);
        // The screenshot and the share call run within 0.1 s. Then the buttons return and the
        // share image hides.
        StandInPlayer.Step(0.1f);
        string shot = Application.persistentDataPath + "/ScreenShot.jpg";
        Assert.Contains("[screenshot] " + shot, TestGame.Lines);
        // The share call passes two empty texts and then the screenshot path.
        Assert.Contains("[android] com.talletra.unitytool.UnityTool.Share(, , " + shot + ")", TestGame.Lines);
        Assert.NotNull(StandInPlayer.Find("Buttons"));
        Assert.False(Result.m_ShareImage.enabled);

        // Restart: the same mode again, through the start window (the second start shows an interstitial).
        StandInPlayer.Click("BtnRestart");
        Assert.Null(StandInPlayer.Find("Window_Result"));
        Assert.NotNull(StandInPlayer.Find("Window_HappyMode"));
        // The restarted mode reuses the same player objects, with their scores reset.
        Assert.Equal(0, players[0].m_Score);
        Assert.Contains("[ad] admob interstitial shown", TestGame.Lines);
    }

    [Theory]
    [InlineData("BtnHappy", 30, 70, 600, false)] // pool 2 × 1000, 30 % of it
    [InlineData("BtnMatch", 3, 1, 3000, true)] // pool 2 × 2000, 3/4 of it
    [InlineData("BtnHappy", 0, 0, 0, null)] // nothing scored: nothing paid
    public void ResultsPayTheScoreShareAndGoHome(string mode, int mine, int theirs, int reward, bool? win)
    {
        TestGame.Start();
        StandInPlayer.Click(mode);
        PlayerBase[] players = mode == "BtnHappy"
            ? TestGame.Window<Window_HappyMode>(WindowName.Window_HappyMode).m_NowPlayers
            : TestGame.Window<Window_MatchMode>(WindowName.Window_MatchMode).m_NowPlayers;
        // Taken after the mode's entry price, so only the reward is measured.
        int coins = GameManager.m_CoinNum;
        players[0].AddScore(mine);
        players[1].AddScore(theirs);
        WindowManager.Instance.OpenWindow<Window_Result>(WindowName.Window_Result);
        Assert.Equal(coins + reward, GameManager.m_CoinNum);
        Assert.Equal((coins + reward).ToString(), TestGame.Saved(AppConst.KeyPlayerCoins));
        // With nothing scored, no winner is checked.
        if (win != null)
        {
            PlayerBase top = players[win.Value ? 0 : 1];
            Assert.Equal($"{top.m_Score}pt.{top.m_PlayerName}", Result.m_ResultTexts[0].text);
            Assert.Contains(win.Value ? "[sound] effect_success 1" : "[sound] effect_failed 1", TestGame.Lines);
        }
        TestGame.Lines.Clear();
        StandInPlayer.Click("BtnHome");
        Assert.NotNull(StandInPlayer.Find("Window_Start"));
        Assert.Null(StandInPlayer.Find("Window_Result"));
        // Going home hides the banner that the results window showed.
        Assert.Contains("[ad] admob banner hidden", TestGame.Lines);
    }
}
