/*
 * Redeem-code dialog. It caches the input field's text child in Awake, closes on the back or
 * cancel button, and on the exchange button checks the entered text and shows a banner tip.
 */
using Base;
using FindingLoveGame;
using Hall;
using UnityEngine;
using UnityEngine.UI;

namespace Game.View
{
    public class ExchangeWindow : BaseWindow
    {
        private Text _inputText;

        public ExchangeWindow()
        {
            selfType = WindowType.ExchangeWindow;
            scenesType = ScenesType.Lobby;
            resident = false;
            resName = "ExchangeWindow";
            animType = AnimType.Scale;
        }


        protected override void Awake()
        {
            base.Awake();
            // The path is fixed to the prefab layout. Exchange reads this Text child, which is the
            // InputField's displayed text, not the InputField's own value.
            _inputText = transform.Find("Panel/InputField/Text").GetComponent<Text>();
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
                    case "CancelBtn":
                        button.onClick.AddListener(() =>
                        {
                            Close();
                        });
                        break;
                    case "ExchangeBtn":
                        button.onClick.AddListener(() =>
                        {
                            Exchange();
                        });
                        break;
                }
            }
        }

        private void Exchange()
        {
            // An empty entry only shows the empty-code tip and leaves the field as it is.
            if (_inputText.text == string.Empty)
            {
                Debug.Log("空的兑换码");
                CommonUI.Instance.ShowBannerTips("空的兑换码");
            }
            else
            {
                Debug.Log("兑换码无效");
                CommonUI.Instance.ShowBannerTips("兑换码无效");
                // The entry is cleared through the parent InputField, which also updates the Text
                // child read above. The next press with no new typing therefore takes the empty
                // branch.
                _inputText.transform.parent.GetComponent<InputField>().text = string.Empty;
            }
        }
    }
}
