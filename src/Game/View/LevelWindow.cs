/*
 * Lobby level list window, opened with a cut-screen animation and the open sound. Its back button
 * closes it, and the add-strength button opens the watch-ad window on top. Unlike ChapterWindow,
 * it sets no close audio and does no refresh on disable.
 */
using FindingLoveGame;
using Hall;
using UnityEngine;
using UnityEngine.UI;

namespace Game.View
{
    public class LevelWindow : BaseWindow
    {
        public LevelWindow()
        {
            selfType = WindowType.LevelWindow;
            scenesType = ScenesType.Lobby;
            resident = false;
            resName = "LevelWindow";
            animType = AnimType.CutScreen;
            openAudio = OpenAudio.Open;
        }
        protected override void RegisterUIEvent()
        {
            base.RegisterUIEvent();
            // Buttons are matched by name, so the prefab's buttons must be named exactly as in
            // these cases.
            foreach (var button in buttonList)
            {
                switch (button.name)
                {
                    case "BackBtn":
                        button.onClick.AddListener(() =>
                        {
                            Close();
                        });
                        break;
                    case "AddStrength":
                        button.onClick.AddListener(() =>
                        {
                            WindowManager.Instance.OpenWindow(WindowType.WatchAdWindow);
                        });
                        break;
                }
            }
        }
    }
}
