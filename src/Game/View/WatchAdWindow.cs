/*
 * Offers stamina in return for watching a rewarded video ad. OnEnable copies the full-video ad
 * count, writes the base stamina amount into the label and shows or hides a discount badge based
 * on the daily purchase count. WatchAdBtn plays the ad with rewardFun as the reward callback. That
 * callback adds stamina, doubled while daily purchases are under the cap, broadcasts an update,
 * increments the count and closes the window.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using CoreUtils;
using DG.Tweening;
using Hall;
using QFramework;
using Common;
using FindingLoveGame;

namespace Game.View
{
    public class WatchAdWindow : BaseWindow
    {
        /// <summary>
        /// Copied from the player model on every enable.
        /// </summary>
        private int _fullAdNumber;

        public WatchAdWindow()
        {
            selfType = WindowType.WatchAdWindow;
            scenesType = ScenesType.Lobby;
            resident = true;
            resName = "WatchAdWindow";
            animType = AnimType.Scale;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            _fullAdNumber = this.GetModel<IPlayerBaseModel>().FullVideoAdNumber.Value;
            // The label always shows the base amount; any doubling is signalled only by the
            // discount badge below.
            transform.Find("Panel/Box/TextAdd").GetComponent<Text>().text = $"+{TheGameUtils.ADD_STREN_NUM}体力";
            // The discount badge is shown below the daily cap and hidden once the daily purchases
            // reach it, matching the doubled reward in rewardFun.
            if (TheGameUtils.PBM.DailyBuyStrenTimes.Value >= TheGameUtils.MAX_BUY_STREN_TIME)
            {
                transform.Find("Panel/Box/TextAdd/Discount").MyHide();
            }
            else
            {
                transform.Find("Panel/Box/TextAdd/Discount").gameObject.SetActive(true);
            }
        }

        protected override void RegisterUIEvent()
        {
            base.RegisterUIEvent();

            // 添加按钮
            for (int i = 0; i < buttonList.Length; i++)
            {
                switch (buttonList[i].name)
                {
                    case "BackBtn":
                        buttonList[i].onClick.AddListener(() => { Close(); });
                        break;
                    case "WatchAdBtn":
                        buttonList[i].onClick.AddListener(() =>
                        {
                            this.GetSystem<IADSystem>()
                                .ShowRewardVideoAd(rewardFun);
                        });
                        break;
                }
            }
        }

        private void rewardFun()
        {
            // Stamina is granted only when the strength singleton exists; otherwise a log line is
            // written and the purchase count is left unchanged.
            if (MonoSingleton<Hall.StrengthGOSc>.Instance != null)
            {
                int strengthNum = TheGameUtils.ADD_STREN_NUM;
                // If ADD_STREN_NUM were 10 and the cap 3, daily counts 0, 1 and 2 would give 20,
                // and counts 3 onward would give 10.
                strengthNum = (TheGameUtils.PBM.DailyBuyStrenTimes.Value < TheGameUtils.MAX_BUY_STREN_TIME)
                    ? strengthNum * 2
                    : strengthNum;
                MonoSingleton<Hall.StrengthGOSc>.Instance.changeStrenNum(strengthNum);
                Common.EventManager.EventManager.SendMessage(Common.Constant.EventName.UpdateStrength);
                // The count is incremented after granting, so the purchase that reaches the cap
                // still receives the doubled amount.
                TheGameUtils.PBM.DailyBuyStrenTimes.Value++;
            }
            else
            {
                Debug.Log("StrengthGOSc实例不存在");
            }

            // Closes the window whether or not the stamina was granted.
            Close();
        }
    }
}
