// Stands in for DOTween (DG.Tweening): a small working replacement written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public delegate void TweenCallback();

    /// <summary>
    /// Only two eases exist here, and Tweener.Goto applies them; DOTween's Ease also has Linear,
    /// InOutSine, OutBack and many more.
    /// </summary>
    public enum Ease
    {
        OutQuad,
        InOutQuart
    }

    /// <summary>
    /// DOTween's LoopType also has Incremental, which this stub lacks.
    /// </summary>
    public enum LoopType
    {
        Restart,
        Yoyo
    }

    /// <summary>
    /// A timed animation. It plays from the next frame on, through its loops, then completes
    /// (OnComplete) and is killed.
    /// </summary>
    public abstract class Tween
    {
        internal float _duration;
        internal int _loops = 1;
        internal LoopType _loopType;
        internal Ease _ease = Ease.OutQuad;
        internal TweenCallback _onComplete;
        internal bool _active = true;
        internal bool _nested;
        internal bool _started;
        protected double _elapsed;

        public void Kill(bool complete = false)
        {
            if (!_active)
            {
                return;
            }
            _active = false;
            if (complete)
            {
                Play(_loops > 0 ? _duration * _loops : _duration);
                _onComplete?.Invoke();
            }
        }

        internal void Update(float deltaTime)
        {
            _elapsed += deltaTime;
            Play(_elapsed);
            if (_loops > 0 && _elapsed >= _duration * _loops)
            {
                _active = false;
                _onComplete?.Invoke();
            }
        }

        // Sets the values for the time since the start, through the loops.
        internal void Play(double elapsed)
        {
            _started = true;
            int loop = _duration > 0 ? (int)(elapsed / _duration) : 0;
            double time = elapsed - loop * _duration;
            if (_loops > 0 && elapsed >= _duration * _loops)
            {
                loop = _loops - 1;
                time = _duration;
            }
            if (_loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                time = _duration - time;
            }
            Goto((float)time);
        }

        protected abstract void Goto(float time);
    }

    /// <summary>
    /// Tweens one value from where it is when the tween starts to the end value.
    /// </summary>
    public class Tweener : Tween
    {
        protected Action _capture;
        protected Action<float> _apply;

        internal Tweener(Action capture, Action<float> apply, float duration)
        {
            _capture = capture;
            _apply = apply;
            _duration = duration;
        }

        protected override void Goto(float time)
        {
            if (_capture != null)
            {
                _capture();
                _capture = null;
            }
            float t = _duration > 0 ? time / _duration : 1f;
            if (_ease == Ease.OutQuad)
            {
                t = t * (2f - t);
            }
            else if (_ease == Ease.InOutQuart)
            {
                t = t < 0.5f ? 8f * t * t * t * t : 1f - 8f * (t - 1f) * (t - 1f) * (t - 1f) * (t - 1f);
            }
            _apply(t);
        }
    }

    /// <summary>
    /// Plays tweens one after another (Append), together (Join) and with pauses (AppendInterval).
    /// </summary>
    public class Sequence : Tween
    {
        protected List<Tween> _tweens = new List<Tween>();
        protected List<float> _starts = new List<float>();
        protected float _lastStart;

        internal Sequence()
        {
        }

        public Sequence Append(Tween tween)
        {
            return Insert(_duration, tween);
        }

        public Sequence Join(Tween tween)
        {
            return Insert(_lastStart, tween);
        }

        public Sequence AppendInterval(float interval)
        {
            _duration += interval;
            return this;
        }

        protected Sequence Insert(float start, Tween tween)
        {
            tween._nested = true;
            _tweens.Add(tween);
            _starts.Add(start);
            _lastStart = start;
            _duration = Mathf.Max(_duration, start + tween._duration * Mathf.Max(tween._loops, 1));
            return this;
        }

        protected override void Goto(float time)
        {
            for (int i = 0; i < _tweens.Count; i++)
            {
                if (time >= _starts[i] || _tweens[i]._started)
                {
                    _tweens[i].Play(Math.Max(0f, time - _starts[i]));
                }
            }
        }
    }

    /// <summary>
    /// Makes tweens and plays them every frame by the scaled Time.deltaTime.
    /// </summary>
    public static class DOTween
    {
        static List<Tween> _tweens = new List<Tween>();
        static DOTweenComponent _component;

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float start = 0f;
            return Add(new Tweener(() => start = getter(), t => setter(start + (endValue - start) * t), duration));
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            Color start = endValue;
            return Add(new Tweener(() => start = getter(), t => setter(Color.Lerp(start, endValue, t)), duration));
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        // The player object is made on demand, and anew (dropping the old scene's tweens) once destroyed.
        static T Add<T>(T tween) where T : Tween
        {
            if (_component == null)
            {
                _tweens.Clear();
                _component = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            }
            _tweens.Add(tween);
            return tween;
        }

        internal static void Update(float deltaTime)
        {
            foreach (var tween in _tweens.ToArray())
            {
                if (tween._active && !tween._nested)
                {
                    tween.Update(deltaTime);
                }
            }
            _tweens.RemoveAll(tween => !tween._active || tween._nested);
        }
    }

    /// <summary>
    /// The "[DOTween]" object's component that plays the tweens each frame.
    /// </summary>
    public class DOTweenComponent : MonoBehaviour
    {
        protected void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }

    /// <summary>
    /// Calls a callback after a delay.
    /// </summary>
    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback)
        {
            // The delay runs on scaled time here, so a timeScale of 0 holds the call back;
            // DOTween's DelayedCall takes an ignoreTimeScale argument that defaults to true, so
            // there it runs on unscaled time.
            return DOTween.Sequence().AppendInterval(delay).OnComplete(callback);
        }
    }

    /// <summary>
    /// Settings chained onto a tween.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween._ease = ease;
            return tween;
        }

        public static T SetLoops<T>(this T tween, int loops, LoopType loopType) where T : Tween
        {
            tween._loops = loops;
            tween._loopType = loopType;
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween._onComplete = action;
            return tween;
        }
    }
}
