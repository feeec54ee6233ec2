// Stand-in for DOTween's UI and sprite shortcuts (anchored position, fade, text typing).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return AnchorAxisTween(target, 0, endValue, duration, snapping);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return AnchorAxisTween(target, 1, endValue, duration, snapping);
        }

        /// <summary>Tweens the alpha of an Image's (any Graphic's) color.</summary>
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return AlphaTween(target, () => target.color, c => target.color = c, endValue, duration);
        }

        /// <summary>Tweens the alpha of a SpriteRenderer's color.</summary>
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return AlphaTween(target, () => target.color, c => target.color = c, endValue, duration);
        }

        static Tweener AlphaTween(object target, Func<Color> getColor, Action<Color> setColor, float endValue, float duration)
        {
            return Tweener.Create(target, duration, () => getColor().a,
                a =>
                {
                    Color c = getColor();
                    c.a = a;
                    setColor(c);
                },
                (start, relative) => relative ? start + endValue : endValue, (a, b, p) => a + (b - a) * p);
        }

        /// <summary>Types endValue in over the duration (with SetRelative it is typed after the text already there).</summary>
        public static Tweener DOText(this Text target, string endValue, float duration)
        {
            int kept = 0;
            // Types a plain substring with no rich-text handling, unlike DOTween's DOText, which
            // by default keeps rich-text tags whole while typing.
            return Tweener.Create(target, duration, () => target.text ?? "", s => target.text = s,
                (start, relative) =>
                {
                    kept = relative ? start.Length : 0;
                    return relative ? start + endValue : endValue;
                },
                (a, b, p) => b.Substring(0, kept + (int)Math.Round((b.Length - kept) * Math.Min(1f, Math.Max(0f, p)))));
        }

        static Tweener AnchorAxisTween(RectTransform target, int axis, float endValue, float duration, bool snapping)
        {
            return Tweener.Create(target, duration, () => axis == 0 ? target.anchoredPosition.x : target.anchoredPosition.y,
                value =>
                {
                    Vector2 v = target.anchoredPosition;
                    if (axis == 0)
                    {
                        v.x = value;
                    }
                    else
                    {
                        v.y = value;
                    }
                    target.anchoredPosition = v;
                },
                (start, relative) => relative ? start + endValue : endValue,
                (a, b, p) => snapping ? (float)Math.Round(a + (b - a) * p) : a + (b - a) * p);
        }
    }
}
