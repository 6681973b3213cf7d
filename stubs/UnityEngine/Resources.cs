// Stand-in for the Unity engine (UnityEngine): Resources.Load from <app dir>/Resources.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        // GameObject: <path>.prefab layout (a fresh prefab asset each time); AudioClip: <path>.wav;
        // Texture2D: <path>.png. Null when the file is missing.
        public static T Load<T>(string path) where T : Object
        {
            string Existing(string ext)
            {
                var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                return File.Exists(file) ? file : null;
            }
            var name = Path.GetFileName(path);
            Object result = null;
            if (typeof(T) == typeof(GameObject) && Existing(".prefab") is { } prefab) result = Layout.Build(prefab);
            else if (typeof(T) == typeof(AudioClip) && Existing(".wav") is not null) result = new AudioClip { name = name };
            else if (typeof(T) == typeof(Texture2D) && Existing(".png") is { } png) result = Texture2D.FromPng(File.ReadAllBytes(png), name);
            return (T)result;
        }
    }
}
