// Stand-in for the Unity engine (UnityEngine.Events): UnityAction and UnityEvent.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// UnityEventBase is empty in this stub, unlike Unity's, which holds the persistent listeners
    /// set in the Inspector and methods such as GetPersistentEventCount.
    /// </summary>
    public abstract class UnityEventBase { }

    // Listeners added while Invoke runs wait for the next Invoke.
    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> mCalls = new();
        public void AddListener(UnityAction call) => mCalls.Add(call);
        public void RemoveListener(UnityAction call) => mCalls.RemoveAll(c => c == call);
        public void RemoveAllListeners() => mCalls.Clear();
        public void Invoke() { foreach (var c in mCalls.ToArray()) c(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> mCalls = new();
        public void AddListener(UnityAction<T0> call) => mCalls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => mCalls.RemoveAll(c => c == call);
        public void RemoveAllListeners() => mCalls.Clear();
        public void Invoke(T0 arg0) { foreach (var c in mCalls.ToArray()) c(arg0); }
    }
}
