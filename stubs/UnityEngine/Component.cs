// Stand-in for the Unity engine (UnityEngine): Component, Behaviour and Transform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [ThreadStatic] internal static GameObject sPendingOwner;
        internal GameObject mGameObject;

        public Component() { mGameObject = sPendingOwner; }

        internal override string GetName() => mGameObject?.mName;
        internal override void SetName(string value) => mGameObject.mName = value;
        internal override bool IsDead => mDestroyed || mGameObject is null || mGameObject.mDestroyed;

        public GameObject gameObject => mGameObject;
        public Transform transform => mGameObject.transform;
        public T GetComponent<T>() => mGameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => mGameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => mGameObject.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName, object value = null) => mGameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        internal bool mEnabled = true;

        public bool enabled
        {
            get => mEnabled;
            set
            {
                if (mEnabled == value) return;
                mEnabled = value;
                (this as MonoBehaviour)?.Sync();
            }
        }

        public bool isActiveAndEnabled => !IsDead && mEnabled && !gameObject.mAsset && gameObject.activeInHierarchy;
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform mParent;
        internal readonly List<Transform> mChildren = new();
        internal Vector3 mEuler;

        internal Transform(GameObject owner) { mGameObject = owner; }

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 localEulerAngles
        {
            // Returns the last value set through this property, so it goes stale when
            // localRotation is set directly; Unity derives it from the current rotation.
            get => mEuler;
            set { mEuler = value; localRotation = Quaternion.Euler(value); }
        }

        // World position: the parent's position plus the local one (no rotation or scale).
        public Vector3 position
        {
            get => mParent is null ? localPosition : mParent.position + localPosition;
            set => localPosition = mParent is null ? value : value - mParent.position;
        }

        public Transform parent { get => mParent; set => SetParent(value); }
        public Transform root => mParent is null ? this : mParent.root;
        public int childCount => mChildren.Count;
        /// <summary>
        /// A bad index throws List's ArgumentOutOfRangeException here, where Unity throws a
        /// UnityException.
        /// </summary>
        public Transform GetChild(int index) => mChildren[index];

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            var world = position;
            Attach(p);
            if (worldPositionStays) position = world;
            Host.Sync(gameObject);
        }

        internal void Attach(Transform p)
        {
            if (mParent is not null) mParent.mChildren.Remove(this);
            else Host.sRoots.Remove(gameObject);
            mParent = p;
            if (p is not null) p.mChildren.Add(this);
            else if (!gameObject.mAsset) Host.sRoots.Add(gameObject);
        }

        // Child by name path "a/b" (inactive children too, destroyed ones not).
        public Transform Find(string n)
        {
            var cur = this;
            foreach (var part in n.Split('/'))
            {
                cur = cur.mChildren.Find(c => !c.IsDead && c.name == part);
                if (cur is null) return null;
            }
            return cur;
        }

        public IEnumerator GetEnumerator() => mChildren.ToArray().GetEnumerator();
    }
}
