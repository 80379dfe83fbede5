// Stand-in for the DOTween tweening library (with its UI and TextMeshPro shortcuts): float tweens ticked by Engine.Step.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        OutCubic,
        OutBack
    }

    public enum LoopType
    {
        Yoyo
    }

    public abstract class Tween
    {
        static readonly List<Tween> _running = new List<Tween>();

        internal UnityEngine.Object _target;
        internal Func<float> _get;
        internal Action<float> _set;
        internal float _end;
        internal float _duration;
        /// <summary>
        /// Without SetEase this stub eases linearly, since Linear is the enum's first value.
        /// DOTween's default ease is OutQuad.
        /// </summary>
        internal Ease _ease;
        internal bool _relative;
        internal int _loops = 1;
        internal TweenCallback _onComplete;
        internal bool _done;
        float _from;
        float _to;
        float _elapsed;
        int _loopsDone;
        bool _started;
        bool _fired;
        bool _killed;

        internal void Begin()
        {
            if (_duration > 0f)
            {
                _running.Add(this);
                return;
            }
            // Zero duration: the end value is set at once; SetRelative and OnComplete may still follow in the chain.
            _from = _get();
            _set(_end);
            _done = true;
        }

        internal void MadeRelative()
        {
            if (_done && !_fired)
            {
                _set(_from + _end);
            }
        }

        internal void Completed()
        {
            if (_done && !_killed && !_fired && _onComplete != null)
            {
                _fired = true;
                TweenCallback callback = _onComplete;
                Engine.Guard(delegate { callback(); return null; });
            }
        }

        internal static void TickAll(float deltaTime)
        {
            foreach (Tween t in _running.ToArray())
            {
                if (t._done || t._target == null)
                {
                    _running.Remove(t);
                }
                else
                {
                    t.Tick(deltaTime);
                }
            }
        }

        internal static void ClearAll()
        {
            _running.Clear();
        }

        internal static int Kill(UnityEngine.Object target)
        {
            int count = 0;
            foreach (Tween t in _running.ToArray())
            {
                if (!t._done && ReferenceEquals(t._target, target))
                {
                    _running.Remove(t);
                    count++;
                    t._done = true;
                    t._killed = true;
                }
            }
            return count;
        }

        void Start()
        {
            if (!_started)
            {
                _started = true;
                _from = _get();
                _to = _relative ? _from + _end : _end;
            }
        }

        void Tick(float deltaTime)
        {
            Start();
            _elapsed += deltaTime;
            float t = Math.Min(1f, _elapsed / _duration);
            _set(_from + (_to - _from) * Eased(t));
            if (_elapsed < _duration)
            {
                return;
            }
            _loopsDone++;
            if (_loops < 0 || _loopsDone < _loops)
            {
                // Yoyo, the only loop type: each loop runs back the other way.
                _elapsed -= _duration;
                float from = _from;
                _from = _to;
                _to = from;
                return;
            }
            _done = true;
            _running.Remove(this);
            Completed();
        }

        float Eased(float t)
        {
            switch (_ease)
            {
                case Ease.OutCubic:
                    return 1f - (1f - t) * (1f - t) * (1f - t);
                case Ease.OutBack:
                    const float s = 1.70158f;
                    return 1f + (s + 1f) * (t - 1f) * (t - 1f) * (t - 1f) + s * (t - 1f) * (t - 1f);
                default:
                    return t;
            }
        }
    }

    public abstract class Tweener : Tween
    {
    }

    sealed class FloatTweener : Tweener
    {
        internal static Tweener Make(UnityEngine.Object target, Func<float> get, Action<float> set, float endValue, float duration)
        {
            FloatTweener t = new FloatTweener();
            t._target = target;
            t._get = get;
            t._set = set;
            t._end = endValue;
            t._duration = duration;
            t.Begin();
            return t;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t._ease = ease;
            return t;
        }

        public static T SetRelative<T>(this T t) where T : Tween
        {
            t._relative = true;
            t.MadeRelative();
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t._loops = loops;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t._onComplete = action;
            t.Completed();
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return FloatTweener.Make(target, delegate { return target.localPosition.x; }, delegate (float v)
            {
                Vector3 p = target.localPosition;
                p.x = v;
                target.localPosition = p;
            }, endValue, duration);
        }

        // The scale is set uniform, starting from the x scale.
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return FloatTweener.Make(target, delegate { return target.localScale.x; },
                delegate (float v) { target.localScale = new Vector3(v, v, v); }, endValue, duration);
        }

        public static int DOKill(this Component target)
        {
            return Tween.Kill(target);
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return FloatTweener.Make(target, delegate { return target.alpha; }, delegate (float v) { target.alpha = v; }, endValue, duration);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return FloatTweener.Make(target, delegate { return target.color.a; },
                delegate (float v) { target.color = new Color(target.color.r, target.color.g, target.color.b, v); }, endValue, duration);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return FloatTweener.Make(target, delegate { return target.anchoredPosition.y; }, delegate (float v)
            {
                target.anchoredPosition = new Vector2(target.anchoredPosition.x, v);
            }, endValue, duration);
        }
    }

    public static class ShortcutExtensionsTMPText
    {
        public static Tweener DOFade(this TMP_Text target, float endValue, float duration)
        {
            return FloatTweener.Make(target, delegate { return target.alpha; }, delegate (float v) { target.alpha = v; }, endValue, duration);
        }
    }
}
