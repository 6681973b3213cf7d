/*
 * Idle-earnings window. On enable it shows the remaining claims from the player model. The
 * watch-ad button either plays a rewarded ad that pays four hours of current per-second salary,
 * or, with no claims left, hides the hang button's red dot and shows a tip. The loaded coin prefab
 * is instantiated under the notice station for each award.
 */
using Base;
using FindingLoveGame;
using Hall;
using QFramework;
using UnityEngine;
using UnityEngine.UI;

namespace Game.View
{
    public class HangWindow : BaseWindow
    {
        /// <summary>
        /// Snapshot of the player model's HangNumber, taken in OnEnable. The watch-ad check uses
        /// this copy, not the live model value.
        /// </summary>
        private int _limit;
        private Transform _hangBtn;
        private Text _hangNumber;

        private GameObject _goldCoin;

        IPlayerBaseModel mPlayerBaseModel;
        protected override void Awake()
        {
            base.Awake();
            
            mPlayerBaseModel= this.GetModel<IPlayerBaseModel>();
            _goldCoin = resLoader.LoadSync<GameObject>("GoldCoinWindow");
            // GameObject.Find searches the whole scene and finds only active objects. The lobby's
            // HangBtn must therefore be active when this window first wakes.
            _hangBtn = GameObject.Find("HangBtn").transform;
            _hangNumber = transform.Find("Panel/TextTips/Text").GetComponent<Text>();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            _limit = mPlayerBaseModel.HangNumber.Value;
            _hangNumber.text = _limit.ToString();
        }

        public HangWindow()
        {
            selfType = WindowType.HangWindow;
            scenesType = ScenesType.Lobby;
            resident = true;
            resName = "HangWindow";
            animType = AnimType.Scale;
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
                            Close();
                        });
                        break;
                    case "WatchAdBtn":
                        button.onClick.AddListener(() =>
                        {
                            if (_limit > 0)
                            {
                                // ReceiveAward and Close run only when the ad system calls back,
                                // so no claim is used until then.
                                this.GetSystem<IADSystem>().ShowRewardVideoAd(() =>
                                {
                                    ReceiveAward();
                                    Close();
                                });
                            }
                            else
                            {
                                RedPointSc.Instance.HideRedPoint(_hangBtn);
                                CommonUI.Instance.ShowBannerTips("今日次数已用尽，明日再来吧");
                                Close();
                            }
                        });
                        break;
                }
            }
        }

        private void ReceiveAward()
        {
            RedPointSc.Instance.ShowRedPoint(_hangBtn, Vector3.zero);
            Transform parent = UIRoot.GetNoticeStation();
            GameObject goldCoinWindow = Object.Instantiate(_goldCoin, parent);
            // 4 * 60 * 60 is 14400 seconds. For example, 2.5 coins per second gives 36000, and the
            // int cast drops any fraction.
            int getSalary = (int)(JobSgltSc.Instance.GetCurrPerSecTotalSalary * 4 * 60 * 60);
            Debug.Log($"获得4小时收益，金币+{getSalary}");
            goldCoinWindow.GetComponent<GoldCoinTipWindow>().ShowGold($"+{getSalary}");
            this.GetSystem<IPlayerBaseSystem>().AddMoney(getSalary);//添加金币
            this.SendCommand(new PlaySoundCommand(SoundType.GetAwardSound));
            // This reduces the stored claim count by one; _limit takes the new value on the next
            // OnEnable.
            this.GetSystem<IPlayerBaseSystem>().SubHangNumber(1);
            _hangNumber.text = _limit.ToString();
        }
    }
}
