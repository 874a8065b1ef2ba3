// Stand-in for DOTween's shortcut tweens on Unity components (DG.Tweening); a plain replacement that sets the values over game time.
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private static readonly System.Random scrambleRandom = new System.Random(1);

        public static Tweener DOScale(this Transform transform, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return DOTween.Make(transform, duration,
                () => start = transform.localScale,
                p => transform.localScale = Lerp(start, endValue, p));
        }

        /// <summary>Shakes the scale around its start value, damped to nothing; ends back at the start value.</summary>
        public static Tweener DOPunchScale(this Transform transform, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            Vector3 start = Vector3.zero;
            return DOTween.Make(transform, duration,
                () => start = transform.localScale,
                p =>
                {
                    float swing = p >= 1f ? 0f : (float)System.Math.Sin(p * System.Math.PI * vibrato) * (1f - p);
                    if (swing < 0) swing *= elasticity;
                    transform.localScale = new Vector3(start.x + punch.x * swing, start.y + punch.y * swing, start.z + punch.z * swing);
                });
        }

        /// <summary>Turns the euler angles straight from their start to endValue (so -360 is a full turn).</summary>
        public static Tweener DORotate(this Transform transform, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 start = Vector3.zero;
            return DOTween.Make(transform, duration,
                () => start = transform.eulerAngles,
                p => transform.eulerAngles = Lerp(start, endValue, p));
        }

        public static Tweener DOFade(this CanvasGroup canvasGroup, float endValue, float duration)
        {
            float start = 0;
            return DOTween.Make(canvasGroup, duration,
                () => start = canvasGroup.alpha,
                p => canvasGroup.alpha = start + (endValue - start) * p);
        }

        /// <summary>
        /// Writes endValue in from the left; the part not yet written shows the old text, or random
        /// characters with a scramble mode. The text equals endValue when done.
        /// </summary>
        public static Tweener DOText(this Text text, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            string start = "";
            endValue = endValue ?? "";
            Tweener tweener = DOTween.Make(text, duration,
                () => start = text.text ?? "",
                p =>
                {
                    if (p >= 1f)
                    {
                        text.text = endValue;
                        return;
                    }
                    int written = (int)(endValue.Length * p);
                    string rest = scrambleMode == ScrambleMode.None
                        ? (start.Length > written ? start.Substring(written) : "")
                        : Scramble(endValue.Length - written, scrambleMode, scrambleChars);
                    text.text = endValue.Substring(0, written) + rest;
                });
            tweener.distance = () => endValue.Length > 0 ? endValue.Length : 1;
            return tweener;
        }

        private static string Scramble(int length, ScrambleMode mode, string chars)
        {
            if (string.IsNullOrEmpty(chars)) chars = mode == ScrambleMode.Numerals ? "0123456789" : "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < length; i++) builder.Append(chars[scrambleRandom.Next(chars.Length)]);
            return builder.ToString();
        }

        private static Vector3 Lerp(Vector3 from, Vector3 to, float p)
        {
            return new Vector3(from.x + (to.x - from.x) * p, from.y + (to.y - from.y) * p, from.z + (to.z - from.z) * p);
        }
    }
}
