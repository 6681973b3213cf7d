// Stand-in for the Unity engine (UnityEngine): the Android Java bridge; stands in for the phone and its WeChat app.
using System;

namespace UnityEngine
{
    // Every call is logged as "Android <class>.<method>(<args>)". openWechatLogin(objectName, method) is
    // answered on a later frame by GameObject.Find(objectName).SendMessage(method, Host.WechatAnswer ?? "0;wx-<8 hex>").
    public class AndroidJavaObject : IDisposable
    {
        private readonly string mClass;

        public AndroidJavaObject(string className, params object[] args) { mClass = className; }

        public void Call(string methodName, params object[] args) => Host.AndroidCall(mClass, methodName, args);

        public T Call<T>(string methodName, params object[] args)
        {
            Host.AndroidCall(mClass, methodName, args);
            return default;
        }

        public void CallStatic(string methodName, params object[] args) => Host.AndroidCall(mClass, methodName, args);

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Host.AndroidCall(mClass, methodName, args);
            return default;
        }

        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject) && fieldName == "currentActivity")
                return (T)(object)new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
            return default;
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
