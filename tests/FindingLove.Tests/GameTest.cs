/*
 * Gives each test the starting state of a new process. The constructor clears static login and
 * network state, points the game at a per-test data folder and a server address through
 * environment variables, registers the scenes, resets the host, loads the config tables and
 * initialises the game. Helpers drive the game by stepping host frames, opening windows, finding
 * UI objects by path, clicking buttons and reading texts and the host log. Dispose resets the
 * host, stops any started server and deletes the data folder.
 */
extern alias server;
using System;
using System.IO;
using System.Linq;
using FindingLove.Example;
using Hall;
using FindingLoveGame.Utils;
using Manager;
using QFramework;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TheGame = FindingLoveGame.FindingLoveGame;

namespace FindingLove.Tests
{
    /// <summary>
    /// Each test starts from a fresh scene, its own persistentDataPath, the config tables and a fresh architecture.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        /// <summary>
        /// Each instance gets a new GUID, and xUnit creates a new instance for every test, so no
        /// two tests share a data folder.
        /// </summary>
        protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "findinglove-" + Guid.NewGuid().ToString("N"));

        protected server::FindingLove.Server.GameServer Server;

        protected GameTest()
        {
            // what a new process starts with
            TheGameUtils.PBM = null;
            TheGameUtils.PBS = null;
            NetworkFun.GetIns.CurrRAL = null;
            NetUtils.CurWxInfo = null;
            EnterGameWin.CurLoginAcType = LoginAcType.NoType;
            Environment.SetEnvironmentVariable("FINDINGLOVE_DATA", DataPath);
            // Until StartServer replaces it, this sends network requests to loopback port 9 rather
            // than to a real server.
            Environment.SetEnvironmentVariable("FINDINGLOVE_SERVER_URL", "http://127.0.0.1:9");
            Scenes.Register();
            Host.Reset();
            Host.Log.Clear();
            LoadingGameConf.Instance.LoadingCsv();
            TheGame.InitData();
        }

        protected static IArchitecture Arch => TheGame.Interface;

        /// <summary>Starts the server stand-in on a free loopback port and points the game at it.</summary>
        protected void StartServer()
        {
            // Binding to port 0 lets the operating system choose a free port. The listener is
            // stopped right away so the server can bind that same port.
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            var port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Server = new server::FindingLove.Server.GameServer();
            Server.Start(port);
            // Set only after the server is running, so code that reads the variable from then on
            // reaches this server.
            Environment.SetEnvironmentVariable("FINDINGLOVE_SERVER_URL", "http://127.0.0.1:" + port);
        }

        /// <summary>The Lobby scene after a login without an account: the save loaded and the lobby open.</summary>
        protected static GameManager EnterLobby()
        {
            SceneManager.LoadScene("Lobby");
            var gm = GameObject.Find("GameManager").GetComponent<GameManager>();
            // AfterLogin is passed as the callback for when the save is loaded. Two host frames
            // then run before the manager is returned.
            gm.LoadSaveData(gm.AfterLogin);
            Frames(2);
            return gm;
        }

        protected static Transform Open(WindowType type) => WindowManager.Instance.OpenWindow(type).GetRoot();

        protected static Transform Lobby => GameObject.Find("LobbyWindow").transform;

        protected static bool IsOpen(WindowType type) => WindowManager.Instance.IsOpen(type);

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
            // Uses the wall clock, not game time, so the 10 s limit holds whatever deltaTime is.
            // The 1 ms sleep gives other threads time to run between frames.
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
            // Asserting here puts the missing path in the failure message, instead of a null
            // reference later inside Click or TextOf.
            Assert.True(found != null, "missing " + path);
            return found;
        }

        protected static void Click(Transform root, string path) => Find(root, path).GetComponent<Button>().onClick.Invoke();

        protected static string TextOf(Transform root, string path) => Find(root, path).GetComponent<Text>().text;

        protected static bool Logged(string part) => Host.Log.Any(line => line.Contains(part));

        public virtual void Dispose()
        {
            Host.Reset();
            Server?.Stop();
            // A folder that is already gone raises DirectoryNotFoundException, an IOException, and
            // that is ignored so cleanup does not fail the test.
            try { Directory.Delete(DataPath, true); } catch (IOException) { }
        }
    }
}
