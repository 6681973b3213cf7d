/*
 * Instance returns the first instance registered in Awake. If there is none, or that one was
 * destroyed, it builds a new persistent GameObject to hold one. Later Awakes never replace a live
 * instance. Singleton<T> builds its object on the first read.
 */
using UnityEngine;

/// <summary>
/// 场景单例：Instance 先用在 Awake 里登记过的场景实例，没有时新建一个常驻的 GameObject 挂上它。
/// </summary>
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T mInstance;

    public static T Instance
    {
        get
        {
            // Unity's == treats a destroyed component as null, so reading Instance after the old
            // one is destroyed creates a new one.
            if (mInstance == null)
            {
                var go = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(go);
                mInstance = go.AddComponent<T>();
            }
            return mInstance;
        }
    }

    protected virtual void Awake()
    {
        if (mInstance == null)
        {
            mInstance = (T)this;
        }
    }
}

/// <summary>
/// 普通单例，第一次取 Instance 时创建。
/// </summary>
public abstract class Singleton<T> where T : Singleton<T>, new()
{
    private static T mInstance;

    public static T Instance => mInstance ??= new T();
}
