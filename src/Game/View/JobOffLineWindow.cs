/*
 * Offline-earnings popup. The opener passes the amount to InitData, and OnEnable shows the maximum
 * offline hours. The buttons close through closeFun with nothing, the amount, or double the amount
 * after a rewarded ad.
 */
using System;
using Base;
using FindingLoveGame;
using Hall;
using QFramework;
using UnityEngine;
using UnityEngine.UI;

namespace Game.View
{
    public class JobOffLineWindow : BaseWindow
    {
        private int money = 0;
        public JobOffLineWindow()
        {
            selfType = WindowType.JobOffLineWindow;
            scenesType = ScenesType.Lobby;
            resident = false;
            resName = "OffLineWin";
            animType = AnimType.Scale;
        }

        public void InitData(int _money)
        {
            money = _money;
            var rewardNum = transform.Find("Panel/RewardTxt").GetComponent<Text>();
            rewardNum.text = money.ToString();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // The offline limit is converted to hours by dividing by HourToSec. For example, a
            // limit of 28800 with 3600 per hour shows 8.
            var num = TheGameUtils.Work_Offline_Max_Limit / TheGameUtils.HourToSec;
            var txt= transform.Find("Panel/TipTxt").GetComponent<Text>();
            txt.text = $"离线最多可领取{num}小时";
        }

        /// <summary>
        /// The parameter shadows the money field. BackBtn's call with no argument pays nothing,
        /// while RewardBtn passes the field explicitly.
        /// </summary>
        private void closeFun(int money=0)
        {
            if (money > 0)
            {
                // Nothing is added for zero or negative amounts; the window closes either way.
                this.GetSystem<IPlayerBaseSystem>().AddMoney(money, true);
            }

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
                            closeFun();
                        });
                        break;
                    case "WatchAdBtn":
                        button.onClick.AddListener(() =>
                        {
                            // adFun is the callback, so the doubled payment and Close happen only
                            // when the ad system invokes it. For example, 500 pays 1000.
                            this.GetSystem<IADSystem>().ShowRewardVideoAd(adFun);
                        });
                        break;
                    case "RewardBtn":
                        button.onClick.AddListener(() =>
                        {
                            closeFun(money);
                            this.SendCommand(new PlaySoundCommand(SoundType.GetAwardSound));
                        });
                        break;
                }
            }
        }

        private void adFun()
        {
            closeFun(money * 2);
            this.SendCommand(new PlaySoundCommand(SoundType.GetAwardSound));
        }
    }


}
