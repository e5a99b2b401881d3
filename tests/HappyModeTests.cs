/*
 * Plays happy mode through StandInPlayer presses and clicks. It calls BallHappyMode.Trigger and
 * Collision directly on pooled balls to check scoring, recolouring, the 2048 explosion and the 90
 * s clock. The theory starts both modes once for each saved player-count choice and checks which
 * seats are filled. Random is seeded after Start so each run repeats.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Job 5 (happy mode), its merge rules in BallHappyMode, and the seats of both modes.
public class HappyModeTests
{
    /// <summary>
    /// The native vibration call, as the log records it.
    /// </summary>
    const string Shake = "[android] com.talletra.unitytool.UnityTool.Shake()";

    static Window_HappyMode StartHappy()
    {
        TestGame.Start();
        // Seeding after Start and before the click fixes the board laid out when the mode opens.
        Random.InitState(5);
        StandInPlayer.Click("BtnHappy");
        return TestGame.Window<Window_HappyMode>(WindowName.Window_HappyMode);
    }

    [Fact]
    public void HappyModeShootsMergesAndEndsInTheResults()
    {
        Window_HappyMode w = StartHappy();
        Assert.Null(StandInPlayer.Find("Window_Start"));
        Assert.Equal(3, w.m_BusyBalls.Count);
        Color mine = w.m_NowPlayers[0].m_PlayerColor, theirs = w.m_NowPlayers[1].m_PlayerColor;
        // A press straight above the shot start: the first ball leaves (0, -490) upwards.
        StandInPlayer.Press("Player0", 540, 1800);
        StandInPlayer.Step(1 / 60f);
        StandInPlayer.Step(1 / 60f);
        // The board starts with three balls, so index 3 is the first shot.
        BallHappyMode shot = w.m_BusyBalls[3];
        Assert.Equal(mine, shot.m_BallColor.color);
        Assert.True(shot.m_Trans.anchoredPosition.y > -490 && shot.m_RigiBody.velocity.y > 5);
        Assert.Equal(0, shot.m_RigiBody.velocity.x, 3);
        // Holding the press for about 3 s keeps shooting while the other player shoots too. Balls
        // of its colour appear, and some merges score.
        StandInPlayer.Step(3.07f);
        StandInPlayer.Release("Player0");
        Assert.Contains(w.m_BusyBalls, b => b.m_BallColor.color == theirs);
        Assert.True(w.m_NowPlayers[0].m_Score + w.m_NowPlayers[1].m_Score > 0);
        // The eye hides every number, and the choice is saved.
        StandInPlayer.Click("BtnEye");
        Assert.All(w.m_BusyBalls, b => Assert.False(b.m_Text.enabled));
        Assert.Equal(1, w.m_EyeCloseImage.color.a);
        Assert.Equal("False", TestGame.Saved(AppConst.KeyHappyTextVisible));
        // 90 s from the start the whistle blows; the results open 3 s later.
        StandInPlayer.Step(85);
        // About 3.1 s had passed before the 85 s step, so this is near 88.1 s and still playing.
        // The next 2.5 s passes 90 s.
        Assert.False(w.m_GameFinish);
        StandInPlayer.Step(2.5f);
        Assert.True(w.m_GameFinish);
        Assert.Contains("[sound] effect_whistle 1", TestGame.Lines);
        StandInPlayer.Step(2);
        Assert.Null(StandInPlayer.Find("Window_Result"));
        StandInPlayer.Step(1);
        Assert.NotNull(StandInPlayer.Find("Window_Result"));
        Assert.Null(StandInPlayer.Find("Window_HappyMode"));
    }

    [Fact]
    public void MergesPayTheOwnersAndA2048ExplodesTheBoard()
    {
        Window_HappyMode w = StartHappy();
        PlayerHappyMode me = w.m_Players[0], ai = w.m_Players[4];
        // Takes a ball from the pool and shoots it for a seat with zero position and zero speed,
        // so only the value and the owner matter.
        BallHappyMode Ball(int seat, int value)
        {
            BallHappyMode b = w.GetBall();
            b.Shot(seat, w.m_Players[seat].m_PlayerColor, Vector2.zero, Vector2.zero, value);
            return b;
        }
        // The score popup that was added last.
        string Popup() => w.m_ScoreParent.GetChild(w.m_ScoreParent.childCount - 1).GetComponent<Text>().text;
        BallHappyMode n7 = w.m_BusyBalls[0], n8 = w.m_BusyBalls[1], n9 = w.m_BusyBalls[2];

        // A neutral ball: the whole 2^value to the owner, with popup and vibration for player 0 only.
        BallHappyMode mine = Ball(0, 7);
        mine.Trigger(n7);
        // A value 7 ball is worth 256. Player 0 gets all of it against the neutral ball, and the
        // merged ball shows 512.
        Assert.Equal(256, me.m_Score);
        Assert.Equal("512", mine.m_Text.text);
        Assert.False(n7.gameObject.activeSelf);
        Assert.Equal("256", Popup());
        Assert.Contains(Shake, TestGame.Lines);
        TestGame.Lines.Clear();
        int popups = w.m_ScoreParent.childCount;
        // The AI merging with a neutral value 8 ball gets its whole 512, but adds no popup and no
        // vibration.
        Ball(4, 8).Trigger(n8);
        Assert.Equal(512, ai.m_Score);
        Assert.Equal(popups, w.m_ScoreParent.childCount);
        Assert.DoesNotContain(Shake, TestGame.Lines);

        // Two owned balls: half to each owner; the popup shows player 0's part.
        Ball(0, 2).Trigger(Ball(4, 2));
        // Two value 2 balls are worth 8 in all, 4 to each owner: 256 + 4 = 260 and 512 + 4 = 516.
        Assert.Equal((260, 516), (me.m_Score, ai.m_Score));
        Assert.Equal("4", Popup());
        Ball(4, 2).Trigger(Ball(0, 2));
        Ball(0, 2).Trigger(Ball(0, 2));
        // Swapping caller and target pays 4 to each again (264, 520). Two of player 0's own balls
        // pay it the full 8, to 272.
        Assert.Equal((272, 520), (me.m_Score, ai.m_Score));
        Assert.Equal("8", Popup());

        // A hit recolours the ball hit.
        mine.Collision(n9);
        Assert.Equal(me.m_PlayerColor, n9.m_BallColor.color);

        // Two 1024 balls make 2048: both leave, and every ball on the board turns the owner's.
        int busy = w.m_BusyBalls.Count;
        // Two value 9 balls are 1024 each, and half of the 2048 goes to each owner: 272 + 512 =
        // 784 and 520 + 512 = 1032. The caller belongs to the AI, so its colour takes the board.
        Ball(4, 9).Trigger(Ball(0, 9));
        Assert.Equal((784, 1032), (me.m_Score, ai.m_Score));
        // The count was taken before the two balls were made, so an equal count means both have
        // left.
        Assert.Equal(busy, w.m_BusyBalls.Count);
        Assert.All(w.m_BusyBalls, b => Assert.Equal(ai.m_PlayerColor, b.m_BallColor.color));
        Assert.Contains("[sound] effect_explosion 1", TestGame.Lines);
    }

    [Theory]
    [InlineData(0, new[] { 0, 4 })]
    [InlineData(1, new[] { 0, 2, 4, 6 })]
    [InlineData(2, new[] { 0, 1, 3, 4, 5, 7 })]
    public void EachModeSeatsTheChosenPlayerCount(int countIndex, int[] seats)
    {
        // Each mode is started from a fresh game with the same count choice.
        foreach (string mode in new[] { "BtnHappy", "BtnMatch" })
        {
            TestGame.Start();
            GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeyPlayerCountIndex, countIndex.ToString());
            StandInPlayer.Click(mode);
            PlayerBase[] players = mode == "BtnHappy"
                ? TestGame.Window<Window_HappyMode>(WindowName.Window_HappyMode).m_NowPlayers
                : TestGame.Window<Window_MatchMode>(WindowName.Window_MatchMode).m_NowPlayers;
            Assert.Equal(seats, players.Select(p => p.m_PlayerIndex));
            // Every seated player has its own colour.
            Assert.Equal(seats.Length, players.Select(p => p.m_PlayerColor).Distinct().Count());
            for (int i = 0; i < 8; i++)
            {
                // Only the seated players have a Player object on screen.
                Assert.Equal(seats.Contains(i), StandInPlayer.Find("Player" + i) != null);
            }
        }
    }
}
