/*
 * Covers the save files and FileManager, the CoroutineManager timers and SoundManager. Each part
 * is read back through the log lines, the save folder or the objects' own state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

// Job 14: the save files, the coroutine timers and the sound calls.
public class SavesTimersSoundsTests
{
    [Fact]
    public void SavesAreBase64FilesThatANewStartReadsBack()
    {
        string dir = TestGame.Start();
        GameDataManager.SetSerializeData(AppConst.GameGlobalFile, "Best", "42");
        GameDataManager.SetSerializeData(AppConst.GameGlobalFile, "Gone", "1");
        GameDataManager.RemoveSerializeData(AppConst.GameGlobalFile, "Gone");
        // A save file holds Base64 of UTF-8 JSON text.
        string json = Encoding.UTF8.GetString(Convert.FromBase64String(File.ReadAllText(Path.Combine(dir, AppConst.GameGlobalFile))));
        Assert.Contains("\"Best\"", json);
        // A file never loaded takes no writes.
        GameDataManager.SetSerializeData("Other", "Best", "1");
        // Setting a key on a file that was never loaded writes nothing to disk.
        Assert.False(File.Exists(Path.Combine(dir, "Other")));
        TestGame.Start(dir);
        Assert.Equal("42", TestGame.Saved("Best"));
        // A removed key falls back to the default passed in.
        Assert.Equal("none", GameDataManager.GetSerializeData(AppConst.GameGlobalFile, "Gone", "none"));
        // The names table returns the row whose first field matches the key, and an empty array
        // for an unknown key.
        Assert.Equal(new[] { "3", "Diego" }, GameDataManager.GetData(DataFile.Names, "3"));
        Assert.Empty(GameDataManager.GetData(DataFile.Names, "99"));
        FileManager.WriteFile("Note", "héllo");
        Assert.Equal("héllo", FileManager.ReadFile("Note"));
        FileManager.DeleteFile("Note");
        // A deleted file reads as an empty string.
        Assert.Equal("", FileManager.ReadFile("Note"));
    }

    [Fact]
    public void TimersWaitAFrameScaledTimeOrRealTimeAndKeyedOnesCanBeReplacedOrRemoved()
    {
        TestGame.Start();
        CoroutineManager timers = CoroutineManager.Instance;
        List<string> ran = new List<string>();
        // One each of a frame, scaled-time, real-time and repeating timer, plus two timers under
        // the same key and one that is removed before it runs.
        timers.DelayFrame(() => ran.Add("frame"));
        timers.DelayTime(1, () => ran.Add("time"));
        timers.DelayRealTime(1, () => ran.Add("real"));
        timers.Repeat(0.5f, 3, () => ran.Add("repeat"));
        timers.DelayTime(0.5f, () => ran.Add("old"), "key");
        timers.DelayTime(0.5f, () => ran.Add("new"), "key");
        timers.DelayTime(0.5f, () => ran.Add("removed"), "gone");
        timers.Remove("gone");
        Assert.Empty(ran);
        StandInPlayer.Frame();
        // After one frame only the frame timer has run.
        Assert.Equal(new[] { "frame" }, ran);
        Time.timeScale = 0;
        // At time scale 0, only the real-time timer runs in the 2 s.
        StandInPlayer.Step(2);
        Assert.Equal(new[] { "frame", "real" }, ran);
        Time.timeScale = 1;
        // Back at scale 1, another 2 s runs the 1 s and 0.5 s timers and all three repeats.
        StandInPlayer.Step(2);
        Assert.Equal(3, ran.Count(r => r == "repeat"));
        Assert.Contains("time", ran);
        Assert.Contains("new", ran);
        // The second timer under "key" replaced the first.
        Assert.DoesNotContain("old", ran);
        Assert.DoesNotContain("removed", ran);
    }

    [Fact]
    public void SoundsPlayByNameLoopStopAndMute()
    {
        TestGame.Start();
        SoundManager sounds = SoundManager.Instance;
        TestGame.Lines.Clear();
        sounds.PlayEffect("effect_pop");
        sounds.PlayEffect(SoundName.effect_hit, true);
        // A looping effect keeps playing until its loop is stopped.
        Assert.True(sounds.m_ASEffect.loop && sounds.m_ASEffect.isPlaying);
        sounds.StopEffectLoop();
        Assert.False(sounds.m_ASEffect.loop);
        sounds.StopEffect();
        Assert.False(sounds.m_ASEffect.isPlaying);
        // The music already playing is not restarted.
        sounds.PlayBGM(SoundName.bgm_game);
        sounds.StopBGM();
        Assert.False(sounds.m_ASBGM.isPlaying);
        sounds.Mute(true);
        // While muted, the effect is still logged, with volume 0.
        sounds.PlayEffect(SoundName.effect_pop, 0.5f);
        sounds.Mute(false);
        sounds.PlayEffect(SoundName.effect_pop, 0.5f);
        // The log format is "[sound] name volume", and the music calls add no lines.
        Assert.Equal(new[] { "[sound] effect_pop 1", "[sound] effect_hit 1", "[sound] effect_pop 0", "[sound] effect_pop 0.5" }, TestGame.Lines);
        // An unknown sound name throws ArgumentException.
        Assert.Throws<ArgumentException>(() => sounds.PlayEffect("no_such_sound"));
    }
}
