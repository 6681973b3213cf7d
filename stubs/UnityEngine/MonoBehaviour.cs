// Stand-in for the Unity engine (UnityEngine): MonoBehaviour life cycle, coroutines, Invoke, yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken, mEnabledSent, mStartQueued, mStarted;

        // Sends Awake / OnEnable / OnDisable as the object's activeInHierarchy and enabled now ask for.
        internal void Sync()
        {
            if (IsDead || gameObject.mAsset || gameObject.mDying) return;
            if (!mAwoken && gameObject.activeInHierarchy)
            {
                mAwoken = true;
                Host.sBehaviours.Add(this);
                Message("Awake");
            }
            var want = mAwoken && mEnabled && !IsDead && gameObject.activeInHierarchy;
            if (want && !mEnabledSent)
            {
                mEnabledSent = true;
                if (!mStartQueued)
                {
                    mStartQueued = true;
                    Host.sStarts.Add(this);
                }
                Message("OnEnable");
            }
            else if (!want && mEnabledSent)
            {
                mEnabledSent = false;
                Message("OnDisable");
            }
            if (!IsDead && !gameObject.activeInHierarchy) StopAllCoroutines();
        }

        /// <summary>
        /// A message declared as returning IEnumerator, such as IEnumerator Start, is invoked and
        /// its enumerator dropped, so its body never runs, whereas Unity runs such a Start as a
        /// coroutine.
        /// </summary>
        internal void Message(string method)
        {
            var m = Host.FindMessage(GetType(), method);
            if (m != null) Host.Invoke(m, this, null);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            Host.sCoroutines.Add(c);
            c.Step();
            return c;
        }

        /// <summary>
        /// Only the Coroutine overload exists; Unity also offers StopCoroutine(string) and
        /// StopCoroutine(IEnumerator), and StartCoroutine(string).
        /// </summary>
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.mDone = true; }

        public void StopAllCoroutines()
        {
            foreach (var c in Host.sCoroutines)
                if (c.mOwner == (object)this) c.mDone = true;
        }

        public void Invoke(string methodName, float time) => Host.sInvokes.Add(new Invocation(this, methodName, Host.sTime + time, 0));

        public void InvokeRepeating(string methodName, float time, float repeatRate)
            => Host.sInvokes.Add(new Invocation(this, methodName, Host.sTime + time, repeatRate));

        public void CancelInvoke() => CancelInvoke(null);

        public void CancelInvoke(string methodName)
        {
            foreach (var i in Host.sInvokes)
                if (i.mOwner == (object)this && (methodName == null || i.mMethod == methodName)) i.mDone = true;
        }
    }

    internal sealed class Invocation
    {
        internal readonly MonoBehaviour mOwner;
        internal readonly string mMethod;
        internal readonly float mRate;
        internal double mNext;
        internal bool mDone;

        internal Invocation(MonoBehaviour owner, string method, double next, float rate)
        {
            mOwner = owner;
            mMethod = method;
            mNext = next;
            mRate = rate;
        }

        internal void Run()
        {
            if (mRate > 0) mNext += mRate;
            else mDone = true;
            var m = Host.FindMessage(mOwner.GetType(), mMethod);
            if (m == null) Debug.LogError($"Trying to Invoke method: {mOwner.GetType().Name}.{mMethod} couldn't be called.");
            else Host.Invoke(m, mOwner, null);
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float mSeconds;
        public WaitForSeconds(float seconds) { mSeconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int mSteps;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour mOwner;
        private readonly Stack<IEnumerator> mStack = new();
        private Func<bool> mReady;
        internal bool mDone;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            mOwner = owner;
            mStack.Push(routine);
        }

        internal bool Ready => !mDone && !mOwner.IsDead && mReady();

        // Runs the routine to its next yield; a yielded IEnumerator runs nested at once.
        internal void Step()
        {
            try
            {
                while (mStack.Count > 0)
                {
                    var top = mStack.Peek();
                    if (!top.MoveNext())
                    {
                        mStack.Pop();
                        continue;
                    }
                    if (top.Current is IEnumerator nested)
                    {
                        mStack.Push(nested);
                        continue;
                    }
                    mReady = WaitFor(top.Current);
                    return;
                }
                mDone = true;
            }
            catch
            {
                mDone = true;
                throw;
            }
        }

        private static Func<bool> WaitFor(object y)
        {
            int frame = Time.frameCount;
            double start = Host.sTime;
            return y switch
            {
                WaitForSeconds w => () => Time.frameCount > frame && Host.sTime >= start + w.mSeconds,
                AsyncOperation op => () => op.isDone,
                Coroutine c => () => c.mDone,
                _ => () => Time.frameCount > frame,
            };
        }
    }
}
