// Stand-in for the tweening library's extension methods: the shortcuts on engine objects and the tween settings called.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Each shortcut here that takes snapping ignores it; DOTween rounds the values to whole
        /// numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return ToVector(target, duration, () => target.position, value => target.position = value, endValue);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return ToFloat(target, duration, () => target.position.x, value => { Vector3 position = target.position; position.x = value; target.position = position; }, endValue);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return ToFloat(target, duration, () => target.position.y, value => { Vector3 position = target.position; position.y = value; target.position = position; }, endValue);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return ToVector(target, duration, () => target.localPosition, value => target.localPosition = value, endValue);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return ToFloat(target, duration, () => target.localPosition.x, value => { Vector3 position = target.localPosition; position.x = value; target.localPosition = position; }, endValue);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return ToFloat(target, duration, () => target.localPosition.y, value => { Vector3 position = target.localPosition; position.y = value; target.localPosition = position; }, endValue);
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return ToFloat(target, duration, () => target.localPosition.z, value => { Vector3 position = target.localPosition; position.z = value; target.localPosition = position; }, endValue);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return ToVector(target, duration, () => target.localScale, value => target.localScale = value, endValue);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            // Euler angles are blended as plain numbers, so going from 350 to 10 turns 340 degrees
            // the long way round; DOTween's default rotate mode takes the shortest way.
            return ToVector(target, duration, () => target.localEulerAngles, value => target.localEulerAngles = value, endValue);
        }

        // A punch goes out by the punch and comes back to where it started.
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            // vibrato and elasticity are ignored: the value makes one half sine swing, peaking at
            // the punch halfway through, where DOTween shakes back and forth with shrinking
            // swings.
            return Punch(target, duration, () => target.localScale, value => target.localScale = value, punch);
        }

        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return Punch(target, duration, () => target.localEulerAngles, value => target.localEulerAngles = value, punch);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return ToFloat(target, duration, () => target.anchoredPosition.x, value => { Vector2 position = target.anchoredPosition; position.x = value; target.anchoredPosition = position; }, endValue);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return ToFloat(target, duration, () => target.anchoredPosition.y, value => { Vector2 position = target.anchoredPosition; position.y = value; target.anchoredPosition = position; }, endValue);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return ToFloat(target, duration, () => target.color.a, value => { Color color = target.color; color.a = value; target.color = color; }, endValue);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return ToFloat(target, duration, () => target.alpha, value => target.alpha = value, endValue);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            Color start = endValue;
            return new Tweener(target, duration, () => start = target.color, part => target.color = new Color(
                start.r + (endValue.r - start.r) * part, start.g + (endValue.g - start.g) * part,
                start.b + (endValue.b - start.b) * part, start.a + (endValue.a - start.a) * part));
        }

        public static void DOKill(this Transform target)
        {
            foreach (Tween tween in DOTween.tweens.ToArray())
            {
                if ((object)tween.target == (object)target)
                {
                    tween.Kill();
                }
            }
        }

        private static Tweener ToFloat(Object target, float duration, System.Func<float> get, System.Action<float> set, float endValue)
        {
            float start = 0f;
            float end = endValue;
            Tweener tween = null;
            tween = new Tweener(target, duration, () => { start = get(); end = tween.relative ? start + endValue : endValue; }, part => set(start + (end - start) * part));
            return tween;
        }

        private static Tweener ToVector(Object target, float duration, System.Func<Vector3> get, System.Action<Vector3> set, Vector3 endValue)
        {
            Vector3 start = Vector3.zero;
            Vector3 end = endValue;
            Tweener tween = null;
            tween = new Tweener(target, duration, () => { start = get(); end = tween.relative ? start + endValue : endValue; }, part => set(start + (end - start) * part));
            return tween;
        }

        private static Tweener Punch(Object target, float duration, System.Func<Vector3> get, System.Action<Vector3> set, Vector3 punch)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration, () => start = get(), part => set(part >= 1f ? start : start + punch * (float)System.Math.Sin(part * System.Math.PI)));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            // The ease is ignored, so every tween runs linearly; DOTween applies the ease and
            // otherwise defaults to OutQuad.
            return tween;
        }

        public static T SetLoops<T>(this T tween, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (tween != null)
            {
                tween.loops = loops;
                tween.loopType = loopType;
            }
            return tween;
        }

        public static T SetDelay<T>(this T tween, float delay) where T : Tween
        {
            if (tween != null)
            {
                tween.delay = delay;
            }
            return tween;
        }

        // The end value is counted from the start value.
        public static T SetRelative<T>(this T tween, bool isRelative = true) where T : Tween
        {
            if (tween != null)
            {
                tween.relative = isRelative;
            }
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            if (tween != null)
            {
                tween.onComplete = action;
            }
            return tween;
        }

        // A killed or finished sequence takes no more: the tween given plays on its own.
        public static Sequence Append(this Sequence sequence, Tween tween)
        {
            if (sequence == null)
            {
                return null;
            }
            // A sequence that has started but not finished still takes tweens here; DOTween
            // refuses additions once a sequence has started.
            if (sequence.killed || sequence.complete)
            {
                return sequence;
            }
            DOTween.tweens.Remove(tween);
            sequence.starts.Add(sequence.duration);
            sequence.tweens.Add(tween);
            sequence.duration += tween.FullDuration;
            return sequence;
        }

        public static Sequence AppendInterval(this Sequence sequence, float interval)
        {
            if (sequence == null)
            {
                return null;
            }
            if (sequence.killed || sequence.complete)
            {
                return sequence;
            }
            sequence.duration += interval;
            return sequence;
        }
    }

    public static class TweenExtensions
    {
        // Tweens play as soon as they are made.
        public static T Play<T>(this T tween) where T : Tween
        {
            return tween;
        }

        public static void Kill(this Tween tween, bool complete = false)
        {
            if (tween == null)
            {
                return;
            }
            if (complete && tween.loops >= 0)
            {
                tween.Goto(tween.FullDuration);
            }
            tween.killed = true;
            DOTween.tweens.Remove(tween);
        }

        public static bool IsPlaying(this Tween tween)
        {
            return tween != null && !tween.killed && !tween.complete;
        }
    }
}
