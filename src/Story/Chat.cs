/*
 * Fills the chat window from a story config: the background, the text with '|' turned into line
 * breaks, and up to three choices. A choice's value decides the outcome. A value above 0 passes:
 * it sends SetFlowerCommand with the value and opens PassWindow. A value of 0 or less opens
 * FailWindow; its retry rebuilds the same group, and its skip passes with value 1.
 */
using FindingLoveGame;
using Game.View;
using Hall;
using QFramework;
using UnityEngine;
using UnityEngine.UI;

namespace Story
{
    /// <summary>
    /// 聊天关卡（挂在 ChatWindow 根节点）：显示这一组的剧情和选项。选了值大于 0 的选项即过关，
    /// 值为 0 则失败。
    /// </summary>
    public class Chat : MonoBehaviour, IController
    {
        private ChatExtendData mData;

        public void SetData(ChatExtendData data)
        {
            mData = data;
            var story = LoadingGameConf.Instance.StoryConfigDictById[data.StoryId];
            transform.Find("Bg").GetComponent<Image>().sprite = ResLoader.Allocate().LoadSync<Texture2D>("chat_bg", data.BgIcon).CreateSprite();
            transform.Find("Panel/StoryText").GetComponent<Text>().text = story.Text.Replace('|', '\n');
            SetChoice(1, story.Choice1, story.Value1);
            SetChoice(2, story.Choice2, story.Value2);
            SetChoice(3, story.Choice3, story.Value3);
        }

        private void SetChoice(int index, string text, int value)
        {
            var choice = transform.Find("Panel/Choice" + index);
            // A choice with empty text is hidden.
            choice.gameObject.SetActive(!string.IsNullOrEmpty(text));
            choice.Find("Text").GetComponent<Text>().text = text;
            var button = choice.GetComponent<Button>();
            // SetData runs again on each retry, so old listeners are removed to keep one handler
            // per click.
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() =>
            {
                if (value > 0)
                {
                    Pass(value);
                }
                else
                {
                    Fail();
                }
            });
        }

        private void Pass(int value)
        {
            // Read before SetFlowerCommand, so it reflects the state before this pass. The lookup
            // also adds an empty chapter entry when none exists.
            var isFirstPass = !this.GetModel<IStoryModel>().GetOneChapterDict(mData.Belong.ToString()).PassPart.ContainsKey(mData.Part.ToString());
            this.SendCommand(new SetFlowerCommand(mData.Belong.ToString(), mData.Part.ToString(), value));
            var win = (PassWindow)WindowManager.Instance.OpenWindow(WindowType.PassWindow);
            win.SetData(mData, isFirstPass, value);
            // 下一关与大厅开始关卡一样：当前章节的下一组
            win.NextLevelEvent = () => this.SendCommand(new QuickGameCommand());
        }

        private void Fail()
        {
            var win = (FailWindow)WindowManager.Instance.OpenWindow(WindowType.FailWindow);
            win.AgainEvent = again =>
            {
                // A retry costs one strength.
                StrengthGOSc.Instance.changeStrenNum(-1);
                SetData(mData);
            };
            // 看完广告跳过：按最低的结果过关
            win.SkipEvent = () => Pass(1);
            win.SetData(mData.Belong, mData.Part);
        }

        IArchitecture IBelongToArchitecture.GetArchitecture()
        {
            return FindingLoveGame.FindingLoveGame.Interface;
        }
    }
}
