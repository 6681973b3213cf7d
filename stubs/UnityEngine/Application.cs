// Stand-in for the Unity engine (UnityEngine): Debug, Application, RuntimePlatform, SerializeField.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Host.Write(message?.ToString());
        public static void LogWarning(object message) => Host.Write("Warning: " + message);
        public static void LogError(object message) => Host.Write("Error: " + message);
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17,
    }

    public static class Application
    {
        /// <summary>
        /// Always Android in this stub, whereas Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;

        // FINDINGLOVE_DATA, else <current dir>/PersistentData; read (and created) on every access.
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("FINDINGLOVE_DATA");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Only logs the address, whereas Unity opens it in the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url) => Host.Write("OpenURL " + url);

        // Sends OnApplicationQuit to the scripts; the process keeps running (the host decides).
        public static void Quit()
        {
            Host.Write("Application.Quit");
            Host.RunAll(Host.sBehaviours.Where(b => !b.IsDead).ToList(), b => b.Message("OnApplicationQuit"));
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
