// Stand-in for the Unity engine (UnityEngine): Object base, Unity null semantics, Instantiate, Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        private static int sNextId;
        internal string mName = "";
        internal bool mDestroyed;
        private int mInstanceId = Interlocked.Increment(ref sNextId);

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => mName;
        internal virtual void SetName(string value) => mName = value;
        internal virtual bool IsDead => mDestroyed;

        public int GetInstanceID() => mInstanceId;
        public override int GetHashCode() => mInstanceId;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsDead;
        public override string ToString() => IsDead ? "null" : $"{name} ({GetType().FullName})";

        internal static bool IsNull(Object o) => o is null || o.IsDead;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object x, Object y) => IsNull(x) || IsNull(y) ? IsNull(x) && IsNull(y) : ReferenceEquals(x, y);
        public static bool operator !=(Object x, Object y) => !(x == y);

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, true);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, true, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
            => (T)Clone(original, parent, true, worldPositionStays);

        /// <summary>
        /// The object reads as null from the moment Destroy returns here, while in Unity it
        /// compares non-null until the end of the current frame; Unity's Destroy(obj, delay)
        /// overload is also absent.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (IsNull(obj)) return;
            if (obj is GameObject go) Host.DestroyTree(go);
            else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
            else if (obj is Component c) Host.DestroyComponent(c);
            else obj.mDestroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // The root of the object's tree is marked, whereas Unity's DontDestroyOnLoad only
            // takes effect on root GameObjects and warns when given a child.
            if (go is not null) go.transform.root.gameObject.mDontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var root in Host.sRoots.ToArray())
            {
                foreach (var go in root.Tree(false))
                {
                    if (go is T g) return g;
                    foreach (var c in go.mComponents)
                        if (!c.IsDead && c is T t) return t;
                }
            }
            return null;
        }

        private static Object Clone(Object original, Transform parent, bool hasParent, bool worldStays)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo is null)
            {
                var copy = (Object)original.MemberwiseClone();
                copy.mInstanceId = Interlocked.Increment(ref sNextId);
                copy.mName = original.mName + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var root = CloneTree(srcGo, null, map);
            foreach (var pair in map)
                if (pair.Key is Component c && c is not Transform) CopyFields(c, (Component)pair.Value, map);
            foreach (var go in root.Tree(true)) go.mAsset = false;
            root.mName = srcGo.mName + "(Clone)";
            var world = srcGo.transform.position;
            root.transform.Attach(hasParent ? parent : null);
            if (worldStays) root.transform.position = world;
            Host.Sync(root);
            return map[original];
        }

        private static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(true, src.mName) { mActiveSelf = src.mActiveSelf };
            Transform st = src.transform, dt = dst.transform;
            map[src] = dst;
            map[st] = dt;
            dt.localPosition = st.localPosition;
            dt.localScale = st.localScale;
            dt.localRotation = st.localRotation;
            dt.mEuler = st.mEuler;
            if (parent is not null) dt.Attach(parent);
            foreach (var c in src.mComponents.ToArray())
            {
                if (c is Transform || c.IsDead) continue;
                var nc = dst.CreateComponent(c.GetType());
                if (c is Behaviour b) ((Behaviour)nc).mEnabled = b.mEnabled;
                map[c] = nc;
            }
            foreach (var child in st.mChildren.ToArray())
                if (!child.IsDead) CloneTree(child.gameObject, dt, map);
            return dst;
        }

        // Copies the fields the component's own types declare: references into the cloned tree point at the
        // clone; arrays and lists of values or Objects are copied; delegates, events and other objects stay
        // the clone's own (the original's only when the clone has none).
        private static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(flags))
                    f.SetValue(dst, CopyValue(f.GetValue(src), f.GetValue(dst), map));
        }

        /// <summary>
        /// Unity's Instantiate copies only serialized fields and deep-copies serializable class
        /// instances; here every declared field is copied, private non-serialized ones too, and a
        /// nested object the clone's constructor left null is shared with the original.
        /// </summary>
        private static object CopyValue(object v, object own, Dictionary<Object, Object> map)
        {
            object Elem(object e) => e is Object o && map.TryGetValue(o, out var m) ? m : e;
            static bool Plain(Type t) => t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t);
            var type = v?.GetType();
            switch (v)
            {
                case null: return own is Object ? null : own;
                case Object o: return Elem(o);
                case string or ValueType: return v;
                case Delegate: return own;
                case Array a when a.Rank == 1 && Plain(type.GetElementType()):
                    var arr = Array.CreateInstance(type.GetElementType(), a.Length);
                    for (var i = 0; i < a.Length; i++) arr.SetValue(Elem(a.GetValue(i)), i);
                    return arr;
                case IList l when type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && Plain(type.GetGenericArguments()[0]):
                    var list = (IList)Activator.CreateInstance(type);
                    foreach (var e in l) list.Add(Elem(e));
                    return list;
                default: return own ?? v;
            }
        }
    }
}
