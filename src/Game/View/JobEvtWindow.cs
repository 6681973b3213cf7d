/*
 * Job event popup. InitData fills the title, description, reward amount and images from one event
 * config, and lays out the reward and ad buttons by AD_Support. Every button pays through
 * closeEvtFun, which also clears the event in JobSgltSc and closes the window. Back pays nothing,
 * the reward button pays RewardNum, and the ad button pays twice that after the ad callback.
 */
using System;
using Base;
using FindingLoveGame;
using Hall;
using UnityEngine;
using UnityEngine.UI;
using QFramework;

namespace Game.View
{
    public class JobEvtWindow : BaseWindow
    {
        private EventCfgSon ecs;
        private IPlayerBaseSystem mPlayerBaseSystem;
        public JobEvtWindow()
        {
            selfType = WindowType.JobEvtWindow;
            scenesType = ScenesType.Lobby;
            resident = false;
            resName = "JobEvtWin";
            animType = AnimType.Scale;
        }

        /// <summary>
        /// This must run before any button is pressed, since closeEvtFun reads ecs and
        /// mPlayerBaseSystem, which are set only here.
        /// </summary>
        public void InitData(EventCfgSon _ecs)
        {
            var adBtn = transform.Find("Panel/WatchAdBtn");
            var rewardBtn = transform.Find("Panel/RewardBtn");
            
            ecs = _ecs;
            mPlayerBaseSystem= this.GetSystem<IPlayerBaseSystem>();
            var titleText = transform.Find("Panel/Title").GetComponent<Text>();
            titleText.text = ecs.Event_Name;

            var descText = transform.Find("Panel/Box/Text").GetComponent<Text>();
            descText.text = ecs.Event_Desc;

            var rewardNum = transform.Find("Panel/RewardTxt").GetComponent<Text>();
            rewardNum.text = ecs.RewardNum.ToString();

            var iconBg = transform.Find("Panel/BgImg").GetComponent<Image>();
            iconBg.sprite = resLoader.LoadSync<Texture2D>("job_bg", _ecs.Bg_Icon).CreateSprite();
            // When no icon is found for RewardId, ItemIcon keeps whatever sprite the prefab has.
            var rewardIcon = TheGameUtils.GetIconHtfxSpriteById(ecs.RewardId);
            if (rewardIcon != null)
            {
                var eventIcon = transform.Find("Panel/ItemIcon").GetComponent<Image>();
                eventIcon.sprite = rewardIcon;
            }

            // 0 hides the ad button by moving its world position to SomeUtils.OUT_VECT and centers
            // the reward button at local x 0. 1 keeps both, and 2 does the reverse. Any other
            // value leaves the layout unchanged.
            switch (ecs.AD_Support)
            {
                case 0:
                    adBtn.transform.position = SomeUtils.OUT_VECT;
                    var btnVec = rewardBtn.localPosition;
                    btnVec.x = 0;
                    rewardBtn.localPosition = btnVec;
                    break;
                case 1:

                    break;
                case 2:
                    rewardBtn.transform.position = SomeUtils.OUT_VECT;
                    var btnVec_ = adBtn.localPosition;
                    btnVec_.x = 0;
                    adBtn.localPosition = btnVec_;
                    break;
            }

        }

        private void closeEvtFun(int amount=0)
        {
            // Reward id 10000 is paid as money, and only for a positive amount. Every other id
            // goes to the bag with the given amount, including 0 from the back button.
            if (ecs.RewardId == 10000)
            {
                if (amount > 0)
                {
                    mPlayerBaseSystem.AddMoney(amount, true);
                }

            }
            else
            {
                this.GetSystem<IBagSystem>().AddGoods(ecs.RewardId, amount);
            }

            // This runs on every close path, so the event is cleared in JobSgltSc whether or not
            // anything was paid.
            JobSgltSc.Instance.CloseEvt(ecs.Event_ID);
            Close();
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
                            closeEvtFun();
                        });
                        break;
                    case "WatchAdBtn":
                        button.onClick.AddListener(() =>
                        {
                            this.GetSystem<IADSystem>().ShowRewardVideoAd(adFun);
                        });
                        break;
                    case "RewardBtn":
                        button.onClick.AddListener(() =>
                        {
                            closeEvtFun(ecs.RewardNum);
                            this.SendCommand(new PlaySoundCommand(SoundType.GetAwardSound));
                        });
                        break;
                }
            }
        }

        private void adFun()
        {
            // For example, a RewardNum of 50 pays 100 here.
            closeEvtFun(ecs.RewardNum* 2);
            this.SendCommand(new PlaySoundCommand(SoundType.GetAwardSound));
        }
    }


}
