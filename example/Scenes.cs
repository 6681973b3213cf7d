/*
 * Builds the objects of the game's three scenes from code: Register ties each scene name to a
 * builder, and Program loads "StartGame" by that name. Each builder makes root objects through
 * Root, which records them in Roots for show, and hangs children under them through Child. The
 * game's scripts are added as components and given the objects they need, by public field or, for
 * StartGame, by reflection.
 */
using System.Collections.Generic;
using System.Reflection;
using Manager;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace FindingLove.Example
{
    // The game's three scenes as the Unity player would load them: the objects the scripts find or are given.
    public static class Scenes
    {
        // The root objects the scenes were built with; LoadScene destroys the old ones (show lists the live ones' texts).
        public static readonly List<GameObject> Roots = new();

        public static void Register()
        {
            SceneManager.RegisterScene("StartGame", BuildStartGame);
            SceneManager.RegisterScene("Loading", BuildLoading);
            SceneManager.RegisterScene("Lobby", BuildLobby);
        }

        private static void BuildStartGame()
        {
            var canvas = Root("Canvas");
            Child(canvas, "LoginTxt").AddComponent<Text>();
            foreach (var name in new[] { "ButtonGuest", "ButtonAuto", "ButtonClear", "ButtonWX" })
                Child(canvas, name).AddComponent<Button>();
            var startBtn = Child(canvas, "StartBtn").AddComponent<Button>();
            var startGame = canvas.AddComponent<StartGame>();
            // GetField looks up the private instance field by the exact name "startBtn"; if
            // StartGame's field is renamed, it returns null and SetValue throws
            // NullReferenceException.
            typeof(StartGame).GetField("startBtn", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(startGame, startBtn);
        }

        private static void BuildLoading()
        {
            var loading = Root("Loading");
            var slider = Child(loading, "Slider");
            slider.AddComponent<Slider>();
            Child(slider, "sliderProgessTxt").AddComponent<Text>();
            loading.AddComponent<Loading>();
        }

        private static void BuildLobby()
        {
            // TwoD and Amphitheater start inactive, and MainCamera is deactivated only after its
            // Camera is added; GameManager gets all three through public fields.
            var twoD = Root("TwoD", false);
            var amphitheater = Root("Amphitheater", false);
            var mainCamera = Root("MainCamera");
            mainCamera.AddComponent<Camera>();
            mainCamera.SetActive(false);
            Root("MainCameraForShot").AddComponent<Camera>();
            Root("ScreenShot").AddComponent<ScreenShot>();
            var gm = Root("GameManager").AddComponent<GameManager>();
            gm.TwoD = twoD;
            gm.Amphitheater = amphitheater;
            gm.MainCamera = mainCamera;
        }

        private static GameObject Root(string name, bool active = true)
        {
            // Drops entries whose objects an earlier LoadScene destroyed, so Roots holds only live
            // objects plus the new one.
            Roots.RemoveAll(r => !r);
            var go = new GameObject(name);
            go.SetActive(active);
            Roots.Add(go);
            return go;
        }

        private static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            // false keeps the child's local position, rotation and scale as they are instead of
            // preserving a world pose.
            go.transform.SetParent(parent.transform, false);
            return go;
        }
    }
}
