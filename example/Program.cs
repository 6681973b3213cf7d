using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace FindingLove.Example
{
    // The Unity player's part: loads the scenes, runs frames and turns typed commands (one a line on standard
    // input) into the player's taps and keys. The log prints as it goes; show prints what is on screen.
    public static class Program
    {
        private const float Step = 0.1f;
        private static int mScanned, mPending;

        public static void Main()
        {
            Console.OutputEncoding = new UTF8Encoding(false);
            Host.Echo = true;
            Scenes.Register();
            Run(() => SceneManager.LoadScene("StartGame"));
            Settle();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                if (words[0] == "quit") break;
                Run(() => Command(words));
                Settle();
            }
            Run(Application.Quit);
            if (Scan() > 0) Settle(); // lets the save that quitting uploads reach the server
        }

        private static void Command(string[] words)
        {
            string Arg(int i) => words.Length > i ? words[i] : throw new CommandException("missing argument for " + words[0]);
            switch (words[0])
            {
                case "click":
                    var path = Arg(1) + (words.Length > 2 ? " " + words[2] : ""); // the rest of the line: a name may hold a space
                    var button = Find<Button>(path);
                    if (!button.isActiveAndEnabled || !button.interactable) throw new CommandException(path + " is hidden or not interactable");
                    button.onClick.Invoke();
                    break;
                case "type":
                    Find<InputField>(Arg(1)).text = words.Length > 2 ? words[2] : "";
                    break;
                case "key":
                    if (!Enum.TryParse<KeyCode>(Arg(1), true, out var key)) throw new CommandException("unknown key " + words[1]);
                    Host.PressKey(key);
                    break;
                case "wait":
                    if (!float.TryParse(Arg(1), NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds)) throw new CommandException("not a number: " + words[1]);
                    for (var i = (int)Math.Round(seconds / Step); i > 0; i--) Frame();
                    break;
                case "show":
                    Show();
                    break;
                default:
                    throw new CommandException("unknown command " + words[0] + " (click, type, key, wait, show, quit)");
            }
        }

        // path: an open window's root or an active object's name, then the child path below it. A child's name may
        // end in #N: the N-th (from 1) active object of that name among its siblings.
        private static T Find<T>(string path) where T : Component
        {
            var parts = path.Split('/');
            var windows = UnityEngine.Object.FindObjectOfType<WindowManager>();
            Transform root = windows ? windows.OpenWindows.Select(w => w.GetRoot()).FirstOrDefault(r => r && r.name == parts[0]) : null;
            if (!root) root = GameObject.Find(parts[0])?.transform;
            var target = parts.Skip(1).Aggregate(root, (parent, name) => parent ? Child(parent, name) : null);
            if (!target) throw new CommandException("no object " + path);
            var component = target.GetComponent<T>();
            return component ? component : throw new CommandException("no " + typeof(T).Name + " on " + path);
        }

        private static Transform Child(Transform parent, string name)
        {
            var hash = name.LastIndexOf('#');
            if (hash < 0 || !int.TryParse(name[(hash + 1)..], out var n) || n < 1) return parent.Find(name);
            return parent.Cast<Transform>().Where(c => c.name == name[..hash] && c.gameObject.activeSelf).Skip(n - 1).FirstOrDefault();
        }

        private static void Show()
        {
            Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
            Scenes.Roots.RemoveAll(r => !r);
            foreach (var root in Scenes.Roots)
            {
                var lines = Lines(root.transform).ToList();
                if (lines.Count == 0) continue;
                Console.WriteLine("object " + root.name);
                lines.ForEach(Console.WriteLine);
            }
            var windows = UnityEngine.Object.FindObjectOfType<WindowManager>();
            foreach (var window in windows ? windows.OpenWindows : Enumerable.Empty<BaseWindow>())
            {
                Console.WriteLine("window " + window.GetRoot().name);
                Lines(window.GetRoot()).ToList().ForEach(Console.WriteLine);
            }
            var uiRoot = GameObject.Find("UIRoot");
            if (!uiRoot) return;
            foreach (Transform child in uiRoot.transform)
            {
                var banner = child.name == "BannerTips" ? child.GetComponent<Text>() : null;
                if (banner && banner.isActiveAndEnabled) Console.WriteLine("banner " + banner.text.Replace("\n", "\\n"));
            }
        }

        // What root shows: every active Text as "  path = text" (newlines written as \n), then every active RedPoint
        // as "  path (red point)".
        private static IEnumerable<string> Lines(Transform root)
        {
            string PathOf(Transform target)
            {
                var path = "";
                for (var t = target; t != root; t = t.parent) path = path == "" ? t.name : t.name + "/" + path;
                return path == "" ? "." : path;
            }
            foreach (var text in root.GetComponentsInChildren<Text>().Where(t => t.enabled))
                yield return "  " + PathOf(text.transform) + " = " + text.text.Replace("\n", "\\n");
            foreach (var point in root.GetComponentsInChildren<Transform>().Where(t => t.name == "RedPoint"))
                yield return "  " + PathOf(point) + " (red point)";
        }

        // Runs frames until the server has answered every request sent and two more frames have run (so what
        // the replies made has started), at most 10 s.
        private static void Settle()
        {
            var clock = Stopwatch.StartNew();
            for (var quiet = 0; quiet < 2 && clock.Elapsed.TotalSeconds < 10; quiet = Scan() > 0 ? 0 : quiet + 1) Frame();
            if (mPending > 0) Console.WriteLine("error: still waiting for " + mPending + " server replies");
        }

        private static void Frame()
        {
            if (Scan() > 0) Thread.Sleep(10);
            Run(() => Host.Frame(Step));
        }

        // Requests in flight, counted from the log: "HTTP <name>" when sent, "HTTP <name> ok|failed: ..." when handled.
        private static int Scan()
        {
            lock (Host.Log)
            {
                for (; mScanned < Host.Log.Count; mScanned++)
                {
                    var w = Host.Log[mScanned]?.Split(' ');
                    if (w == null || w.Length < 2 || w[0] != "HTTP") continue;
                    if (w.Length == 2) mPending++;
                    else if (w[2] == "ok" || w[2] == "failed:") mPending--;
                }
            }
            return mPending;
        }

        private static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (CommandException e)
            {
                Console.WriteLine("error: " + e.Message);
            }
            catch (Exception e)
            {
                var top = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
                Console.WriteLine($"error: {e.GetType().FullName}: {e.Message}" + (top == null ? "" : " " + top));
            }
        }

        private sealed class CommandException : Exception
        {
            public CommandException(string message) : base(message) { }
        }
    }
}
