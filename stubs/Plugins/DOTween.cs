// Replacement for DOTween (namespace DG.Tweening), with only what the game calls: DOVirtual.DelayedCall,
// Transform.DOLocalMove, Transform.DOPunchRotation, SetLoops with LoopType, TweenCallback, Tween and Tweener.
// The tweens run in the engine's frame loop: a hidden runner object, kept across scenes and made on first
// use, advances them by Time.deltaTime in its Update.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public class Tween
    {
        internal float mDuration;
        internal int mLoops = 1;
        internal LoopType mLoopType;
        internal Action<float> mApply;
        internal TweenCallback mOnComplete;
        private float mElapsed;

        // Moves the tween on by dt seconds; false once it has finished.
        internal virtual bool Advance(float dt)
        {
            mElapsed += dt;
            bool done = mDuration <= 0f || (mLoops >= 0 && mElapsed >= mDuration * mLoops);
            int loop = done ? Math.Max(mLoops, 1) - 1 : (int)(mElapsed / mDuration);
            float t = done ? 1f : mElapsed / mDuration - loop;
            if (mApply != null)
            {
                mApply(mLoopType == LoopType.Yoyo && loop % 2 == 1 ? 1f - t : t);
            }
            if (done && mOnComplete != null)
            {
                mOnComplete();
            }
            return !done;
        }
    }

    public class Tweener : Tween
    {
        internal Transform mTarget;

        // A tween whose target is destroyed stops.
        internal override bool Advance(float dt)
        {
            return mTarget != null && base.Advance(dt);
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            return TweenRunner.Add(new Tween { mDuration = delay, mOnComplete = callback });
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.localPosition;
            // Out-quad easing, DOTween's default.
            return TweenRunner.Add(new Tweener { mTarget = target, mDuration = duration,
                mApply = t => target.localPosition = from + (endValue - from) * (t * (2f - t)) });
        }

        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            Vector3 from = target.localEulerAngles;
            // Swings vibrato times around the start angle, dying out; the backward swings are scaled by elasticity.
            return TweenRunner.Add(new Tweener { mTarget = target, mDuration = duration,
                mApply = t =>
                {
                    float s = (float)Math.Sin(t * vibrato * 2 * Math.PI) * (1f - t);
                    target.localEulerAngles = from + punch * (s < 0f ? s * elasticity : s);
                } });
        }
    }

    public static class TweenSettingsExtensions
    {
        // loops -1 repeats for ever.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.mLoops = loops;
            t.mLoopType = loopType;
            return t;
        }
    }

    internal class TweenRunner : MonoBehaviour
    {
        private static TweenRunner sRunner;
        private static readonly List<Tween> sTweens = new List<Tween>();

        internal static T Add<T>(T tween) where T : Tween
        {
            if (sRunner == null)
            {
                // A new start of the engine: the last one's tweens went with its runner.
                sTweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                sRunner = go.AddComponent<TweenRunner>();
            }
            sTweens.Add(tween);
            return tween;
        }

        void Update()
        {
            foreach (Tween tween in sTweens.ToArray())
            {
                bool running = false;
                try
                {
                    running = tween.Advance(Time.deltaTime);
                }
                catch (Exception e)
                {
                    // As DOTween does, an error in a tween's callback stops that tween only.
                    UnityEngine.Debug.Log("DOTween: tween stopped by an error: " + e);
                }
                if (!running)
                {
                    sTweens.Remove(tween);
                }
            }
        }
    }
}
