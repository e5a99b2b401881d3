/*
 * Attaches the frame counter, on-screen log and screenshot components to one object. It then reads
 * back the immediate-mode GUI that StandInPlayer.Show prints, one "gui ..." line per control.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Job 15: the debug tools on a scene object, as example --debug builds them.
public class DebugToolsTests
{
    static string[] Gui()
    {
        // Keeps only the trimmed GUI lines, so the first entry is the frame-rate label.
        return StandInPlayer.Show().Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("gui ")).ToArray();
    }

    static void GuiClick(string label)
    {
        // Two frames let the click be handled and the GUI be drawn again before it is read.
        StandInPlayer.Gui(label);
        StandInPlayer.Frame();
        StandInPlayer.Frame();
    }

    [Fact]
    public void TheDebugToolsShowTheFrameRateListTheLogsAndTakeAScreenshot()
    {
        TestGame.Start();
        GameObject tools = new GameObject("DebugTools");
        tools.AddComponent<FPSCounter>();
        tools.AddComponent<LogToScreen>();
        tools.AddComponent<ScreenShot>();
        Debug.Log("hello");
        Debug.Log("hello");
        StandInPlayer.Step(0.5f);
        int fps = int.Parse(Regex.Match(Gui()[0], @"^gui label: (\d+)$").Groups[1].Value);
        // Half a second gives the counter time to measure, and its label holds nothing but the
        // number.
        Assert.InRange(fps, 55, 61);
        Assert.Equal(2, Gui().Count(l => l == "gui label: hello"));
        // Collapse folds the two identical logs into one line.
        GuiClick("Collapse");
        Assert.Equal(1, Gui().Count(l => l == "gui label: hello"));
        GuiClick("Clear");
        Assert.DoesNotContain("gui label: hello", Gui());
        GuiClick("Close");
        Assert.DoesNotContain("gui window: Console", Gui());
        // With the console closed, a warning leaves it shut, while an error reopens it and shows
        // the message.
        Debug.LogWarning("quiet");
        StandInPlayer.Frame();
        Assert.DoesNotContain("gui window: Console", Gui());
        Debug.LogError("boom");
        StandInPlayer.Frame();
        Assert.Contains("gui window: Console", Gui());
        Assert.Contains(Gui(), l => l.StartsWith("gui label: boom"));
        GuiClick("Shot");
        Assert.Contains(TestGame.Lines, l => l.StartsWith("[screenshot] "));
    }
}
