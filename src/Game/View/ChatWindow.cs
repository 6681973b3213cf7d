/*
 * Lobby chat window. Each time it is enabled it tells the ad system a game has started, and its
 * back button returns to the chapter page before closing.
 */
using FindingLoveGame;
using Hall;
using QFramework;
using Story;
using UnityEngine;
using UnityEngine.UI;

namespace Game.View
{
    public class ChatWindow : BaseWindow
    {
        public ChatWindow()
        {
            selfType = WindowType.ChatWindow;
            scenesType = ScenesType.Lobby;
            resident = false;
            resName = "ChatWindow";
            animType = AnimType.CutScreen;
            openAudio = OpenAudio.Open;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Because this is in OnEnable rather than Awake, StartGame fires on every reopening of
            // the window, not only the first.
            this.GetSystem<IADSystem>().StartGame();
        }

        protected override void RegisterUIEvent()
        {
            base.RegisterUIEvent();
            foreach (var button in buttonList)
            {
                switch (button.name)
                {
                    case "BackBtn":
                        button.onClick.AddListener(() =>
                        {
                            // This is sent before Close. FailWindow's GoHome sends the same
                            // command before closing its windows.
                            this.SendCommand(new BackChapterPageCommand());
                            Close();
                        });
                        break;
                }
            }
        }
    }
}
