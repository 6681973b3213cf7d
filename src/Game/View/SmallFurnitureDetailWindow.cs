/*
 * Shows one small-furniture config entry. Awake caches the icon image and three text fields.
 * InitData, called by the collection window right after it opens this window, fills them from the
 * entry. The back button only closes the window.
 */
using UnityEngine;
using UnityEngine.UI;
using QFramework;

namespace Game.View
{
    public class SmallFurnitureDetailWindow : BaseWindow
    {
        private Image _iconImage;
        private Text _buffDescText;
        private Text _smallFurnitureNameText;
        private Text _descText;

        public SmallFurnitureDetailWindow()
        {
            selfType = WindowType.SmallFurnitureDetailWindow;
            scenesType = ScenesType.Lobby;
            resident = false;
            resName = "SmallFurnitureDetailWindow";
            animType = AnimType.Scale;
        }

        protected override void Awake()
        {
            base.Awake();
            
            _iconImage = transform.Find("Panel/ContentBg/GoodsImage").GetComponent<Image>();
            _buffDescText = transform.Find("Panel/BuffBg/BuffText").GetComponent<Text>();
            _smallFurnitureNameText = transform.Find("Panel/NpcNameBg/NpcName").GetComponent<Text>();
            _descText = transform.Find("Panel/DescBg/DescText").GetComponent<Text>();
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
                        buttonList[i].onClick.AddListener(() =>
                        {
                            Close();
                        });
                        break;
                }
            }
        }

        /// <summary>
        /// Relies on Awake having already cached the image and text fields, since every line here
        /// writes to them.
        /// </summary>
        public void InitData(Common.SmallFurniture tmpInfo)
        {
            // Loads the icon texture from the "xiaowujian" resource group and turns it into a
            // sprite; a null Icon is passed as an empty string.
            _iconImage.sprite = resLoader.LoadSync<Texture2D>("xiaowujian", tmpInfo.Icon ?? "").CreateSprite();
            _buffDescText.text = tmpInfo.BuffDesc;
            _smallFurnitureNameText.text = tmpInfo.Name;
            _descText.text = tmpInfo.Desc;
        }
    }
}
