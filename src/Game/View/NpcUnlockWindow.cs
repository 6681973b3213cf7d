/*
 * Shows a resident popup with an NPC's name, description and bust image, filled in through SetData
 * after the window is opened; both of its buttons only close it.
 */
using QFramework;
using UnityEngine;
using UnityEngine.UI;

namespace Game.View
{

    public class NpcUnlockWindow:BaseWindow
    {
        private Text _npcName;
        private Text _desc;
        private Image _image;
       
        public NpcUnlockWindow()
        {
            selfType    = WindowType.NpcUnlockWindow;
            scenesType  = ScenesType.Lobby;
            resident    = true;
            resName     = "NpcUnlockWindow";
            animType    = AnimType.Scale;
        }
        
        protected override void Awake()
        {
            base.Awake();
            _npcName = transform.Find("Panel/NpcNameBg/NpcName").GetComponent<Text>();
            _desc = transform.Find("Panel/DescBg/TextDesc").GetComponent<Text>();
            _image = transform.Find("Panel/NpcBustBg/NpcBust/Image").GetComponent<Image>();
        }

        protected override void RegisterUIEvent() {
            base.RegisterUIEvent();
            foreach (var variable in buttonList)
            {
                var buttonName = variable.name;
                // Confirm and back behave the same, so the popup has no action besides dismissal.
                if(buttonName == "BackBtn"|| buttonName == "BtnConfirm")
                    variable.onClick.AddListener(()=>
                    {
                        Close();
                    });
            }
            
        }

        public void SetData(string npcName, string desc,string icon2)
        {
            _npcName.text = npcName;
            _desc.text = desc;  
            // A null icon name is passed on as empty so LoadSync always gets a string; the loaded
            // texture becomes the bust sprite.
            _image.sprite = resLoader.LoadSync<Texture2D>("npc", icon2 ?? "").CreateSprite();
        }
        
    }
}
