/*
 * ES3Storage passes each key and value straight to ES3's Save and Load, and SaveUnixTime stores
 * TimeHelper's conversion of the local current time under "UT". NativeShare's ShareImage only
 * writes the image path to the Unity log.
 */
using System;
using Utils.TimeUtils;

namespace FindingLoveGame
{
    /// <summary>
    /// 存档读写，落在 ES3 缓存的 "SaveData.es3" 上，SaveDataCommand 写盘。
    /// </summary>
    public class ES3Storage : IStorage
    {
        public void Save<T>(string key, T value)
        {
            ES3.Save(key, value);
        }

        public T Load<T>(string key, T defaultValue)
        {
            return ES3.Load(key, defaultValue);
        }

        public void SaveUnixTime()
        {
            Save("UT", TimeHelper.ConvertDateTime(DateTime.Now));
        }
    }

    /// <summary>
    /// 原生分享（iOS），交给系统分享面板。
    /// </summary>
    public class NativeShare : INativeShare
    {
        public void ShareImage(string imagePath)
        {
            UnityEngine.Debug.Log("NativeShare " + imagePath);
        }
    }
}
