using System;
using System.IO;
using System.Linq;
using Hall;
using QFramework;
using UnityEngine;
using UnityEngine.UI;
using TheGame = FindingLoveGame.FindingLoveGame;

namespace FindingLove.Tests
{
    /// <summary>
    /// Each test starts from a fresh scene, its own persistentDataPath, the config tables and a fresh architecture.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "findinglove-" + Guid.NewGuid().ToString("N"));

        protected GameTest()
        {
            Environment.SetEnvironmentVariable("FINDINGLOVE_DATA", DataPath);
            Host.Reset();
            Host.Log.Clear();
            LoadingGameConf.Instance.LoadingCsv();
            TheGame.InitData();
        }

        protected static IArchitecture Arch => TheGame.Interface;

        protected static T Model<T>() where T : class, IModel => TheGame.Interface.GetModel<T>();

        protected static void Frames(int count, float deltaTime = 0.1f)
        {
            for (var i = 0; i < count; i++)
            {
                Host.Frame(deltaTime);
            }
        }

        /// <summary>Runs frames until the condition holds (at most 10 s of real time).</summary>
        protected static void FramesUntil(Func<bool> condition, float deltaTime = 0.1f)
        {
            var end = DateTime.Now.AddSeconds(10);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Host.Frame(deltaTime);
                System.Threading.Thread.Sleep(1);
            }
        }

        protected static Transform Find(Transform root, string path)
        {
            var found = root.Find(path);
            Assert.True(found != null, "missing " + path);
            return found;
        }

        protected static void Click(Transform root, string path) => Find(root, path).GetComponent<Button>().onClick.Invoke();

        protected static string TextOf(Transform root, string path) => Find(root, path).GetComponent<Text>().text;

        protected static bool Logged(string part) => Host.Log.Any(line => line.Contains(part));

        public virtual void Dispose()
        {
            Host.Reset();
            try { Directory.Delete(DataPath, true); } catch (IOException) { }
        }
    }
}
