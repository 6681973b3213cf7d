// Stand-in for QFramework: BindableProperty, IUnRegister and unregistering when a GameObject is destroyed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QFramework
{
    public interface IUnRegister
    {
        void UnRegister();
    }

    public class CustomUnRegister : IUnRegister
    {
        private Action mOnUnRegister;

        public CustomUnRegister(Action onUnRegister)
        {
            mOnUnRegister = onUnRegister;
        }

        public void UnRegister()
        {
            mOnUnRegister?.Invoke();
            mOnUnRegister = null;
        }
    }

    public class BindableProperty<T>
    {
        private T mValue;
        private Action<T> mOnValueChanged;

        public BindableProperty(T defaultValue = default)
        {
            mValue = defaultValue;
        }

        public T Value
        {
            get => mValue;
            set
            {
                if (EqualityComparer<T>.Default.Equals(value, mValue)) return;
                mValue = value;
                mOnValueChanged?.Invoke(value);
            }
        }

        public IUnRegister Register(Action<T> onValueChanged)
        {
            mOnValueChanged += onValueChanged;
            return new CustomUnRegister(() => UnRegister(onValueChanged));
        }

        public IUnRegister RegisterWithInitValue(Action<T> onValueChanged)
        {
            onValueChanged(mValue);
            return Register(onValueChanged);
        }

        public void UnRegister(Action<T> onValueChanged)
        {
            mOnValueChanged -= onValueChanged;
        }
    }

    /// <summary>Runs the collected unregisters when its GameObject is destroyed.</summary>
    public class UnRegisterOnDestroyTrigger : MonoBehaviour
    {
        private readonly List<IUnRegister> mUnRegisters = new List<IUnRegister>();

        public void AddUnRegister(IUnRegister unRegister) => mUnRegisters.Add(unRegister);

        private void OnDestroy()
        {
            foreach (var unRegister in mUnRegisters) unRegister.UnRegister();
            mUnRegisters.Clear();
        }
    }

    public static class UnRegisterExtension
    {
        public static IUnRegister UnRegisterWhenGameObjectDestroyed(this IUnRegister self, GameObject gameObject)
        {
            var trigger = gameObject.GetComponent<UnRegisterOnDestroyTrigger>();
            if (!trigger) trigger = gameObject.AddComponent<UnRegisterOnDestroyTrigger>();
            trigger.AddUnRegister(self);
            return self;
        }
    }
}
