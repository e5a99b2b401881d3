/*
 * Plays match mode with scripted turns and checks its price, the turn order, the one-point merges
 * that move a ball up a bucket, and how GetDirection picks a pair. Player 0 aims through the same
 * GetDirection, clicking one ball of the pair and dragging the arrow onto the other. This lets a
 * whole match run to its 2048 end. m_TypeBusyBalls keeps one list of busy balls per value index,
 * and bucket v shows 2^(v+1).
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Job 6 (match mode), its price, the scoring and buckets of BallMatchMode.Trigger, and GetDirection's pair search.
public class MatchModeTests
{
    static Window_MatchMode StartMatch(int seed)
    {
        TestGame.Start();
        // UnityEngine.Random is named in full because System, which also has a Random, is
        // imported.
        UnityEngine.Random.InitState(seed);
        StandInPlayer.Click("BtnMatch");
        return TestGame.Window<Window_MatchMode>(WindowName.Window_MatchMode);
    }

    // Steps until the shot button has popped up for player 0 (false when the results open first).
    static bool WaitForMyTurn(Window_MatchMode w)
    {
        // Polls every 0.25 s for at most 60 s of game time, and stops early if the results window
        // opens.
        for (float t = 0; t < 60 && !StandInPlayer.Find("Window_Result"); t += 0.25f)
        {
            // The shot button at full scale marks that player 0 may act.
            if (w.m_PlayTurnIndex == 0 && w.m_ShotTrans.localScale.x >= 1)
            {
                return true;
            }
            StandInPlayer.Step(0.25f);
        }
        return false;
    }

    static string Float() => UIRoot.Instance.m_FloatText.text;

    [Fact]
    public void MatchModeTakesTurnsUntilA2048EndsIt()
    {
        Window_MatchMode w = StartMatch(3);
        // Entering costs 2000 of the starting 5000.
        Assert.Equal("3000", TestGame.Saved(AppConst.KeyPlayerCoins));
        Assert.Equal(11, w.m_BusyBalls.Count);
        StandInPlayer.Click("BtnEye");
        Assert.All(w.m_BusyBalls, b => Assert.False(b.m_Text.enabled));
        Assert.Equal("False", TestGame.Saved(AppConst.KeyMatchTextVisible));
        bool aiAimed = false;
        int myShots = 0;
        for (float t = 0; t < 300 && !StandInPlayer.Find("Window_Result"); t += 0.25f)
        {
            StandInPlayer.Step(0.25f);
            // An AI turn with the arrow 350 wide counts as the AI aiming.
            aiAimed |= w.m_PlayTurnIndex != 0 && w.m_ArrowTrans.sizeDelta.x == 350;
            if (w.m_PlayTurnIndex != 0 || w.m_ShotTrans.localScale.x < 1)
            {
                continue;
            }
            // On the first turn, Shot without a selection shows the select-ball hint and keeps the
            // turn with player 0.
            if (myShots++ == 0)
            {
                StandInPlayer.Click("BtnShot");
                Assert.Equal(LanguageManager.Instance.GetLanguage(LanguageID.TxtSelectBall), Float());
                Assert.Equal(0, w.m_PlayTurnIndex);
            }
            // Select a ball of the pair the AI would shoot, turn the arrow onto the other, shoot.
            Vector2 dir = w.GetDirection(out RectTransform from, out _, out bool found);
            // With no pair found, player 0 shoots the first ball straight up.
            if (!found)
            {
                (from, dir) = (w.m_BusyBalls[0].m_Trans, new Vector2(0, 1));
            }
            from.GetComponent<BallMatchMode>().OnPointerClick(null);
            if (myShots == 1)
            {
                // A slow drag down: its fractional deltas add up clockwise; the arrow keeps whole degrees.
                var me = StandInPlayer.Find("Player0").GetComponent<PlayerMainMatchMode>();
                // Ten deltas of -0.4 add up to 4 degrees clockwise, and the arrow ends on that
                // whole angle.
                float z = w.m_ArrowTrans.rotation.eulerAngles.z;
                me.OnBeginDrag(new UnityEngine.EventSystems.PointerEventData { delta = new Vector2(0, -0.4f) });
                for (int i = 0; i < 10; i++)
                {
                    me.OnDrag(new UnityEngine.EventSystems.PointerEventData { delta = new Vector2(0, -0.4f) });
                }
                Assert.Equal(Quaternion.Euler(0, 0, Mathf.RoundToInt(z - 4)).eulerAngles.z, w.m_ArrowTrans.rotation.eulerAngles.z);
            }
            // The angle still to turn is normalised to -180..180 and rounded. A needed turn of 270
            // gives ((270 % 360) + 540) % 360 - 180 = -90.
            float turn = Mathf.Atan2(dir.y, dir.x) * 180 / Mathf.PI - w.m_ArrowTrans.rotation.eulerAngles.z;
            StandInPlayer.Drag("Player0", 0, (float)Math.Round(((turn % 360) + 540) % 360 - 180));
            StandInPlayer.Click("BtnShot");
            // A shot hands the turn to the next player.
            Assert.Equal(1, w.m_PlayTurnIndex);
        }
        Assert.NotNull(StandInPlayer.Find("Window_Result"));
        Assert.Contains("[sound] effect_whistle 1", TestGame.Lines);
        Assert.True(aiAimed && myShots > 1);
        // Ten merges over the match, each worth one point.
        Assert.Equal(10, w.m_NowPlayers.Sum(p => p.m_Score));
        // Restart plays match mode again, for its price.
        int coins = GameManager.m_CoinNum;
        StandInPlayer.Click("BtnRestart");
        Assert.NotNull(StandInPlayer.Find("Window_MatchMode"));
        Assert.Equal(11, w.m_BusyBalls.Count);
        // Restart reuses the same window, refills it to 11 balls and charges 2000 again.
        Assert.Equal(coins - 2000, GameManager.m_CoinNum);
    }

    [Fact]
    public void MatchModeNeedsItsPrice()
    {
        TestGame.Start();
        // One coin short of the 2000 price.
        GameManager.m_CoinNum = 1999;
        StandInPlayer.Click("BtnMatch");
        Assert.Equal(LanguageManager.Instance.GetLanguage(LanguageID.TxtLackCoin), Float());
        Assert.Null(TestGame.Window<Window_MatchMode>(WindowName.Window_MatchMode));
        Assert.NotNull(StandInPlayer.Find("Window_Start"));
        Assert.Equal(1999, GameManager.m_CoinNum);
    }

    [Fact]
    public void EachMergeScoresOneAndMovesTheBallUpABucket()
    {
        Window_MatchMode w = StartMatch(1);
        Assert.True(WaitForMyTurn(w));
        // The lowest number with two balls; one of them becomes player 0's by a shot.
        int k = Enumerable.Range(0, 10).First(i => w.m_TypeBusyBalls[i].Count == 2);
        BallMatchMode ball = w.m_TypeBusyBalls[k][0];
        ball.OnPointerClick(null);
        StandInPlayer.Click("BtnShot");
        int before = w.m_Players[0].m_Score;
        for (int v = k; v < 10; v++)
        {
            BallMatchMode other = w.m_TypeBusyBalls[v].First(b => b != ball);
            ball.Trigger(other);
            Assert.False(other.gameObject.activeSelf);
            Assert.DoesNotContain(other, w.m_TypeBusyBalls[v]);
            // Each merge adds one point, so merging up from bucket k to bucket v gives v - k + 1
            // points.
            Assert.Equal(before + v - k + 1, w.m_Players[0].m_Score);
            if (v < 9)
            {
                Assert.DoesNotContain(ball, w.m_TypeBusyBalls[v]);
                // The ball enters the next bucket exactly once and shows 2^(v+2), so a ball from
                // bucket 0 shows 4.
                Assert.Equal(new[] { ball }, w.m_TypeBusyBalls[v + 1].Where(b => b == ball));
                Assert.Equal(((int)Mathf.Pow(2, v + 2)).ToString(), ball.m_Text.text);
                Assert.Equal(w.m_BallColors[v + 1], ball.m_BallColor.color);
            }
        }
        // The 2048 ball leaves and ends the match; the results open 2 s later.
        Assert.False(ball.gameObject.activeSelf);
        Assert.True(w.m_GameFinish);
        Assert.Contains("[sound] effect_whistle 1", TestGame.Lines);
        StandInPlayer.Step(2.1f);
        Assert.NotNull(StandInPlayer.Find("Window_Result"));
    }

    [Fact]
    public void GetDirectionTakesTheHighestPairWithAClearLine()
    {
        Window_MatchMode w = StartMatch(1);
        BallMatchMode Of(int value) => w.m_TypeBusyBalls[value][0];
        // A value 5 ball is added to bucket 5 so that this bucket also has a pair.
        BallMatchMode zero1 = w.m_TypeBusyBalls[0][1], five1 = w.GetBall();
        five1.InitBall(5, w.m_BallColors[5]);
        w.m_TypeBusyBalls[5].Add(five1);
        // Every ball in a row at the bottom; the pairs on two lines across the board.
        for (int i = 0; i < w.m_BusyBalls.Count; i++)
        {
            // The x values run -330, -270, and so on at y -540, keeping every ball below both test
            // lines.
            w.m_BusyBalls[i].m_Trans.anchoredPosition = new Vector2(-330 + 60 * i, -540);
        }
        Of(0).m_Trans.anchoredPosition = new Vector2(-200, 200);
        zero1.m_Trans.anchoredPosition = new Vector2(200, 200);
        Of(5).m_Trans.anchoredPosition = new Vector2(-200, -200);
        five1.m_Trans.anchoredPosition = new Vector2(200, -200);

        // Both pairs have a clear line, and the fives win as the higher bucket. From (-200, -200)
        // to (200, -200) the direction is the unit vector (1, 0).
        Assert.Equal(new Vector2(1, 0), w.GetDirection(out RectTransform from, out RectTransform to, out bool found));
        Assert.True(found);
        Assert.Equal((Of(5).m_Trans, five1.m_Trans), (from, to));

        // A ball between the fives: the zeros are taken.
        Of(9).m_Trans.anchoredPosition = new Vector2(0, -200);
        // The point (0, -200) lies on the line between the fives.
        w.GetDirection(out from, out to, out found);
        Assert.Equal((Of(0).m_Trans, zero1.m_Trans), (from, to));

        // Both lines blocked: nothing found.
        Of(8).m_Trans.anchoredPosition = new Vector2(0, 200);
        w.GetDirection(out from, out to, out found);
        Assert.False(found);
        // With nothing found, the from ball is null.
        Assert.Null(from);
    }
}
