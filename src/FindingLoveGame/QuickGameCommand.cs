/*
 * Starts a chapter level from the story model's current position. It picks the group config to
 * play, spends one strength, may show a full-screen ad, and opens the chat window with that
 * group's data. The group config is copied field by field into ChatExtendData before any strength
 * check, so an early return discards the copy.
 */
using Common;
using Game.View;
using Hall;
using QFramework;
using Story;
using UnityEngine;

namespace FindingLoveGame
{
    public class QuickGameCommand : QFramework.AbstractCommand
    {
        private int _fullAdNumber = 0;

        protected override void OnExecute()
        {
            var chapterDataDict = this.GetModel<IStoryModel>().GetChapterDataDict();
            var chapterIndex = this.GetModel<IStoryModel>().GetChapterIndex();
            var jumpTo = 1;

            // With no saved chapter data, jumpTo stays 1; otherwise the saved JumpTo for the
            // current chapter is used.
            if (chapterDataDict.Keys.Count != 0)
            {
                jumpTo = chapterDataDict[chapterIndex.ToString()].JumpTo; //记录关联数据存档
            }
            // JumpTo counts from 1 and the group list from 0, so JumpTo 3 selects element 2.
            GroupConfig tmpGroup =
                LoadingChapterConf.Instance.GroupConfigDictById[chapterIndex][jumpTo - 1]; //反过来减1

            ChatExtendData chatExtendData = new ChatExtendData
            {
                Belong = tmpGroup.Belong,
                Part = tmpGroup.Part,
                BgIcon = tmpGroup.BgIcon,
                StoryId = tmpGroup.StoryId,
                BasicItemId = tmpGroup.BasicItemId,
                BasicItemNum = tmpGroup.BasicItemNum,
                ItemId1 = tmpGroup.ItemId1,
                ItemId2 = tmpGroup.ItemId2,
                ItemId3 = tmpGroup.ItemId3,
                ItemId4 = tmpGroup.ItemId4,
                ItemId5 = tmpGroup.ItemId5,
                ItemNum1 = tmpGroup.ItemNum1,
                ItemNum2 = tmpGroup.ItemNum2,
                ItemNum3 = tmpGroup.ItemNum3,
                ItemNum4 = tmpGroup.ItemNum4,
                ItemNum5 = tmpGroup.ItemNum5,
                Target = tmpGroup.Target,
                WinDesc = tmpGroup.WinDesc,
                LoseDesc = tmpGroup.LoseDesc,
            };

            // When the strength widget exists and refuses to subtract one, the ad window opens
            // instead and the level is not started.
            if (StrengthGOSc.Instance != null)
            {
                if (!StrengthGOSc.Instance.changeStrenNum(-1))
                {
                    WindowManager.Instance.OpenWindow(WindowType.WatchAdWindow);
                    return;
                }
            }
            
            if (this.GetSystem<IPlayerBaseSystem>().GetStrength() >= 1)
            {
                //初始闯关次数记录，即第一次闯关为1
                this.GetSystem<IPlayerBaseSystem>().FullAdNumber(1);

                //累计看成功闯1关小于3关时则不发广告，用于控制玩家前三次闯关不受广告影响
                _fullAdNumber = this.GetModel<IPlayerBaseModel>().FullVideoAdNumber.Value;
                // Random.Range with int arguments returns a value from 0 to 99.
                var r = UnityEngine.Random.Range(0, 100);
                int probability;

                // No ads are shown through count 3. Above that, the chance is 5 points per count
                // over 3, plus 5: count 5 gives 15, and count 8 or more is capped at 30.
                if (_fullAdNumber > 3)
                {
                    probability = (_fullAdNumber - 3) * 5 + 5;
                }
                else
                {
                    probability = 0;
                }

                if (probability > 30)
                {
                    probability = 30;
                }

                // The ad shows when r is below probability, so probability 15 hits for r from 0 to
                // 14, a 15% chance.
                if (probability > r)
                {
                    this.GetSystem<IADSystem>().ShowFullVideoAd(null);
                }
            }

            if (WindowManager.Instance.OpenWindow(WindowType.ChatWindow) is ChatWindow chatWindow)
            {
                chatWindow.GetRoot().GetComponent<Chat>().SetData(chatExtendData);
            }
        }
    }
}
