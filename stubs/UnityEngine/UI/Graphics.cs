// Stand-in for Unity's UI graphics: Graphic, Image, Text and CanvasScaler, holding what the screen printout shows.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;

        // Deterministic measure: 0.6 × fontSize per narrow character, fontSize per wide (CJK) one.
        public float preferredWidth
        {
            get
            {
                float width = 0;
                foreach (char c in text ?? "")
                {
                    width += c >= '\u2E80' ? fontSize : fontSize * 0.6f;
                }
                return width;
            }
        }
    }

    public class CanvasScaler : Behaviour
    {
        public Vector2 referenceResolution = new Vector2(800, 600);
        public float matchWidthOrHeight;
    }
}
