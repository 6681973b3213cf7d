// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes the host registers by name, LoadScene, LoadSceneAsync.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> sBuilders = new();
        private static readonly List<(AsyncOperation op, string scene)> sLoads = new();
        private static string sActive = "";

        // The host registers the code that builds each scene (the Unity player's scene files).
        public static void RegisterScene(string name, Action build) => sBuilders[name] = build;

        public static Scene GetActiveScene() => new Scene { name = sActive };

        // Destroys the scene's root objects (not DontDestroyOnLoad ones), then builds the named scene.
        public static void LoadScene(string sceneName)
        {
            var build = Builder(sceneName);
            Host.RunAll(Host.sRoots.ToArray(), root =>
            {
                if (!root.mDontDestroy) Object.Destroy(root);
            });
            sActive = sceneName;
            build();
        }

        // Progress climbs to 0.9 over three frames and waits there for allowSceneActivation; the scene
        // then loads at the start of the next frame and isDone becomes true.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Builder(sceneName);
            var op = new AsyncOperation();
            sLoads.Add((op, sceneName));
            return op;
        }

        private static Action Builder(string sceneName)
            => sBuilders.TryGetValue(sceneName, out var build) ? build
                : throw new ArgumentException($"Scene '{sceneName}' couldn't be loaded because it has not been registered");

        internal static void Step()
        {
            foreach (var load in sLoads.ToArray())
            {
                var op = load.op;
                if (op.mSteps < 3)
                {
                    op.mSteps++;
                    op.progress = op.mSteps == 3 ? 0.9f : op.mSteps * 0.3f;
                }
                else if (op.allowSceneActivation)
                {
                    sLoads.Remove(load);
                    LoadScene(load.scene);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
        }

        internal static void Clear()
        {
            sLoads.Clear();
            sActive = "";
        }
    }
}
