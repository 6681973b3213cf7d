/*
 * Plays the story levels through the lobby's quick-game button and the chat, pass and fail
 * windows. It checks stamina cost, ad prompts, rewards, stars and chapter progress. Choice1 in the
 * chat passes a part and Choice2 fails it, as shown by which window opens next. Stories 11 to 13
 * are chapter 1's parts and 22 is reached as chapter 2's second part, each matched against the
 * chat text through StoryText. Model setters jump to chosen chapters and parts to reach the edge
 * cases.
 */
using System.Linq;
using FindingLoveGame;
using Hall;
using UnityEngine;

namespace FindingLove.Tests
{
    public class LevelTests : GameTest
    {
        private static IPlayerBaseSystem Player => Arch.GetSystem<IPlayerBaseSystem>();

        /// <summary>
        /// Config text marks line breaks with '|' while the chat shows real newlines, so the
        /// expected text is converted the same way before comparing.
        /// </summary>
        private static string StoryText(int storyId) => LoadingGameConf.Instance.StoryConfigDictById[storyId].Text.Replace('|', '\n');

        /// <summary>
        /// A star counts as lit when the first child under Reward/Star/N is active.
        /// </summary>
        private static bool StarOn(Transform pass, int star) => Find(pass, $"Reward/Star/{star}").GetChild(0).gameObject.activeSelf;

        [Fact]
        public void QuickGameSpendsStaminaAndOpensTheChaptersNextGroup()
        {
            EnterLobby();
            Click(Lobby, "QuickGameBtn");
            // One quick game leaves 2 stamina, counts one run toward full-video ads, and opens
            // story 11 in the chat.
            Assert.Equal(2, Player.GetStrength());
            Assert.Equal("2", TextOf(Lobby, "Strength/Num"));
            Assert.Equal(1, Model<IPlayerBaseModel>().FullVideoAdNumber.Value);
            Assert.Equal(StoryText(11), TextOf(Open(WindowType.ChatWindow), "Panel/StoryText"));

            // At 0 stamina the button opens the stamina ad window instead of the chat.
            Player.AddStrength(-2);
            WindowManager.Instance.CloseWindow(WindowType.ChatWindow);
            Click(Lobby, "QuickGameBtn");
            Assert.True(IsOpen(WindowType.WatchAdWindow));
            Assert.False(IsOpen(WindowType.ChatWindow));
            Assert.Equal(0, Player.GetStrength());

            // no full ad in the first three counted runs, then up to 30 %
            Player.AddStrength(40);
            // The fixed seed keeps the count of "Ad full video" lines stable over the 40 runs, and
            // the 40 stamina added above pays for all of them.
            UnityEngine.Random.InitState(3);
            for (var i = 0; i < 40; i++) Click(Lobby, "QuickGameBtn");
            var ads = Host.Log.Count(line => line == "Ad full video");
            Assert.InRange(ads, 5, 20);
        }

        [Fact]
        public void PassingPartsRewardsAndOpensTheNextChapter()
        {
            EnterLobby();
            Player.AddStrength(10);
            Click(Lobby, "QuickGameBtn");
            var chat = Open(WindowType.ChatWindow);
            Click(chat, "Panel/Choice1");
            var pass = Open(WindowType.PassWindow);
            // A first pass lights stars 1 and 2 and pays 720 money, goods 201 and 301, buff 1001
            // and 1 EQ; the ad then adds 5 × 1440 = 7200 (7920 in all) and lights star 3.
            Assert.True(StarOn(pass, 1) && StarOn(pass, 2) && !StarOn(pass, 3));
            Assert.Equal(720, Model<IPlayerBaseModel>().Money.Value);
            Assert.Equal(1, Arch.GetSystem<IBagSystem>().GetGoodsCount(201));
            Assert.Equal(2, Arch.GetSystem<IBagSystem>().GetGoodsCount(301));
            Assert.Equal(86400, Model<IBuffModel>().GetBuffAddition(1001));
            Assert.Equal(1, Player.GetEq());

            Click(pass, "WatchAdBtn");
            Assert.Equal(720 + 5 * 1440, Model<IPlayerBaseModel>().Money.Value);
            Assert.True(StarOn(pass, 3));

            // NextBtn loads the next part's story into the same chat window without reopening it.
            Click(pass, "NextBtn");
            Assert.Equal(StoryText(12), TextOf(chat, "Panel/StoryText"));
            Click(chat, "Panel/Choice1");
            Click(Open(WindowType.PassWindow), "NextBtn");
            Assert.Equal(StoryText(13), TextOf(chat, "Panel/StoryText"));
            Click(chat, "Panel/Choice1");
            pass = Open(WindowType.PassWindow);
            // On story 13, chapter 1's last part, NextBtn reads "下一章节" and the chapter index has
            // already moved to 2.
            Assert.Equal("下一章节", TextOf(pass, "NextBtn/Text"));
            Assert.Equal(2, Model<IStoryModel>().GetChapterIndex());

            Click(pass, "NextBtn");
            Click(chat, "Panel/Choice1");
            pass = Open(WindowType.PassWindow);
            Assert.NotEqual("下一章节", TextOf(pass, "NextBtn/Text")); // not a chapter's last part
            Click(pass, "NextBtn");
            Assert.Equal(StoryText(22), TextOf(chat, "Panel/StoryText"));
            Click(chat, "Panel/Choice1");
            pass = Open(WindowType.PassWindow);
            // On chapter 2's last part the next chapter is locked, so NextBtn cannot be clicked
            // and the index stays at 2.
            Assert.False(Find(pass, "NextBtn").GetComponent<UnityEngine.UI.Button>().interactable); // chapter 3 needs level 99
            Assert.Equal(2, Model<IStoryModel>().GetChapterIndex());

            Click(pass, "HomeBtn");
            Assert.False(IsOpen(WindowType.PassWindow) || IsOpen(WindowType.ChatWindow));

            // a replayed group grants the money alone, and the window is new: the win sound again
            Model<IStoryModel>().SetChapterIndex(1);
            Model<IStoryModel>().SetOneChapterIndex("1", "1");
            // The log is cleared so the win sound checked below must come from this newly opened
            // pass window.
            Host.Log.Clear();
            Click(Lobby, "QuickGameBtn");
            Click(Open(WindowType.ChatWindow), "Panel/Choice1");
            pass = Open(WindowType.PassWindow);
            Assert.True(Find(pass, "Reward/Cells/Cell1").gameObject.activeSelf);
            Assert.False(Find(pass, "Reward/Cells/Cell2").gameObject.activeSelf);
            Assert.NotEqual("下一章节", TextOf(pass, "NextBtn/Text"));
            Assert.True(Logged("Audio one shot win"));
        }

        [Fact]
        public void FailingPlaysAgainSkipsOrGoesHome()
        {
            EnterLobby();
            Click(Lobby, "QuickGameBtn");
            var chat = Open(WindowType.ChatWindow);
            Click(chat, "Panel/Choice2");
            // ResetBtn replays the same part in the same chat and costs one stamina, taking it
            // from 2 to 1.
            Click(Open(WindowType.FailWindow), "ResetBtn");
            Assert.False(IsOpen(WindowType.FailWindow));
            Assert.Equal(1, Player.GetStrength());
            Assert.Equal(StoryText(11), TextOf(chat, "Panel/StoryText"));

            Click(chat, "Panel/Choice2");
            // Skipping a failed part opens the pass window with one star and records part 1 of
            // chapter 1 as passed with 1.
            Click(Open(WindowType.FailWindow), "SkipBtn");
            var pass = Open(WindowType.PassWindow);
            Assert.True(StarOn(pass, 1) && !StarOn(pass, 2));
            Assert.Equal(1, Model<IStoryModel>().GetOneChapterDict("1").PassPart["1"]);
            Click(pass, "HomeBtn");

            // the last part of the last chapter has nothing to skip to
            Model<IStoryModel>().SetChapterIndex(3);
            Model<IStoryModel>().SetOneChapterIndex("3", "2");
            // One stamina is added so the quick game can start; part 2 of chapter 3 is the last,
            // so SkipBtn is hidden, and BackHomeBtn closes both windows.
            Player.AddStrength(1);
            Click(Lobby, "QuickGameBtn");
            Click(Open(WindowType.ChatWindow), "Panel/Choice2");
            var fail = Open(WindowType.FailWindow);
            Assert.False(Find(fail, "SkipBtn").gameObject.activeSelf);
            Click(fail, "BackHomeBtn");
            Assert.False(IsOpen(WindowType.FailWindow) || IsOpen(WindowType.ChatWindow));

            // a new FailWindow: the skip shows again on a part that is not last, the fail sound plays again
            Model<IStoryModel>().SetOneChapterIndex("3", "1");
            Player.AddStrength(1);
            // The log is cleared so the fail sound must come from this new FailWindow.
            Host.Log.Clear();
            Click(Lobby, "QuickGameBtn");
            Click(Open(WindowType.ChatWindow), "Panel/Choice2");
            Assert.True(Find(Open(WindowType.FailWindow), "SkipBtn").gameObject.activeSelf);
            Assert.True(Logged("Audio one shot fail"));
        }
    }
}
