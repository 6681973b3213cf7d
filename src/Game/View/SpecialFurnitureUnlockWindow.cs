/*
 * Popup announcing an unlocked special furniture. SetData, called by the special detail window
 * after compounding, writes the name and description. It also loads the icon from the same "jzjj"
 * resource group the detail window uses. BtnConfirm only closes it.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.EventManager;
using CoreUtils;
using QFramework;
using UnityEngine.Events;
using DG.Tweening;

namespace Game.View
{
    public class SpecialFurnitureUnlockWindow : BaseWindow
    {
        private Text _npcName;
        private Text _desc;
        private Image _image;

        public SpecialFurnitureUnlockWindow()
        {
            selfType = WindowType.SpecialFurnitureUnlockWindow;
            scenesType = ScenesType.Lobby;
            resident = true;
            resName = "SpecialFurnitureUnlockWindow";
            animType = AnimType.Scale;
        }

        protected override void Awake()
        {
            base.Awake();
            _npcName = transform.Find("Panel/NpcNameBg/NpcName").GetComponent<Text>();
            _desc = transform.Find("Panel/DescBg/TextDesc").GetComponent<Text>();
            _image = transform.Find("Panel/NpcBustBg/NpcBust/Image").GetComponent<Image>();
        }

        protected override void RegisterUIEvent()
        {
            base.RegisterUIEvent();

            // 添加按钮
            for (int i = 0; i < buttonList.Length; i++)
            {
                switch (buttonList[i].name)
                {
                    case "BtnConfirm":
                        buttonList[i].onClick.AddListener(() =>
                        {
                            Close();
                        });
                        break;
                }
            }
        }

        /// <summary>
        /// Fields are cached in Awake, so this must be called after the window has been opened
        /// through the window manager.
        /// </summary>
        public void SetData(string npcName, string desc, string icon2)
        {
            _npcName.text = npcName;
            _desc.text = desc;
            // The icon name is the suite's Icon value passed by the detail window and must exist
            // in the "jzjj" group.
            _image.sprite = resLoader.LoadSync<Texture2D>("jzjj", icon2).CreateSprite();
        }
    }
}
