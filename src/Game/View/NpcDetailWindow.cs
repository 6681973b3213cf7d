/*
 * Shows one NPC's detail card and decides what its confirm button does from the NPC's status and
 * the player's bag. Awake caches the bag system and every child widget, so InitData, which
 * NpcCollectionWindow calls right after opening the window, has to run after Awake. An owned NPC
 * shows a full bar and a partly grayed bust. An unowned NPC with enough required items gets an
 * unlock button that sends UnlockNpcCommand. Otherwise the bar shows collected over required
 * items.
 */
using System;
using Common;
using DG.Tweening;
using FindingLoveGame;
using QFramework;
using Story;
using UnityEngine;
using UnityEngine.UI;

namespace Game.View
{
    public class NpcDetailWindow : BaseWindow
    {
        private IBagSystem   mBagSystem;
        private Slider _slider;
        private Image  _npcImage;
        private Image _npcImageGray;
        private Text  _npcName;
        private Text  _textProgress;
        private Text _textDesc;
        private Text _textConfirm;
        private Button _btnConfirm;
        private NpcConfig _info;
        public NpcDetailWindow()
        {
            selfType = WindowType.NpcDetailWindow;
            scenesType = ScenesType.Lobby;
            resident = false;
            resName = "NpcDetailWindow";
            animType = AnimType.Scale;
        }
        
        public void InitData(NpcConfig info, float progressValue)
        {
            _info = info;
            var goodsCount = mBagSystem.GetGoodsCount(info.CallreqItem);
            // A null Icon2 becomes an empty asset name here; the gray line needs no guard because
            // string concatenation already turns null into just "_gray".
            _npcImage.sprite = resLoader.LoadSync<Texture2D>("npc", info.Icon2 ?? "").CreateSprite();
            _npcImageGray.sprite = resLoader.LoadSync<Texture2D>("npc", info.Icon2 + "_gray").CreateSprite();
            _npcName.text = info.Name;
            _textDesc.text = info.Desc;
            // Clearing listeners first keeps repeated InitData calls from stacking handlers on the
            // same button, so one click runs only the current branch's action.
            _btnConfirm.onClick.RemoveAllListeners();
            
            // 收到了该 Npc 则展示解锁进度
            if (this.GetModel<INpcModel>().GetNpcStatus(info.Id.ToString()) == 1)
            {
                _slider.value = 1f;
                _textProgress.text = TheGameUtils.MAX_TXT;
                _textConfirm.text = "确定";
                // progressValue is used only here; the gray overlay keeps 1 - progressValue
                // covered, so 0.43 chapter progress leaves 0.57 grayed.
                _npcImageGray.fillAmount = 1f - progressValue;
                _btnConfirm.onClick.AddListener(() =>
                {
                    Close();
                    this.SendCommand(new PlaySoundCommand(SoundType.ClickSound));
                });
            }
            else if (goodsCount >= info.CallreqItemCount)
            {
                // Enough items but not yet unlocked: the button reads unlock and unlocks the NPC.
                _slider.value = 1f;
                _textProgress.text = TheGameUtils.MAX_TXT;
                _textConfirm.text = "解锁";
                _btnConfirm.onClick.AddListener(() =>
                {
                    Close();
                    this.SendCommand(new UnlockNpcCommand(info));
                });
            }
            else
            {
                // Reached only while goodsCount is below the requirement. For example, 3 of 7
                // items gives 0.428571, which the "F" format rounds to "0.43", so the slider sits
                // at 0.43 and the text reads "3/7".
                double progress = (float) goodsCount / info.CallreqItemCount;
                var roundedProgress = (float) Convert.ToDouble(progress.ToString("F"));
                _slider.value = roundedProgress;
                _textProgress.text = $"{goodsCount}/{info.CallreqItemCount}";
                _textConfirm.text = "确定";
                _btnConfirm.onClick.AddListener(() =>
                {
                    Close();
                    this.SendCommand(new PlaySoundCommand(SoundType.ClickSound));
                });
            }
            
            
        }

        protected override void Awake()
        {
            base.Awake();
            mBagSystem = this.GetSystem<IBagSystem>();
            // Runs in Awake, so the click sound plays once per created instance rather than on
            // each enable.
            this.SendCommand(new PlaySoundCommand(SoundType.ClickSound));
            
            _npcImage = transform.Find("Panel/NpcBustBg/NpcBust/Image").GetComponent<Image>();
            _npcImageGray = transform.Find("Panel/NpcBustBg/NpcBust/Fill").GetComponent<Image>();
            _slider = transform.Find("Panel/Progress").GetComponent<Slider>();
            _npcName = transform.Find("Panel/NpcNameBg/NpcName").GetComponent<Text>();
            _textProgress = transform.Find("Panel/Progress/ProgressText").GetComponent<Text>();
            _textDesc = transform.Find("Panel/DescBg/TextDesc").GetComponent<Text>();
            _textConfirm = transform.Find("Panel/BtnConfirm/Text").GetComponent<Text>();
            _btnConfirm = transform.Find("Panel/BtnConfirm").GetComponent<Button>();
            
        }
        protected override void RegisterUIEvent()
        {
            base.RegisterUIEvent();
            for (var i = 0; i < buttonList.Length; i++)
            {
                var buttonName = buttonList[i].name;
                // Only the back button is wired here; the confirm button gets its handler per NPC
                // in InitData.
                if(buttonName == "BackBtn") buttonList[i].onClick.AddListener(() => { Close(); });
            }
        }

        protected override void OnAddListener()
        {
            base.OnAddListener();
        }

        protected override void OnRemoveListener()
        {
            base.OnRemoveListener();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);
        }
    }
}
