// Stand-in for Unity's player loop: simulated frames, messages found by name, coroutines, destruction at frame end,
// and the engine side of the tests' and console's API (step, find, reset).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // Message methods (any visibility, declared on the class or its bases) looked up once per class.
    internal static class Messages
    {
        /// <summary>
        /// Only these four messages are sent by the stub's loop; OnEnable, OnDisable, OnDestroy,
        /// FixedUpdate and LateUpdate are never called, unlike Unity.
        /// </summary>
        public const int Awake = 0, Start = 1, Update = 2, OnGUI = 3;
        private static readonly Dictionary<(Type, string, int), MethodInfo> s_Found = new Dictionary<(Type, string, int), MethodInfo>();

        public static MethodInfo Find(Type type, string name, int parameters)
        {
            if (!s_Found.TryGetValue((type, name, parameters), out MethodInfo found))
            {
                for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                        m => m.Name == name && m.GetParameters().Length == parameters);
                }
                s_Found[(type, name, parameters)] = found;
            }
            return found;
        }

        public static MethodInfo Of(MonoBehaviour b, int message)
        {
            if (b.m_Messages == null)
            {
                Type t = b.GetType();
                b.m_Messages = new[] { Find(t, "Awake", 0), Find(t, "Start", 0), Find(t, "Update", 0), Find(t, "OnGUI", 0) };
            }
            return b.m_Messages[message];
        }

        public static void Send(MonoBehaviour b, int message) => Call(b, Of(b, message), null);

        // An exception is logged and the player goes on, as Unity does.
        public static void Call(MonoBehaviour b, MethodInfo m, object[] arguments)
        {
            try
            {
                m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    public static partial class StandInPlayer
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<Object> s_ToDestroy = new List<Object>();
        private static List<Action> s_Later = new List<Action>();
        private static double s_PhysicsTime;

        public static event Action<string> Printed;

        static partial void StepPhysics(float fixedDeltaTime);
        static partial void StepTweens(float deltaTime, float unscaledDeltaTime);
        static partial void BeginGui();
        static partial void EndGui();
        static partial void DescribeScreen(StringBuilder screen);
        static partial void ResetPhysics();
        static partial void ResetTweens();
        static partial void ResetUi();
        static partial void ResetAds();
        static partial void ResetStore();

        public static IEnumerable<GameObject> RootObjects => s_Objects.FindAll(go => !go.m_Destroyed && go.m_Transform.m_Parent == null);

        public static void Print(string line)
        {
            Console.Out.WriteLine(line);
            Printed?.Invoke(line);
        }

        public static void Later(Action action) => s_Later.Add(action);

        public static void Step(float seconds)
        {
            double end = Time.s_Realtime + seconds - 1e-6;
            while (Time.s_Realtime < end)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            Time.s_FrameCount++;
            List<Action> due = s_Later;
            s_Later = new List<Action>();
            foreach (Action action in due)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }

            s_PhysicsTime += Time.deltaTime;
            while (s_PhysicsTime >= Time.fixedDeltaTime - 1e-6)
            {
                s_PhysicsTime -= Time.fixedDeltaTime;
                StepPhysics(Time.fixedDeltaTime);
            }

            // Behaviours added during this frame wait for the next.
            int count = s_Behaviours.Count;
            for (int i = 0; i < count && i < s_Behaviours.Count; i++)
            {
                MonoBehaviour b = s_Behaviours[i];
                if (!b.m_Started && b.m_Awoken && Runs(b))
                {
                    b.m_Started = true;
                    Messages.Send(b, Messages.Start);
                }
            }
            SendAll(count, Messages.Update);

            count = s_Coroutines.Count;
            for (int i = 0; i < count; i++)
            {
                Coroutine c = s_Coroutines[i];
                c.m_Done |= !Alive(c.m_Owner);
                if (!c.m_Done && Ready(c))
                {
                    Advance(c);
                }
            }
            s_Coroutines.RemoveAll(c => c.m_Done);

            StepTweens(Time.deltaTime, Time.unscaledDeltaTime);
            BeginGui();
            // OnGUI runs once per frame here; Unity calls it at least twice per frame, for layout
            // and repaint, and once more for each input event.
            SendAll(s_Behaviours.Count, Messages.OnGUI);
            EndGui();

            DestroyMarked();
            Time.s_Time += Time.deltaTime;
            Time.s_Realtime += Time.unscaledDeltaTime;
        }

        private static void SendAll(int count, int message)
        {
            for (int i = 0; i < count && i < s_Behaviours.Count; i++)
            {
                MonoBehaviour b = s_Behaviours[i];
                if (Messages.Of(b, message) != null && b.m_Started && Runs(b))
                {
                    Messages.Send(b, message);
                }
            }
        }

        private static bool Runs(MonoBehaviour b) => !b.m_Destroyed && b.enabled && b.m_GameObject.activeInHierarchy;

        private static bool Alive(MonoBehaviour b) => !b.m_Destroyed && b.m_GameObject.activeInHierarchy;

        // The active scene object whose path ends with `path` (names compared without "(Clone)"); "Name#N" is the
        // N-th (from 0) of the active siblings so named, as `show` lists them, e.g. one of the skin window's faces.
        public static GameObject Find(string path)
        {
            string[] parts = path.Trim('/').Split('/');
            return s_Objects.Find(go => !go.m_Destroyed && go.activeInHierarchy && EndsWith(go.m_Transform, parts));
        }

        private static bool EndsWith(Transform t, string[] parts)
        {
            for (int i = parts.Length - 1; i >= 0; i--, t = t.m_Parent)
            {
                string[] part = parts[i].Split('#');
                if (t == null || PlainName(t) != part[0]
                    || part.Length > 1 && (t.m_Parent == null || t.m_Parent.m_Children.FindAll(c => PlainName(c) == part[0] && c.m_GameObject.activeSelf).IndexOf(t).ToString() != part[1]))
                {
                    return false;
                }
            }
            return true;
        }

        private static string PlainName(Transform t) => t.m_GameObject.name.Replace("(Clone)", "");

        public static void Reset()
        {
            s_Objects.ForEach(MarkDestroyed);
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_ToDestroy.Clear();
            s_Later.Clear();
            s_PhysicsTime = Time.s_Time = Time.s_Realtime = 0;
            Time.s_FrameCount = 0;
            Time.timeScale = 1;
            SceneManager.s_Active = "";
            ResetPhysics();
            ResetTweens();
            ResetUi();
            ResetAds();
            ResetStore();
        }

        // The `show` printout of the whole screen, as a screenshot holds it.
        internal static string ScreenText()
        {
            StringBuilder screen = new StringBuilder();
            DescribeScreen(screen);
            return screen.ToString();
        }

        internal static void ActivityChanged(GameObject go, bool active)
        {
            if (!go.m_InScene)
            {
                return;
            }
            if (active)
            {
                Awaken(go);
            }
            else
            {
                s_Coroutines.ForEach(c => c.m_Done |= !Alive(c.m_Owner));
            }
        }

        // Awake on every behaviour not yet awoken of an object active in the scene, then on its active children.
        internal static void Awaken(GameObject go)
        {
            if (!go.m_InScene || go.m_Destroyed || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour b && !b.m_Awoken && !b.m_Destroyed)
                {
                    AwakeOne(b);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                Awaken(child.m_GameObject);
            }
        }

        internal static void AwakeOne(MonoBehaviour b)
        {
            b.m_Awoken = true;
            Messages.Send(b, Messages.Awake);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!Alive(owner))
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { m_Owner = owner };
            c.m_Stack.Push(routine);
            Advance(c);
            if (!c.m_Done)
            {
                s_Coroutines.Add(c);
            }
            return c;
        }

        // Runs the coroutine to its next yield; a yielded IEnumerator runs inside it until it ends.
        private static void Advance(Coroutine c)
        {
            while (!c.m_Done)
            {
                IEnumerator top = c.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.m_Done = true;
                    return;
                }
                if (!more)
                {
                    c.m_Stack.Pop();
                    c.m_Done = c.m_Stack.Count == 0;
                }
                else if (top.Current is IEnumerator nested)
                {
                    c.m_Stack.Push(nested);
                }
                else
                {
                    c.m_Wait = top.Current;
                    c.m_ResumeFrame = Time.s_FrameCount + 1;
                    c.m_WaitStart = c.m_Wait is WaitForSecondsRealtime ? Time.s_Realtime : Time.s_Time;
                    return;
                }
            }
        }

        // Null or any plain object waits one frame.
        private static bool Ready(Coroutine c)
        {
            if (Time.s_FrameCount < c.m_ResumeFrame)
            {
                return false;
            }
            switch (c.m_Wait)
            {
                case WaitForSeconds w:
                    return Time.s_Time >= c.m_WaitStart + w.m_Seconds - 1e-6;
                case WaitForSecondsRealtime w:
                    return Time.s_Realtime >= c.m_WaitStart + w.m_Seconds - 1e-6;
                case AsyncOperation op:
                    return op.isDone;
                case Coroutine other:
                    return other.m_Done;
                default:
                    return true;
            }
        }

        internal static void MarkDestroy(Object obj)
        {
            // Destroying a Transform is silently ignored here; Unity logs an error instead.
            if (!(obj is Transform))
            {
                s_ToDestroy.Add(obj);
            }
        }

        private static void DestroyMarked()
        {
            if (s_ToDestroy.Count == 0)
            {
                return;
            }
            foreach (Object obj in s_ToDestroy.ToArray())
            {
                if (obj is GameObject go && !go.m_Destroyed)
                {
                    go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
                    go.m_Transform.m_Parent = null;
                    MarkDestroyed(go);
                }
                else if (obj is Component c)
                {
                    c.m_Destroyed = true;
                    c.m_GameObject.m_Components.Remove(c);
                }
            }
            s_ToDestroy.Clear();
            s_Objects.RemoveAll(o => o.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_Coroutines.ForEach(c => c.m_Done |= !Alive(c.m_Owner));
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            go.m_Components.ForEach(c => c.m_Destroyed = true);
            go.m_Transform.m_Children.ForEach(t => MarkDestroyed(t.m_GameObject));
        }
    }
}
