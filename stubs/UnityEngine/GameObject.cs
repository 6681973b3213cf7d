// Stand-in for the Unity engine (UnityEngine): GameObject, its components and activation.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new();
        internal bool mActiveSelf = true, mAsset, mDontDestroy, mDying;
        private readonly Transform mTransform;

        public GameObject() : this(false, "New Game Object") { }
        public GameObject(string name) : this(false, name) { }

        // asset: a prefab asset (or a clone being built): not in the scene, no messages run.
        internal GameObject(bool asset, string name)
        {
            mName = name;
            mAsset = asset;
            mTransform = new Transform(this);
            mComponents.Add(mTransform);
            if (!asset) Host.sRoots.Add(this);
        }

        public Transform transform => mTransform;
        public GameObject gameObject => this;
        public bool activeSelf => mActiveSelf;
        public bool activeInHierarchy => mActiveSelf && (mTransform.mParent is null || mTransform.mParent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (mActiveSelf == value) return;
            mActiveSelf = value;
            Host.Sync(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            var c = CreateComponent(componentType);
            if (c is MonoBehaviour mb) mb.Sync();
            return c;
        }

        // Runs the constructor (gameObject already set) and attaches the component; no messages.
        internal Component CreateComponent(Type type)
        {
            var previous = Component.sPendingOwner;
            Component.sPendingOwner = this;
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            finally
            {
                Component.sPendingOwner = previous;
            }
            c.mGameObject = this;
            mComponents.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in mComponents)
                if (!c.IsDead && c is T t) return t;
            return default;
        }


        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return Array.Empty<T>();
            return Tree(includeInactive).SelectMany(go => go.mComponents.Where(c => !c.IsDead).OfType<T>()).ToArray();
        }

        // This object and its descendants, depth first (destroyed ones and, unless asked, inactive ones left out).
        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (IsDead || (!includeInactive && !mActiveSelf)) yield break;
            yield return this;
            foreach (var child in mTransform.mChildren.ToArray())
                foreach (var go in child.gameObject.Tree(includeInactive))
                    yield return go;
        }

        // Active objects only, by name, anywhere in the scene (DontDestroyOnLoad ones too).
        public static GameObject Find(string name)
        {
            // The name is matched against each object's own name only, so a path such as
            // "Root/Child" finds nothing here, while Unity's Find walks the hierarchy along such a
            // path.
            foreach (var root in Host.sRoots.ToArray())
                foreach (var go in root.Tree(false))
                    if (go.mName == name) return go;
            return null;
        }

        // Calls the method on every MonoBehaviour of this (active) object, as Unity's SendMessage does.
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            var received = false;
            foreach (var mb in mComponents.OfType<MonoBehaviour>().ToArray())
            {
                if (mb.IsDead) continue;
                var m = Host.FindReceiver(mb.GetType(), methodName, value);
                if (m == null) continue;
                received = true;
                Host.Invoke(m, mb, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            if (!received) Debug.LogError($"SendMessage {methodName} has no receiver!");
        }
    }
}
