/*
 * Confirmation popup with a title and a message. ShowTips sets both texts and stores an optional
 * action. The Confirm button, wired once in RegisterUIEvent, either runs the stored action and
 * clears it, or closes the window when no action is stored. With an action, the first Confirm does
 * not close the window by itself. The update, enable, disable and listener overrides only forward
 * to the base class.
 */
using Game.View;
using UnityEngine;
using UnityEngine.UI;
using Common.EventManager;
using CoreUtils;
using FindingLoveGame;
using QFramework;
using UnityEngine.Events;
using System;

namespace Game.View
{
    public class TipsWindow : BaseWindow
    {
        private Text _titleText;
        private Text _contentText;
        private Button btn;
        /// <summary>
        /// Pending action for the next Confirm press; every ShowTips call replaces it, including
        /// with null.
        /// </summary>
        private Action EnterBtnAction;
        public TipsWindow()
        {
            selfType = WindowType.TipsWindow;
            scenesType = ScenesType.Lobby;
            resident = true;
            resName = "TipsWindow";
            animType = AnimType.Scale;
        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);
        }

        protected override void Awake()
        {
            base.Awake();
            _titleText = transform.Find("Panel/Title").GetComponent<Text>();
            _contentText = transform.Find("Panel/Msg").GetComponent<Text>();
        }

        protected override void OnAddListener()
        {
            base.OnAddListener();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
        }

        protected override void OnRemoveListener()
        {
            base.OnRemoveListener();
        }

        protected override void RegisterUIEvent()
        {
            base.RegisterUIEvent();
            // 添加按钮
            for (int i = 0; i < buttonList.Length; i++)
            {
                switch (buttonList[i].name)
                {
                    case "Confirm":
                        btn = buttonList[i];
                        // The listener is added once here and stays for every later ShowTips.
                        btn.onClick.AddListener(EnterBtnOnClick);
                        break;
                }
            }
        }

        /// <summary>
        /// 默认行为
        /// </summary>
        private void EnterBtnOnClick()
        {
            // When an action is present, the window is not closed here, so any closing must happen
            // inside the action.
            if (EnterBtnAction != null)
            {
                EnterBtnAction();
                // Cleared so the action runs at most once; a later Confirm without one closes.
                EnterBtnAction = null;
            }
            else
            {
                Close();
            }
        }

        /// <summary>
        /// 显示弹窗
        /// </summary>
        /// <param name="title">标题</param>
        /// <param name="msg">提示</param>
        /// <param name="enterBtnAction">确定按钮事件</param>
        public void ShowTips(string title, string msg, Action enterBtnAction=null)
        {
            _titleText.text = title;
            _contentText.text = msg;
            // Leaving the argument out stores null, so Confirm simply closes; calling ShowTips
            // again before Confirm drops the earlier unrun action.
            EnterBtnAction = enterBtnAction;
        }
    }
}
