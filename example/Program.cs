using System;
using UnityEngine;

/// <summary>
/// The host's part: builds the scene Unity would load, then hands standard input to the stand-in
/// player's console.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // GameManager's Awake starts everything else.
        new GameObject("GameManager").AddComponent<GameManager>();
        if (Array.IndexOf(args, "--debug") >= 0)
        {
            GameObject debugTools = new GameObject("DebugTools");
            debugTools.AddComponent<FPSCounter>();
            debugTools.AddComponent<LogToScreen>();
            debugTools.AddComponent<ScreenShot>();
        }
        StandInConsole.Run(Console.In);
    }
}
