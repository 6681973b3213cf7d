/*
 * Defines the lobby chapter page window. The constructor sets its type, scene, resource name and
 * cut-screen animation, button clicks are wired by name, and closing refreshes the chapter-select
 * button's red dot.
 */
using Hall;
using UnityEngine;
using UnityEngine.UI;

namespace Game.View
{
    public class ChapterWindow : BaseWindow
    {
        public ChapterWindow()
        {
            selfType = WindowType.ChapterWindow;
            scenesType = ScenesType.Lobby;
            resident = false;
            resName = "ChapterWindow";
            animType = AnimType.CutScreen;
            openAudio = OpenAudio.Open;
            closeAudio = CloseAudio.Open;
        }


        protected override void RegisterUIEvent()
        {
            base.RegisterUIEvent();
            // Buttons are matched by GameObject name, so renaming "BackBtn" or "AddStrength" in
            // the prefab silently drops its handler.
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

        protected override void OnDisable()
        {
            base.OnDisable();
            // This runs whenever the window is disabled, whichever button closed it, so
            // ChooseLvlBtnSc refreshes its red dot after every visit.
            ChooseLvlBtnSc.Ins.UpdateRed();
        }
    }
}
