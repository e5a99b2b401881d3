using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as example/ does, on a fresh stand-in world, and keeps the device lines it prints.
/// </summary>
public static class TestGame
{
    public static readonly List<string> Lines = new List<string>();

    static TestGame()
    {
        StandInPlayer.Printed += line => Lines.Add(line);
    }

    /// <summary>
    /// A new start: the world, the tables and the static counters are cleared, and the saves live in
    /// dataDir (a new folder when null; pass an earlier start's folder to read its saves back).
    /// Returns the save folder.
    /// </summary>
    public static string Start(string dataDir = null)
    {
        StandInPlayer.Reset();
        GameDataManager.m_Dataes.Clear();
        GameDataManager.m_SerializeDataes.Clear();
        GameManager.m_GameTimes = 0;
        Application.persistentDataPath = dataDir ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Lines.Clear();
        new GameObject("GameManager").AddComponent<GameManager>();
        StandInPlayer.Step(1);
        return Application.persistentDataPath;
    }

    public static T Window<T>(WindowName name) where T : WindowBase
    {
        return WindowManager.Instance.GetWindow<T>(name);
    }

    /// <summary>The text of the active object at the path end: its Text, else its InputField.</summary>
    public static string Text(string path)
    {
        GameObject go = StandInPlayer.Find(path);
        Text text = go.GetComponent<Text>();
        return text != null ? text.text : go.GetComponent<InputField>().text;
    }

    /// <summary>Whether the Toggle at the path end is on.</summary>
    public static bool On(string path)
    {
        return StandInPlayer.Find(path).GetComponent<Toggle>().isOn;
    }

    /// <summary>Whether the Image at the path end is enabled.</summary>
    public static bool Shown(string path)
    {
        return StandInPlayer.Find(path).GetComponent<Image>().enabled;
    }

    /// <summary>A setting saved in the game's global save file ("" when none).</summary>
    public static string Saved(string key)
    {
        return GameDataManager.GetSerializeData(AppConst.GameGlobalFile, key);
    }
}
