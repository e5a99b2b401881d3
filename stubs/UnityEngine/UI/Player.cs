// Stand-in for Unity's input delivery: the stand-in player's click, press, drag, release, type and gui calls, its IMGUI frame hooks and the `show` printout.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class StandInPlayer
    {
        // The object's Button (onClick), Toggle (turned on) or pointer-click handlers.
        public static void Click(string path)
        {
            // Events go straight to the object named by a path, with no raycast or EventSystem, to
            // the enabled receivers on it or on its nearest ancestor that has any.
            foreach (Behaviour b in Receivers(path, r => r is Button || r is Toggle || r is IPointerClickHandler, "Button, Toggle or click handler"))
            {
                if (b is Button button)
                {
                    Send(() => button.onClick.Invoke());
                }
                else if (b is Toggle toggle)
                {
                    // Unity's Toggle flips isOn on a click; here a click only turns it on, so
                    // clicking a toggle that is on changes nothing.
                    Send(() => toggle.isOn = true);
                }
                else
                {
                    Send(() => ((IPointerClickHandler)b).OnPointerClick(PointerData(Vector2.zero)));
                }
            }
        }

        // Pointer down at screen pixel (x, y), origin bottom-left.
        public static void Press(string path, float x, float y)
        {
            List<Behaviour> receivers = Receivers(path, r => r is IPointerDownHandler, "pointer-down handler");
            Input.mousePosition = new Vector3(x, y, 0);
            foreach (IPointerDownHandler h in receivers)
            {
                Send(() => h.OnPointerDown(PointerData(Vector2.zero)));
            }
        }

        // Moves the pointer by (dx, dy): begin-drag, then drag, with that delta.
        public static void Drag(string path, float dx, float dy)
        {
            List<Behaviour> receivers = Receivers(path, r => r is IDragHandler || r is IBeginDragHandler, "drag handler");
            Vector3 mouse = Input.mousePosition;
            Input.mousePosition = new Vector3(mouse.x + dx, mouse.y + dy, 0);
            Vector2 delta = new Vector2(dx, dy);
            foreach (Behaviour b in receivers)
            {
                // Begin-drag is sent on every drag command here, while Unity sends it once per
                // drag, after the pointer passes the drag threshold.
                Send(() => (b as IBeginDragHandler)?.OnBeginDrag(PointerData(delta)));
            }
            foreach (Behaviour b in receivers)
            {
                Send(() => (b as IDragHandler)?.OnDrag(PointerData(delta)));
            }
        }

        public static void Release(string path)
        {
            // No click follows the release here; in Unity a release over the pressed object also
            // sends OnPointerClick.
            foreach (IPointerUpHandler h in Receivers(path, r => r is IPointerUpHandler, "pointer-up handler"))
            {
                Send(() => h.OnPointerUp(PointerData(Vector2.zero)));
            }
        }

        // Sets the InputField's text and fires onEndEdit.
        public static void Type(string path, string text)
        {
            foreach (InputField field in Receivers(path, r => r is InputField, "InputField"))
            {
                field.text = text;
                Send(() => field.onEndEdit.Invoke(text));
            }
        }

        // The IMGUI button (or toggle) of that label, drawn last frame, answers clicked once in the next frame.
        public static void Gui(string label)
        {
            if (!GUILayout.Clickable.Contains(label))
            {
                throw new ArgumentException("no IMGUI button or toggle '" + label + "' on screen");
            }
            GUILayout.Pending.Add(label);
        }

        // The screen printout: every active object under path (default: every scene root), then, for the whole screen, the IMGUI lines.
        public static string Show(string path = null)
        {
            StringBuilder sb = new StringBuilder();
            if (path == null)
            {
                foreach (GameObject root in RootObjects)
                {
                    Describe(root, 0, sb);
                }
                foreach (string line in GUILayout.Lines)
                {
                    sb.AppendLine(line);
                }
            }
            else
            {
                Describe(Target(path), 0, sb);
            }
            return sb.ToString();
        }

        static partial void BeginGui()
        {
            GUILayout.Begin();
        }

        static partial void EndGui()
        {
            GUILayout.Pending.Clear();
        }

        static partial void DescribeScreen(StringBuilder screen)
        {
            screen.Append(Show());
        }

        static partial void ResetUi()
        {
            GUILayout.Begin();
            GUILayout.Pending.Clear();
            GUI.skin = new GUISkin();
            Input.mousePosition = Vector3.zero;
        }

        private static GameObject Target(string path)
        {
            GameObject go = Find(path);
            if (!go)
            {
                throw new ArgumentException("no active object at '" + path + "'");
            }
            return go;
        }

        // The enabled receivers on the object or, as events bubble, on its nearest ancestor that has any.
        private static List<Behaviour> Receivers(string path, Func<Behaviour, bool> accepts, string what)
        {
            for (Transform t = Target(path).transform; t != null; t = t.parent)
            {
                List<Behaviour> found = new List<Behaviour>();
                foreach (Behaviour b in t.gameObject.GetComponents<Behaviour>())
                {
                    if (b.enabled && accepts(b))
                    {
                        found.Add(b);
                    }
                }
                if (found.Count > 0)
                {
                    return found;
                }
            }
            throw new ArgumentException("'" + path + "' has no " + what);
        }

        // A handler's exception is logged and delivery goes on, as in Unity.
        private static void Send(Action deliver)
        {
            try
            {
                deliver();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private static PointerEventData PointerData(Vector2 delta)
        {
            // Only delta is filled; Unity's event data also carries the position, the button and
            // the raycast result.
            return new PointerEventData { delta = delta };
        }

        private static void Describe(GameObject go, int depth, StringBuilder sb)
        {
            if (!go.activeSelf)
            {
                return;
            }
            RectTransform rect = go.transform as RectTransform;
            Vector2 pos = rect != null ? rect.anchoredPosition : (Vector2)go.transform.localPosition;
            sb.Append(' ', depth * 2).Append(go.name.Replace("(Clone)", "")).Append(" (").Append(Num(pos.x)).Append(", ").Append(Num(pos.y)).Append(')');
            float turn = go.transform.rotation.eulerAngles.z;
            sb.Append(turn == 0 ? "" : " turn " + Num(turn)).Append(go.transform.localScale.x == 1 ? "" : " scale " + Num(go.transform.localScale.x));
            foreach (Behaviour b in go.GetComponents<Behaviour>())
            {
                if (b is Text text)
                {
                    sb.Append(" text \"").Append((text.text ?? "").Replace("\n", "\\n")).Append('"').Append(text.enabled ? "" : " off").Append(Paint(text));
                }
                else if (b is Image image)
                {
                    sb.Append(" image ").Append(image.enabled ? "on" : "off").Append(image.sprite ? " sprite " + image.sprite.name : "").Append(Paint(image))
                        .Append(rect != null && rect.sizeDelta == Vector2.zero ? " size 0" : "");
                }
                else if (b is InputField field)
                {
                    sb.Append(" input \"").Append(field.text).Append('"');
                }
                else if (b is Toggle toggle)
                {
                    sb.Append(" toggle ").Append(toggle.isOn ? "on" : "off");
                }
            }
            sb.AppendLine();
            for (int i = 0; i < go.transform.childCount; i++)
            {
                Describe(go.transform.GetChild(i).gameObject, depth + 1, sb);
            }
        }

        // The colour when not white, then the alpha when not 1.
        private static string Paint(Graphic g)
        {
            Color c = g.color;
            return (c.r == 1 && c.g == 1 && c.b == 1 ? "" : " color " + Num(c.r) + "," + Num(c.g) + "," + Num(c.b)) + (c.a == 1 ? "" : " alpha " + Num(c.a));
        }

        private static string Num(float v)
        {
            double r = Math.Round(v, 2);
            return (r == 0 ? 0 : r).ToString(CultureInfo.InvariantCulture);
        }
    }
}
