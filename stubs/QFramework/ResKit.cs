// Stand-in for QFramework: ResKit's ResLoader, Log.I and Texture2D.CreateSprite.
using UnityEngine;

namespace QFramework
{
    public class ResLoader
    {
        public static ResLoader Allocate() => new ResLoader();

        public T LoadSync<T>(string assetName) where T : Object => Resources.Load<T>(assetName);

        public T LoadSync<T>(string bundleName, string assetName) where T : Object =>
            Resources.Load<T>(bundleName + "/" + assetName);

        /// <summary>
        /// This releases nothing. ResKit's Recycle2Cache unloads the loaded assets and pools the
        /// loader.
        /// </summary>
        public void Recycle2Cache()
        {
        }
    }

    public static class Log
    {
        public static void I(object msg) => Debug.Log(msg);

        public static void I(string msg, params object[] args) =>
            Debug.Log(args == null || args.Length == 0 ? msg : string.Format(msg, args));
    }

    public static class TextureExtension
    {
        /// <summary>A Sprite of the whole texture; a null texture throws NullReferenceException.</summary>
        public static Sprite CreateSprite(this Texture2D self) =>
            Sprite.Create(self, new Rect(0, 0, self.width, self.height), new Vector2(0.5f, 0.5f));
    }
}
