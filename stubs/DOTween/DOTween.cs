// Stand-in for DOTween (DG.Tweening): tweens of Slider.value and Transform rotation run on the player loop.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum RotateMode { Fast, FastBeyond360 }

    public enum LoopType { Restart, Yoyo }

    public enum Ease { Linear, InQuad, OutQuad }

    public abstract class Tween
    {
        internal UnityEngine.Object mTarget;
        internal float mDuration;
        internal Action mCaptureStart;
        internal Action<float> mApply;
        internal int mLoops = 1;
        internal LoopType mLoopType;
        /// <summary>
        /// Tweens in this stub start with Linear easing, whereas DOTween's default ease is OutQuad.
        /// </summary>
        internal Ease mEase = Ease.Linear;
        internal bool mKilled;
        private bool mStarted;
        private float mElapsed;
        private int mDoneLoops;

        /// <summary>Advances by dt; false once the tween is over (done, killed or its target destroyed).</summary>
        internal bool Step(float dt)
        {
            if (mKilled || !mTarget) return false;
            EnsureStarted();
            mElapsed += dt;
            while (mDuration <= 0 || mElapsed >= mDuration)
            {
                mDoneLoops++;
                if (mDuration <= 0 || (mLoops >= 0 && mDoneLoops >= mLoops))
                {
                    Apply(mLoopType == LoopType.Yoyo && mDoneLoops % 2 == 0 ? 0 : 1);
                    return false;
                }
                mElapsed -= mDuration;
            }
            var t = mElapsed / mDuration;
            Apply(mLoopType == LoopType.Yoyo && mDoneLoops % 2 == 1 ? 1 - t : t);
            return true;
        }

        internal void EnsureStarted()
        {
            if (mStarted) return;
            mStarted = true;
            mCaptureStart();
        }

        internal void Apply(float t)
        {
            if (mEase == Ease.InQuad) t *= t;
            else if (mEase == Ease.OutQuad) t *= 2 - t;
            mApply(t);
        }
    }

    public abstract class Tweener : Tween
    {
    }

    /// <summary>Runs every live tween once a frame; made again when it was destroyed.</summary>
    internal class TweenRunner : MonoBehaviour
    {
        private static TweenRunner sRunner;
        private readonly List<Tween> mTweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (!sRunner)
            {
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                sRunner = go.AddComponent<TweenRunner>();
            }
            sRunner.mTweens.Add(tween);
        }

        private void Update()
        {
            foreach (var tween in mTweens.ToArray())
            {
                if (!tween.Step(Time.deltaTime)) mTweens.Remove(tween);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target,
            Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var tween = new TweenerCore<Quaternion, Vector3, QuaternionOptions>();
            var start = Vector3.zero;
            var delta = Vector3.zero;
            tween.mCaptureStart = () =>
            {
                start = target.localEulerAngles;
                delta = endValue - start;
                if (mode == RotateMode.Fast)
                {
                    // Shortest way round on each axis.
                    delta = new Vector3(Shortest(delta.x), Shortest(delta.y), Shortest(delta.z));
                }
            };
            tween.mApply = t => target.localEulerAngles = start + delta * t;
            return Start(tween, target, duration);
        }

        public static TweenerCore<float, float, FloatOptions> DOValue(this Slider target, float endValue,
            float duration)
        {
            var tween = new TweenerCore<float, float, FloatOptions>();
            var start = 0f;
            tween.mCaptureStart = () => start = target.value;
            tween.mApply = t => target.value = start + (endValue - start) * t;
            return Start(tween, target, duration);
        }

        private static float Shortest(float angle) => ((angle % 360f) + 540f) % 360f - 180f;

        private static T Start<T>(T tween, UnityEngine.Object target, float duration) where T : Tween
        {
            tween.mTarget = target;
            tween.mDuration = duration;
            TweenRunner.Add(tween);
            return tween;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.mLoops = loops;
            t.mLoopType = loopType;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.mEase = ease;
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Stops the tween; with complete it jumps to its end value first. A null tween is ignored.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.mKilled) return;
            if (complete && t.mTarget)
            {
                t.EnsureStarted();
                t.Apply(1);
            }
            t.mKilled = true;
        }
    }
}

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct QuaternionOptions
    {
    }

    public struct FloatOptions
    {
    }
}
