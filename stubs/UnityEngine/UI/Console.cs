// Stand-in for the Unity player's screen and touch: a text console driving the stand-in player, one command a line.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// A text console stands in for the player's screen and touch: time only passes by `wait S`,
    /// and each other command is followed by one frame.
    /// </summary>
    public static class StandInConsole
    {
        private const string Help =
            "wait S            step S seconds\n" +
            "click PATH        the object's Button, Toggle (turns it on) or click handler\n" +
            "press PATH X Y    pointer down at screen pixel (X, Y), origin bottom-left\n" +
            "drag PATH DX DY   move the pointer by (DX, DY): begin-drag, then drag\n" +
            "release PATH      pointer up\n" +
            "type PATH TEXT    set an InputField's text and end the edit (TEXT may be empty)\n" +
            "gui LABEL         click an IMGUI button or toggle\n" +
            "show [PATH]       the screen: active objects under PATH (default all), then the IMGUI lines\n" +
            "help              this list\n" +
            "quit              stop";

        // Reads commands until the input ends or `quit`; every command but `wait` is followed by one frame.
        public static void Run(TextReader input)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                int space = line.IndexOf(' ');
                string command = space < 0 ? line : line.Substring(0, space);
                string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
                if (command == "quit")
                {
                    return;
                }
                Try(() => Execute(command, rest));
                if (command != "wait")
                {
                    Try(StandInPlayer.Frame);
                }
            }
        }

        private static void Try(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.Out.WriteLine(e is ArgumentException ? e.Message : "exception: " + e.GetType().Name + ": " + e.Message);
            }
        }

        private static void Execute(string command, string rest)
        {
            string[] words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (command)
            {
                case "wait":
                    StandInPlayer.Step(Number(words, 0, "wait S"));
                    break;
                case "click":
                    StandInPlayer.Click(Path(rest, "click PATH"));
                    break;
                case "press":
                    StandInPlayer.Press(PathBefore(words, 2, "press PATH X Y"), Number(words, words.Length - 2, "press PATH X Y"), Number(words, words.Length - 1, "press PATH X Y"));
                    break;
                case "drag":
                    StandInPlayer.Drag(PathBefore(words, 2, "drag PATH DX DY"), Number(words, words.Length - 2, "drag PATH DX DY"), Number(words, words.Length - 1, "drag PATH DX DY"));
                    break;
                case "release":
                    StandInPlayer.Release(Path(rest, "release PATH"));
                    break;
                case "type":
                    int space = rest.IndexOf(' ');
                    StandInPlayer.Type(Path(space < 0 ? rest : rest.Substring(0, space), "type PATH TEXT"), space < 0 ? "" : rest.Substring(space + 1));
                    break;
                case "gui":
                    StandInPlayer.Gui(Path(rest, "gui LABEL"));
                    break;
                case "show":
                    Console.Out.Write(StandInPlayer.Show(rest.Length == 0 ? null : rest));
                    break;
                case "help":
                    Console.Out.WriteLine(Help);
                    break;
                default:
                    Console.Out.WriteLine("unknown command '" + command + "' (help lists the commands)");
                    break;
            }
        }

        private static string Path(string text, string usage)
        {
            if (text.Length == 0)
            {
                throw new ArgumentException("usage: " + usage);
            }
            return text;
        }

        // The words before the last `after` ones, joined: a path may hold spaces.
        private static string PathBefore(string[] words, int after, string usage)
        {
            return Path(string.Join(" ", words, 0, Math.Max(0, words.Length - after)), usage);
        }

        private static float Number(string[] words, int index, string usage)
        {
            float value;
            if (index < 0 || index >= words.Length || !float.TryParse(words[index], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                throw new ArgumentException("usage: " + usage);
            }
            return value;
        }
    }
}
