// Stand-in for the Unity engine (UnityEngine): the player loop, scene bookkeeping, Time, Input and the Host API.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // What the Unity player does around the scripts; tests and the example drive it (game code must not).
    public static class Host
    {
        public static readonly List<string> Log = new();
        public static bool Echo;
        public static string WechatAnswer;

        internal static readonly List<GameObject> sRoots = new();
        internal static readonly List<MonoBehaviour> sBehaviours = new();
        internal static readonly List<MonoBehaviour> sStarts = new();
        internal static readonly List<Coroutine> sCoroutines = new();
        internal static readonly List<Invocation> sInvokes = new();
        internal static readonly List<GameObject> sDestroyed = new();
        private static readonly List<(int frame, string obj, string method)> sAndroid = new();
        private static readonly Dictionary<(Type, string), MethodInfo> sMessages = new();
        internal static HashSet<KeyCode> sKeysDown = new(), sKeysNext = new();
        internal static double sTime;

        public static void Reset()
        {
            foreach (var root in sRoots.ToArray())
            {
                try { Object.Destroy(root); }
                catch (Exception) { }
            }
            sRoots.Clear();
            sBehaviours.Clear();
            sStarts.Clear();
            sCoroutines.Clear();
            sInvokes.Clear();
            sDestroyed.Clear();
            sAndroid.Clear();
            sKeysDown.Clear();
            sKeysNext.Clear();
            SceneManager.Clear();
            sTime = 0;
            Time.deltaTime = 0;
            Time.frameCount = 0;
            RenderTexture.active = null;
            WechatAnswer = null;
            PlayerPrefs.Forget();
            lock (Log) Log.Clear();
        }

        public static void PressKey(KeyCode key) => sKeysNext.Add(key);

        // One frame: scene activation, Start, Update, coroutines, Invokes, then the phone's delayed answers.
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            sTime += deltaTime;
            Time.frameCount++;
            (sKeysDown, sKeysNext) = (sKeysNext, sKeysDown);
            sKeysNext.Clear();
            // An exception from a script is held and the first one is rethrown after the whole
            // frame has run, where Unity logs each exception and goes on.
            ExceptionDispatchInfo error = null;
            void Phase(Action phase)
            {
                try { phase(); }
                catch (Exception e) { error ??= ExceptionDispatchInfo.Capture(e); }
            }
            Phase(SceneManager.Step);
            Phase(RunStarts);
            Phase(() => RunAll(sBehaviours.ToArray(), b =>
            {
                if (!b.IsDead && b.mStarted && b.mEnabledSent) b.Message("Update");
            }));
            Phase(() => RunAll(sCoroutines.ToArray(), c => { if (c.Ready) c.Step(); }));
            Phase(() => RunAll(sInvokes.ToArray(), i => { if (!i.mDone && !i.mOwner.IsDead && sTime >= i.mNext) i.Run(); }));
            Phase(RunAndroid);
            sCoroutines.RemoveAll(c => c.mDone || c.mOwner.IsDead);
            sInvokes.RemoveAll(i => i.mDone || i.mOwner.IsDead);
            Flush();
            sKeysDown.Clear();
            error?.Throw();
        }

        private static void RunStarts()
        {
            while (true)
            {
                var ready = sStarts.Where(b => !b.IsDead && b.mEnabledSent).ToList();
                if (ready.Count == 0) break;
                sStarts.RemoveAll(ready.Contains);
                RunAll(ready, b =>
                {
                    b.mStarted = true;
                    b.Message("Start");
                });
            }
            sStarts.RemoveAll(b => b.IsDead);
        }

        private static void RunAndroid()
        {
            var due = sAndroid.Where(a => a.frame < Time.frameCount).ToList();
            sAndroid.RemoveAll(due.Contains);
            RunAll(due, a =>
            {
                var go = GameObject.Find(a.obj);
                if (go is null) Debug.LogWarning($"SendMessage: object {a.obj} not found!");
                else go.SendMessage(a.method, WechatAnswer ?? "0;wx-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            });
        }

        // Takes destroyed objects out of the hierarchy (Unity does it at the end of the frame).
        private static void Flush()
        {
            foreach (var go in sDestroyed)
            {
                go.mComponents.RemoveAll(c => c.mDestroyed && c is not Transform);
                if (!go.mDestroyed) continue;
                if (go.transform.mParent is not null) go.transform.mParent.mChildren.Remove(go.transform);
                else sRoots.Remove(go);
            }
            sDestroyed.Clear();
            sBehaviours.RemoveAll(b => b.IsDead);
        }

        internal static void AndroidCall(string cls, string method, object[] args)
        {
            args ??= Array.Empty<object>();
            Write($"Android {cls}.{method}({string.Join(", ", args.Select(a => a == null ? "null" : Convert.ToString(a, CultureInfo.InvariantCulture)))})");
            if (method == "openWechatLogin" && args.Length >= 2) sAndroid.Add((Time.frameCount, args[0] as string, args[1] as string));
        }

        internal static void Write(string line)
        {
            lock (Log) Log.Add(line);
            if (Echo) Console.WriteLine(line);
        }

        // Runs Awake/OnEnable/OnDisable down the tree for behaviours whose state changed.
        internal static void Sync(GameObject go)
        {
            if (go.mAsset) return;
            RunAll(go.Tree(true).SelectMany(g => g.mComponents.OfType<MonoBehaviour>()).ToList(), b => b.Sync());
        }

        /// <summary>
        /// OnDisable and OnDestroy run during the Destroy call itself here, while Unity sends them
        /// when it destroys the object after the current Update loop.
        /// </summary>
        internal static void DestroyTree(GameObject go)
        {
            if (go.mDying) return;
            var tree = go.Tree(true).ToList();
            tree.ForEach(g => g.mDying = true);
            var behaviours = tree.SelectMany(g => g.mComponents.OfType<MonoBehaviour>()).Where(b => !b.IsDead).ToList();
            ExceptionDispatchInfo error = null;
            RunAll(behaviours, Disable, ref error);
            RunAll(behaviours, b => { if (b.mAwoken) b.Message("OnDestroy"); }, ref error);
            foreach (var g in tree)
            {
                g.mDestroyed = true;
                g.mComponents.ForEach(c => c.mDestroyed = true);
            }
            sDestroyed.Add(go);
            error?.Throw();
        }

        internal static void DestroyComponent(Component c)
        {
            sDestroyed.Add(c.gameObject);
            if (c is not MonoBehaviour b)
            {
                c.mDestroyed = true;
                return;
            }
            try
            {
                Disable(b);
                if (b.mAwoken) b.Message("OnDestroy");
            }
            finally
            {
                b.mDestroyed = true;
            }
        }

        private static void Disable(MonoBehaviour b)
        {
            if (!b.mEnabledSent) return;
            b.mEnabledSent = false;
            b.Message("OnDisable");
        }

        // Runs every item; the first exception is rethrown once all have run.
        internal static void RunAll<T>(IEnumerable<T> items, Action<T> action)
        {
            ExceptionDispatchInfo error = null;
            RunAll(items, action, ref error);
            error?.Throw();
        }

        private static void RunAll<T>(IEnumerable<T> items, Action<T> action, ref ExceptionDispatchInfo error)
        {
            foreach (var item in items)
            {
                try { action(item); }
                catch (Exception e) { error ??= ExceptionDispatchInfo.Capture(e); }
            }
        }

        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // A parameterless message method, private ones too; the most derived declaration wins.
        internal static MethodInfo FindMessage(Type type, string name)
        {
            if (sMessages.TryGetValue((type, name), out var found)) return found;
            for (var t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethod(name, Declared, null, Type.EmptyTypes, null);
            return sMessages[(type, name)] = found;
        }

        internal static MethodInfo FindReceiver(Type type, string name, object value)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(Declared))
                {
                    if (m.Name != name) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == 0 || (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))))
                        return m;
                }
            }
            return null;
        }

        internal static void Invoke(MethodInfo m, object target, object[] args)
            => m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    /// <summary>
    /// Only deltaTime, time and frameCount exist, and only Host.Frame moves them; Unity's Time also
    /// has timeScale, unscaledDeltaTime and more.
    /// </summary>
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time => (float)Host.sTime;
        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// Only GetKeyDown(KeyCode) exists, true just in the frame after Host.PressKey; Unity also has
    /// GetKey, GetKeyUp, mouse buttons and string overloads.
    /// </summary>
    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Host.sKeysDown.Contains(key);
    }

    /// <summary>
    /// Holds only some of Unity's KeyCode members, so code naming others, such as RightShift or
    /// keypad keys, does not compile against this stub.
    /// </summary>
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, F1 = 282, LeftShift = 304, Mouse0 = 323,
    }
}
