using UnityEngine;
using Xunit;

// Jobs 2 to 4: the name, the three toggle rows with their slides, and the music, sound and vibration switches.
public class SettingsTests
{
    [Fact]
    public void TypingANameSavesItAndAnEmptyNamePutsTheSavedOneBack()
    {
        TestGame.Start();
        StandInPlayer.Type("NameInput", "Zed");
        Assert.Equal("Zed", TestGame.Saved(AppConst.KeyPlayerName));
        // An empty entry is not saved, and the field shows the last saved name again.
        StandInPlayer.Type("NameInput", "");
        Assert.Equal("Zed", TestGame.Text("NameInput"));
        Assert.Equal("Zed", TestGame.Saved(AppConst.KeyPlayerName));
    }

    [Fact]
    public void EachToggleRowIsARadioGroupWhoseChoiceIsSavedAndUsedByTheNextGame()
    {
        TestGame.Start();
        StandInPlayer.Click("Color3");
        StandInPlayer.Click("Count6");
        StandInPlayer.Click("Time180");
        Assert.False(TestGame.On("Color0") || TestGame.On("Count2") || TestGame.On("Time90"));
        // A save holds the toggle's position in its row, not its label: Count6 is stored as 2 and
        // Time180 as 1.
        Assert.Equal("3", TestGame.Saved(AppConst.KeyPlayerColorIndex));
        Assert.Equal("2", TestGame.Saved(AppConst.KeyPlayerCountIndex));
        Assert.Equal("1", TestGame.Saved(AppConst.KeyHappyTimeIndex));
        Color three = TestGame.Window<Window_Start>(WindowName.Window_Start).m_BallColors[3];
        StandInPlayer.Click("BtnHappy");
        Window_HappyMode game = TestGame.Window<Window_HappyMode>(WindowName.Window_HappyMode);
        // Starting happy mode uses these choices: six players, the first one in colour 3, and 180
        // seconds left.
        Assert.Equal(6, game.m_NowPlayers.Length);
        Assert.Equal(three, game.m_NowPlayers[0].m_PlayerColor);
        Assert.Equal(180, game.m_RemainTime);
    }

    [Fact]
    public void TheCountAndTimeButtonsSlideTheirRowsOutAndBackAndAClickMidWayTurnsRound()
    {
        TestGame.Start();
        foreach ((string button, string last, float outY) in new[] { ("BtnCount", "Count6", -390f), ("BtnTime", "Time270", -515f) })
        {
            RectTransform toggle = (RectTransform)StandInPlayer.Find(last).transform;
            float inY = toggle.anchoredPosition.y;
            StandInPlayer.Click(button);
            StandInPlayer.Step(0.5f);
            Assert.Equal(outY, toggle.anchoredPosition.y, 1);
            // Reversing after 0.1 seconds must leave the row between its two ends, so the row
            // turns from where it is instead of jumping to an end.
            StandInPlayer.Click(button);
            StandInPlayer.Step(0.1f);
            Assert.InRange(toggle.anchoredPosition.y, outY + 1, inY - 1);
            StandInPlayer.Click(button);
            StandInPlayer.Step(0.5f);
            Assert.Equal(outY, toggle.anchoredPosition.y, 1);
            StandInPlayer.Click(button);
            StandInPlayer.Step(0.5f);
            Assert.Equal(inY, toggle.anchoredPosition.y, 1);
        }
    }

    [Fact]
    public void TheSwitchesFlipTheirIconsSaveAndTakeEffect()
    {
        TestGame.Start();
        StandInPlayer.Click("BtnMusic");
        StandInPlayer.Click("BtnSound");
        // Clearing the lines here keeps only what the shake click prints.
        TestGame.Lines.Clear();
        StandInPlayer.Click("BtnShake");
        Assert.True(TestGame.Shown("BtnMusic/Off") && TestGame.Shown("BtnSound/Off") && TestGame.Shown("BtnShake/Off"));
        Assert.Equal(0, SoundManager.Instance.m_ASBGM.volume);
        Assert.Equal("0", TestGame.Saved(AppConst.KeySoundBGM));
        Assert.Equal("0", TestGame.Saved(AppConst.KeySoundEffect));
        Assert.Equal("False", TestGame.Saved(AppConst.KeyShake));
        // Muted click, and no vibration once switched off.
        Assert.Equal(new[] { "[sound] effect_click 0" }, TestGame.Lines);
        StandInPlayer.Click("BtnShake");
        Assert.Contains("[android] com.talletra.unitytool.UnityTool.Shake()", TestGame.Lines);
        StandInPlayer.Click("BtnMusic");
        StandInPlayer.Click("BtnSound");
        Assert.False(TestGame.Shown("BtnMusic/Off") || TestGame.Shown("BtnSound/Off") || TestGame.Shown("BtnShake/Off"));
        // Turning music back on sets the background volume to 1 again, and the last click plays at
        // volume 1.
        Assert.Equal(1, SoundManager.Instance.m_ASBGM.volume);
        Assert.Equal("[sound] effect_click 1", TestGame.Lines[^1]);
    }
}
