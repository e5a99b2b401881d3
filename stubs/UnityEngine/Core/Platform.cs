// Stand-in for Unity's platform services: Time, Application, Screen, Debug, audio, TrailRenderer, AndroidJavaClass
// and ScreenCapture, reporting what the device would do as printed lines.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public enum SystemLanguage { Chinese = 6, English = 10, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }
    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, WebGLPlayer = 17 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Time
    {
        internal static double s_Time;
        internal static double s_Realtime;
        internal static int s_FrameCount;

        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time => (float)s_Time;
        /// <summary>
        /// Fixed at 1/60 s per simulated frame, unlike Unity, which measures the real time each
        /// frame took.
        /// </summary>
        public static float unscaledDeltaTime => 1f / 60f;
        public static float deltaTime => unscaledDeltaTime * timeScale;
        public static float realtimeSinceStartup => (float)s_Realtime;
    }

    public static class Screen
    {
        /// <summary>
        /// Always 1080 by 1920 here, whatever the window or device, unlike Unity.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        private static string s_PersistentDataPath;
        private static bool s_Created;

        /// <summary>
        /// Always Android here, whatever the machine runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        /// <summary>
        /// Settable here and NotReachable until set; in Unity it is read-only and reports the
        /// device's network.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.NotReachable;
        public static int targetFrameRate { get; set; } = -1;
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;
        public static bool runInBackground { get; set; }

        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                {
                    string env = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                    s_PersistentDataPath = !string.IsNullOrEmpty(env) ? env
                        : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "standin-game");
                }
                if (!s_Created)
                {
                    Directory.CreateDirectory(s_PersistentDataPath);
                    s_Created = true;
                }
                return s_PersistentDataPath;
            }
            // Settable here, unlike Unity, where persistentDataPath is read-only.
            set
            {
                s_PersistentDataPath = value;
                s_Created = false;
            }
        }

        /// <summary>
        /// Gives only Chinese or English, from the current UI culture; Unity reports the device
        /// language and many more values.
        /// </summary>
        public static SystemLanguage systemLanguage
            => CultureInfo.CurrentUICulture.Name.StartsWith("zh") ? SystemLanguage.Chinese : SystemLanguage.English;

        public static void OpenURL(string url) => StandInPlayer.Print("[url] " + url);

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
            => logMessageReceived?.Invoke(condition, stackTrace, type);
    }

    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, "[log] ", message, "");
        public static void LogWarning(object message) => Write(LogType.Warning, "[warning] ", message, "");
        public static void LogError(object message) => Write(LogType.Error, "[error] ", message, "");

        // An exception thrown by a message or coroutine is logged, and the player goes on, as Unity does.
        internal static void LogException(Exception e)
            => Write(LogType.Exception, "[error] ", e.GetType().Name + ": " + e.Message, e.StackTrace ?? "");

        private static void Write(LogType type, string prefix, object message, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            StandInPlayer.Print(prefix + text);
            Application.RaiseLog(text, stackTrace, type);
        }
    }

    public sealed class AudioListener : Behaviour
    {
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        private bool m_Playing;

        /// <summary>
        /// Stays true after a non-looping clip would have ended, until Stop is called; in Unity it
        /// turns false when playback ends.
        /// </summary>
        public bool isPlaying => m_Playing;

        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            m_Playing = true;
            Announce(clip, 1);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
            if (clip != null)
            {
                Announce(clip, volumeScale);
            }
        }

        public void Stop() => m_Playing = false;

        private void Announce(AudioClip sound, float volumeScale)
        {
            float effective = mute ? 0 : Mathf.Clamp01(volume * volumeScale);
            StandInPlayer.Print("[sound] " + sound.name + " " + effective.ToString("0.##", CultureInfo.InvariantCulture));
        }
    }

    public sealed class TrailRenderer : Component
    {
        public Color startColor = Color.white;
        public Color endColor = Color.white;
    }

    public class AndroidJavaClass : IDisposable
    {
        private readonly string m_ClassName;

        public AndroidJavaClass(string className) => m_ClassName = className;

        public void CallStatic(string methodName, params object[] args)
            => StandInPlayer.Print("[android] " + m_ClassName + "." + methodName + "(" + string.Join(", ", args) + ")");

        public void Dispose()
        {
        }
    }

    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.Combine(Application.persistentDataPath, filename);
            // Writes the `show` text of the screen instead of a PNG image, as Unity would.
            File.WriteAllText(path, StandInPlayer.ScreenText());
            StandInPlayer.Print("[screenshot] " + path);
        }
    }
}
