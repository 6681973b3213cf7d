/*
 * Global events keyed by EventName, with one multicast Action per name. AddListener appends,
 * RemoveListener subtracts, and SendMessage calls the subscribers at once, in the order they were
 * added.
 */
using System;
using System.Collections.Generic;

namespace Common
{
    public static class Constant
    {
        public enum EventName
        {
            GetBookTrans,
            UpdateStrength,
        }
    }
}

namespace Common.EventManager
{
    /// <summary>
    /// 按事件名收发的全局消息，不经过架构。
    /// </summary>
    public class EventManager
    {
        private static readonly Dictionary<Constant.EventName, Action> mListeners = new();

        public static void AddListener(Constant.EventName name, Action action)
        {
            mListeners.TryGetValue(name, out var old);
            // On the first add old is null, and null + action gives just action.
            mListeners[name] = old + action;
        }

        public static void RemoveListener(Constant.EventName name, Action action)
        {
            if (mListeners.TryGetValue(name, out var old))
            {
                // Removing the last subscriber stores null, which SendMessage's ?. skips. Removing
                // an action that was never added leaves the list as it was.
                mListeners[name] = old - action;
            }
        }

        public static void SendMessage(Constant.EventName name)
        {
            if (mListeners.TryGetValue(name, out var action))
            {
                action?.Invoke();
            }
        }
    }
}
