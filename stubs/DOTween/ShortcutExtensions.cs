// Stand-in for DOTween (DG.Tweening): the shortcut tweens on a Transform's local position and
// scale, and on the UI's CanvasGroup, Image and Text. Values move linearly; a shake jitters
// around where it started and ends there.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Every tween here runs linearly, unlike DOTween, whose default ease is OutQuad, so there a
    /// tween starts fast and slows toward the end.
    /// </summary>
    public static class ShortcutExtensions
    {
        private static readonly System.Random shakeRandom = new System.Random();

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = default(Vector3);
            return DOTween.Play(target, duration, () => start = target.localScale,
                p => target.localScale = Lerp(start, endValue, p));
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            float start = 0f;
            return DOTween.Play(target, duration, () => start = target.localScale.y, p =>
            {
                Vector3 scale = target.localScale;
                scale.y = start + (endValue - start) * p;
                target.localScale = scale;
            });
        }

        /// <summary>
        /// snapping is ignored here and in the other moves, unlike DOTween, which rounds the values
        /// to whole numbers when snapping is true.
        /// </summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 start = default(Vector3);
            return DOTween.Play(target, duration, () => start = target.localPosition,
                p => target.localPosition = Lerp(start, endValue, p));
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float start = 0f;
            return DOTween.Play(target, duration, () => start = target.localPosition.x, p =>
            {
                Vector3 position = target.localPosition;
                position.x = start + (endValue - start) * p;
                target.localPosition = position;
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float start = 0f;
            return DOTween.Play(target, duration, () => start = target.localPosition.y, p =>
            {
                Vector3 position = target.localPosition;
                position.y = start + (endValue - start) * p;
                target.localPosition = position;
            });
        }

        /// <summary>
        /// Moves to endValue while hopping numJumps times up to jumpPower.
        /// </summary>
        public static Tweener DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            Vector3 start = default(Vector3);
            return DOTween.Play(target, duration, () => start = target.localPosition, p =>
            {
                Vector3 position = Lerp(start, endValue, p);
                float hop = p * numJumps;
                hop -= (float)Math.Floor(hop);
                position.y += jumpPower * 4f * hop * (1f - hop);
                target.localPosition = position;
            });
        }

        /// <summary>
        /// vibrato and randomness are ignored; this stub draws a fresh random offset on every
        /// update, whereas DOTween makes a vibrato number of shakes whose directions vary with
        /// randomness.
        /// </summary>
        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            Vector3 start = default(Vector3);
            return DOTween.Play(target, duration, () => start = target.localScale,
                p => target.localScale = Shake(start, strength, p, fadeOut));
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            Vector3 start = default(Vector3);
            return DOTween.Play(target, duration, () => start = target.localPosition,
                p => target.localPosition = Shake(start, strength, p, fadeOut));
        }

        private static Vector3 Shake(Vector3 start, float strength, float p, bool fadeOut)
        {
            if (p >= 1f)
            {
                return start;
            }
            float amount = fadeOut ? strength * (1f - p) : strength;
            return new Vector3(
                start.x + amount * (float)(shakeRandom.NextDouble() * 2 - 1),
                start.y + amount * (float)(shakeRandom.NextDouble() * 2 - 1),
                start.z);
        }

        private static Vector3 Lerp(Vector3 a, Vector3 b, float p)
        {
            return new Vector3(a.x + (b.x - a.x) * p, a.y + (b.y - a.y) * p, a.z + (b.z - a.z) * p);
        }
    }

    public static class ShortcutExtensions46
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float start = 0f;
            return DOTween.Play(target, duration, () => start = target.alpha,
                p => target.alpha = start + (endValue - start) * p);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            float start = 0f;
            return DOTween.Play(target, duration, () => start = target.color.a, p =>
            {
                Color color = target.color;
                color.a = start + (endValue - start) * p;
                target.color = color;
            });
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            Color start = default(Color);
            return DOTween.Play(target, duration, () => start = target.color, p => target.color = new Color(
                start.r + (endValue.r - start.r) * p,
                start.g + (endValue.g - start.g) * p,
                start.b + (endValue.b - start.b) * p,
                start.a + (endValue.a - start.a) * p));
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            float start = 0f;
            return DOTween.Play(target, duration, () => start = target.fillAmount,
                p => target.fillAmount = start + (endValue - start) * p);
        }

        /// <summary>
        /// Sets the whole endValue when the tween completes (not letter by letter), so the
        /// console shows it once.
        /// </summary>
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            return DOTween.Play(target, duration, () => { }, p =>
            {
                if (p >= 1f)
                {
                    target.text = endValue;
                }
            });
        }
    }
}
