// Stand-in for DOTween (DG.Tweening): the settings chained on tweens and the shortcuts that tween components.
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        // -1 loops forever.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            // In this stub a count of 0 is stored as one loop, and the loop count is stored as
            // given for any other value.
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            t.playing = false;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onRewind = action;
            return t;
        }

        public static Tweener From(this Tweener t)
        {
            t.MakeFrom();
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener To(UnityEngine.Object target, float duration, Func<float[]> get, Action<float[]> set, params float[] end)
        {
            return DOTween.Add(new Tweener(target, duration, get, set, start => end));
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return To(target, duration, () => new[] { target.anchoredPosition.x, target.anchoredPosition.y },
                v => target.anchoredPosition = new Vector2(v[0], v[1]), endValue.x, endValue.y);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return To(target, duration, () => new[] { target.anchoredPosition.x },
                v => target.anchoredPosition = new Vector2(v[0], target.anchoredPosition.y), endValue);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return To(target, duration, () => new[] { target.anchoredPosition.y },
                v => target.anchoredPosition = new Vector2(target.anchoredPosition.x, v[0]), endValue);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => new[] { target.localScale.x, target.localScale.y, target.localScale.z },
                v => target.localScale = new Vector3(v[0], v[1], v[2]), endValue.x, endValue.y, endValue.z);
        }

        // About z only: FastBeyond360 turns by endValue.z, Fast takes the shortest way to it.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            float z = endValue.z;
            return DOTween.Add(new Tweener(target, duration, () => new[] { target.rotation.eulerAngles.z },
                v => target.rotation = Quaternion.Euler(0, 0, v[0]),
                start => new[] { start[0] + (mode == RotateMode.FastBeyond360 ? z : ((z - start[0]) % 360 + 540) % 360 - 180) }));
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return To(target, duration, () => new[] { target.color.a }, v =>
            {
                Color c = target.color;
                c.a = v[0];
                target.color = c;
            }, endValue);
        }

        public static Tweener DOPitch(this AudioSource target, float endValue, float duration)
        {
            return To(target, duration, () => new[] { target.pitch }, v => target.pitch = v[0], endValue);
        }

        // Reveals endValue left to right; the rest shows the old text, or random characters when scrambled.
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true,
            ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            string old = "";
            endValue = endValue ?? "";
            return To(target, duration, () =>
            {
                old = target.text ?? "";
                return new[] { 0f };
            }, v =>
            {
                if (v[0] >= 1)
                {
                    target.text = endValue;
                    return;
                }
                int shown = (int)(endValue.Length * Math.Max(0, v[0]));
                StringBuilder text = new StringBuilder(endValue.Substring(0, shown));
                if (scrambleMode == ScrambleMode.None)
                {
                    text.Append(old.Length > shown ? old.Substring(shown) : "");
                }
                else
                {
                    string chars = string.IsNullOrEmpty(scrambleChars) ? "0123456789" : scrambleChars;
                    for (int i = shown; i < endValue.Length; i++)
                    {
                        text.Append(chars[UnityEngine.Random.Range(0, chars.Length)]);
                    }
                }
                target.text = text.ToString();
            }, 1f);
        }

        // Kills the top-level tweens of this target, completing them first when asked.
        public static int DOKill(this Component target, bool complete = false)
        {
            int count = 0;
            foreach (Tween tween in DOTween.All.ToArray())
            {
                if (!tween.killed && ReferenceEquals(tween.target, target))
                {
                    if (complete)
                    {
                        tween.Complete();
                    }
                    tween.Kill();
                    count++;
                }
            }
            return count;
        }
    }
}
