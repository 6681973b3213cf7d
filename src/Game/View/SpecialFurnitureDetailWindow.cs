/*
 * Shows one special furniture's progress toward unlocking or upgrading and runs the actions on it.
 * InitData resolves the key to the furniture's runtime data and its suite config, and reads how
 * many required items the bag holds. It then chooses the target count and which buttons to show,
 * and sets the image, texts and a progress slider. Compounding consumes items, unlocks the
 * furniture, applies its buff, opens the unlock window and reruns InitData. Upgrading sends a
 * command with InitData as its callback, and the ad reward adds five items and sends an unlock
 * command. Awake must run before InitData because it caches the bag system and all widgets.
 */
using DG.Tweening;
using Game.View;
using UnityEngine;
using UnityEngine.UI;
using System;
using Common;
using FindingLoveGame;
using Hall;
using QFramework;

namespace Game.View
{
    public class SpecialFurnitureDetailWindow : BaseWindow
    {
        private Image _bigImage;
        private Text _goodsNameText;
        private Text _gradeNumText;
        private Slider _slider;
        private Text _chipNumText;
        private Text _descText;
        private Text _buffDescText;
        private Button _compoundBtn;
        private Button _upBtn;
        private Button _confirm;
        /// <summary>
        /// Key of the furniture currently shown; set by InitData and reused by the compound,
        /// upgrade and ad-reward handlers.
        /// </summary>
        private string _key;
        private IBagSystem mBagSystem;
        /// <summary>
        /// Suite config for the current key, set in InitData; AddChip and CompoundEvent read it, so
        /// they only work after InitData has run.
        /// </summary>
        private SpecialSuite detailData;

        public SpecialFurnitureDetailWindow()
        {
            selfType = WindowType.SpecialFurnitureDetailWindow;
            scenesType = ScenesType.Lobby;
            resident = false;
            resName = "SpecialFurnitureDetailWindow";
            animType = AnimType.Scale;
        }

        protected override void Awake()
        {
            base.Awake();
            mBagSystem = this.GetSystem<IBagSystem>();
            // Plays the click sound once, when the window is first awakened.
            this.SendCommand(new PlaySoundCommand(SoundType.ClickSound));
            _bigImage = transform.Find("Panel/ContentBg/GoodsImage").GetComponent<Image>();
            _goodsNameText = transform.Find("Panel/NpcNameBg/NpcName").GetComponent<Text>();
            _gradeNumText = transform.Find("Panel/NpcNameBg/GradeText").GetComponent<Text>();
            _slider = transform.Find("Panel/Progress").GetComponent<Slider>();
            _chipNumText = transform.Find("Panel/Progress/ProgressText").GetComponent<Text>();
            _descText = transform.Find("Panel/DescBg/DescText").GetComponent<Text>();
            _buffDescText = transform.Find("Panel/BuffBg/BuffText").GetComponent<Text>();
            _compoundBtn = transform.Find("Panel/CompoundBtn").GetComponent<Button>();
            _upBtn = transform.Find("Panel/UpBtn").GetComponent<Button>();
            _confirm = transform.Find("Panel/Confirm").GetComponent<Button>();
        }

        protected override void RegisterUIEvent()
        {
            base.RegisterUIEvent();

            // 添加按钮
            for (int i = 0; i < buttonList.Length; i++)
            {
                Button myButton = buttonList[i];
                switch (myButton.name)
                {
                    case "UpBtn":
                        myButton.onClick.AddListener(UpEvent);
                        break;
                    case "CompoundBtn":
                        myButton.onClick.AddListener(CompoundEvent);
                        break;
                    case "BackBtn":
                    // BackBtn and Confirm share the same close-only handler.
                    case "Confirm":
                        myButton.onClick.AddListener(() => { Close(); });
                        break;
                    case "WatchAdBtn":
                        myButton.onClick.AddListener(() =>
                        {
                            // 获取碎片
                            this.GetSystem<IADSystem>().ShowRewardVideoAd(AddChip);
                        });
                        break;
                }
            }
        }

        public void AddChip()
        {
            // Prefers the unlock item when its id is positive and otherwise uses the upgrade item;
            // for example, CallreqItem 0 and UpLevelItem 12 grant five of item 12.
            int goodsId = detailData.CallreqItem > 0 ? detailData.CallreqItem : detailData.UpLevelItem;
            //增加道具
            this.GetSystem<IBagSystem>().AddGoods(goodsId, 5);
            //解锁家具
            this.SendCommand(new UnlockSpecialFurnitureCommand(_key));
            Close();
        }

        public void InitData(string key)
        {
            _key = key;
            // The runtime data's Id indexes the suite config dictionary, so that Id must exist in
            // SpecialSuiteDictById.
            SingleSpecialFurniture data = this.GetSystem<ISpecialFurnitureSystem>().GetSingleSpecialFurnitureData(key);
            detailData = MonoSingleton<LoadingGameConf>.Instance.SpecialSuiteDictById[data.Id];
            // Counts the unlock item first; if the bag holds none of it, the upgrade item's count
            // is used instead.
            int currentCount = mBagSystem.GetGoodsCount(detailData.CallreqItem);
            if (currentCount == 0)
            {
                currentCount = mBagSystem.GetGoodsCount(detailData.UpLevelItem);
            }

            // The upgrade requirement is the default target; locked furniture replaces it with the
            // unlock requirement.
            var totalCount = detailData.UpLevelVount;
            //没有解锁
            if (data.UnClock == 0)
            {
                totalCount = detailData.CallreqItemCount;
                // With too few items, only Confirm is shown; with enough, UnLock(false) shows the
                // compound button instead.
                if (currentCount < totalCount)
                {
                    _compoundBtn.gameObject.SetActive(false);
                    _upBtn.gameObject.SetActive(false);
                    _confirm.gameObject.SetActive(true);
                }
                else
                {
                    UnLock(false);
                }
            }
            else
            {
                //已解锁
                UnLock(true);
            }

            //计算百分比
            _bigImage.sprite = resLoader.LoadSync<Texture2D>("jzjj", detailData.Icon).CreateSprite();
            _goodsNameText.text = detailData.Name;
            _gradeNumText.text = $"{data.Level}级";
            // Integer division is avoided by the float cast; for example, 3 of 10 gives 0.3. Zero
            // of zero gives NaN, which takes the else branch and shows a full bar with the max
            // text.
            var progress = (float) currentCount / totalCount;
            // The "F" format rounds to the culture's default decimal digits, typically two, so 1
            // of 3 becomes "0.33" and is parsed back to 0.33 under the same culture.
            string str = progress.ToString("F");
            float roundedProgress = (float) Convert.ToDouble(str);
            if (!float.IsNaN(roundedProgress))
            {
                // The slider only animates when the rounded value differs from the current one;
                // the count text is written every time.
                if (Math.Abs(_slider.value - roundedProgress) > 0.000f)
                {
                    // Tweens the slider to the new value over 0.12 seconds instead of jumping.
                    _slider.DOValue(roundedProgress, 0.12f);
                }
                _chipNumText.text = $"{currentCount}/{totalCount}";
            }
            else
            {
                _slider.value = 1;
                _chipNumText.text = TheGameUtils.MAX_TXT ?? "";
            }

            _descText.text = detailData.Desc;
            _buffDescText.text = detailData.BuffDesc;
            // NextId 0 marks the last level: the upgrade button's first child label shows the max
            // text, and the button is made non-interactable.
            if (detailData.NextId == 0)
            {
                _upBtn.transform.GetChild(0).GetComponent<Text>().text = TheGameUtils.MAX_TXT;
                _upBtn.interactable = false;
            }
        }

        /// <summary>
        /// Unlocked furniture shows only the upgrade button, and locked furniture with enough items
        /// shows only the compound button; Confirm is hidden in both cases.
        /// </summary>
        private void UnLock(bool unlocked)
        {
            _compoundBtn.gameObject.SetActive(!unlocked);
            _upBtn.gameObject.SetActive(unlocked);
            _confirm.gameObject.SetActive(false);
        }

        private void CompoundEvent()
        {
            // 碎片足够才合成：扣碎片、解锁并加上 buff
            if (!mBagSystem.ReduceGoods(detailData.CallreqItem, detailData.CallreqItemCount))
            {
                // When ReduceGoods returns false, nothing is unlocked, no buff is applied and no
                // window opens.
                return;
            }
            this.GetSystem<ISpecialFurnitureSystem>().UnlockFurniture(_key);
            // Applies this suite's buff id and value through the buff model right after the system
            // unlock.
            this.GetModel<IBuffModel>().CreateOrUpdateBuff(detailData.BuffId, detailData.BuffValue, true);
            this.SendCommand(new UnlockSpecialFurnitureCommand(_key));
            ((SpecialFurnitureUnlockWindow)MonoSingleton<WindowManager>.Instance.OpenWindow(WindowType.SpecialFurnitureUnlockWindow))
                .SetData(detailData.Name, detailData.Desc, detailData.Icon);
            // Rereads the data for the same key so the counts, slider and buttons reflect the
            // items just consumed.
            InitData(_key);
        }

        /// <summary>
        /// The upgrade itself happens in the command; InitData is passed as a callback taking a
        /// key, so the command can refresh this panel.
        /// </summary>
        private void UpEvent()
        {
            this.SendCommand(
                new UpSpecialFurnitureCommand(_key, InitData));
        }
    }
}
