/*
 * Level-failure dialog. It plays the fail sound and reports the game end to the ad system, then
 * offers three choices: a skip paid for by a rewarded ad, a retry that may show a full-screen ad,
 * and a way back to the lobby. Skip and retry both need at least 1 strength, or the watch-ad
 * window opens instead. Their results go out through SkipEvent and AgainEvent, each checked for
 * null. The opener calls SetData to decide whether the skip button stays visible.
 */
using FindingLoveGame;
using Hall;
using Story;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using QFramework;
using Object = UnityEngine.Object;

namespace Game.View
{
    public class FailWindow : BaseWindow
    {
        public AgainEventDelegate AgainEvent;
        public SkipeventDelegate SkipEvent;
        /// <summary>
        /// Full-screen ad count. It is read from the player model in Awake and reread after each
        /// retry.
        /// </summary>
        private int _fullAdNumber;
        private GameObject _skipBtn;

        public FailWindow()
        {
            selfType = WindowType.FailWindow;
            scenesType = ScenesType.Lobby;
            resident = false;
            resName = "FailWindow";
            animType = AnimType.Scale;
        }

        protected override void Awake()
        {
            base.Awake();
            _skipBtn = transform.Find("SkipBtn").gameObject;
            this.SendCommand(new PlaySoundCommand(SoundType.FailSound));
            _fullAdNumber = this.GetModel<IPlayerBaseModel>().FullVideoAdNumber.Value;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            this.GetSystem<IADSystem>().EndGame(false);
        }


        protected override void RegisterUIEvent()
        {
            base.RegisterUIEvent();
            foreach (var button in buttonList)
            {
                switch (button.name)
                {
                    case "SkipBtn":
                        button.onClick.AddListener(() =>
                        {
                            // Strength is only checked here, not spent. Below 1, the watch-ad
                            // window opens and no ad plays.
                            if (this.GetSystem<IPlayerBaseSystem>().GetStrength() < 1)
                            {
                                WindowManager.Instance.OpenWindow(WindowType.WatchAdWindow);
                                return;
                            }
                            // HandleSkip is passed as the callback, so SkipEvent and Close run
                            // only when the ad system invokes it.
                            this.GetSystem<IADSystem>().ShowRewardVideoAd(HandleSkip);
                        });
                        break;
                    case "ResetBtn":
                        button.onClick.AddListener(() =>
                        {
                            HandleAgain();
                        });
                        break;
                    case "BackHomeBtn":
                        button.onClick.AddListener(GoHome);
                        break;
                }
            }
        }

        private void GoHome()
        {
            this.SendCommand(new BackChapterPageCommand());
            // This unwinds the whole level stack so the lobby remains beneath; the FailWindow
            // itself closes last.
            WindowManager.Instance.CloseWindow(WindowType.ChatWindow);
            WindowManager.Instance.CloseWindow(WindowType.ChapterWindow);
            WindowManager.Instance.CloseWindow(WindowType.LevelWindow);
            Close();
        }

        private void HandleSkip()
        {
            if (SkipEvent!= null)
            {
                SkipEvent();
            }
            Close();
        }

        public void HandleAgain()
        {
            if (this.GetSystem<IPlayerBaseSystem>().GetStrength() < 1)
            {
                WindowManager.Instance.OpenWindow(WindowType.WatchAdWindow);
                return;
            }
            // The model value is reread right after FullAdNumber(1), so the chance below uses the
            // updated count.
            this.GetSystem<IPlayerBaseSystem>().FullAdNumber(1);
            _fullAdNumber = this.GetModel<IPlayerBaseModel>().FullVideoAdNumber.Value;
           
            // The full-screen ad chance in percent is 0 up to a count of 3, then (n-3)*5+5, capped
            // at 30. For example, n=5 gives 15, so randomValue 0..14 shows the ad, and n=8 or more
            // gives 30.
            int randomValue = UnityEngine.Random.Range(0, 100);
            int probability = _fullAdNumber > 3 ? (_fullAdNumber - 3) * 5 + 5 : 0;
            if (probability > 30) probability = 30;
            if (probability > randomValue)
            {
                this.GetSystem<IADSystem>().ShowFullVideoAd();
            }
            // This is invoked after the ad decision, whether or not an ad was shown, and always
            // with false.
            if (AgainEvent != null)
            {
                AgainEvent(false);
            }

            Close();
        }

        public void SetData(int belongTo, int part)
        {
            // Only the last part of chapter belongTo qualifies: part must equal that chapter's
            // group count. For example, with 5 groups, part 5 qualifies and part 4 leaves the
            // button as it is.
            if (part == MonoSingleton<LoadingChapterConf>.Instance.GroupConfigDictById[belongTo].Count)
            {
                // The skip button is hidden when the chapter id is already in UnlockFbIds, or when
                // no chapter with id belongTo + 1 exists. Otherwise its current state is kept.
                if (this.GetModel<IStoryModel>().UnlockFbIds.Contains(belongTo))
                {
                    _skipBtn.SetActive(false);
                }
                else if(!MonoSingleton<LoadingChapterConf>.Instance.ChapterConfigDictById.Keys.ToList().Contains(belongTo + 1))
                {
                    _skipBtn.SetActive(false);
                }
            }
        }
    }
}
