/*
 * Drives the job loop end to end through GameTest helpers. Saves are seeded before EnterLobby
 * loads them, frames are stepped so job ticks run, and buttons are clicked to pay rewards.
 * Assertions read the work and player models directly and check them against lobby and window
 * text. The tests cover salary and promotion, job events, offline earnings, job changes on the job
 * page, and hang-up payouts with their daily reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FindingLoveGame;
using UnityEngine;
using Utils.TimeUtils;

namespace FindingLove.Tests
{
    public class JobTests : GameTest
    {
        /// <summary>
        /// Expression-bodied, so Model is called again on every access, after EnterLobby has set
        /// the game up.
        /// </summary>
        private static IWorkModel Work => Model<IWorkModel>();

        private static int Money => Model<IPlayerBaseModel>().Money.Value;

        /// <summary>Writes a save to disk before the game loads it.</summary>
        private static void SaveBeforeLoad(string key, object value)
        {
            ES3.Save(key, value);
            // StoreCachedFile writes ES3's cached file out, so the value is in the file the game
            // reads when EnterLobby loads the save; it must run before EnterLobby, not after.
            ES3.StoreCachedFile();
        }

        /// <summary>
        /// Passing false leaves out inactive buttons, so only the event buttons currently shown
        /// under Book are counted.
        /// </summary>
        private static List<JobEvtBtnSc> EventButtons() =>
            Lobby.Find("Book").GetComponentsInChildren<JobEvtBtnSc>(false).ToList();

        [Fact]
        public void TicksPaySalaryAndPromote()
        {
            // A fixed seed makes the set of job events that appear the same on every run.
            UnityEngine.Random.InitState(7);
            EnterLobby();
            // Ten frames are enough for the first payout, and salary, experience on work ID 1 and
            // the lobby popup must all agree.
            Frames(10);
            Assert.Equal(3, Money);
            Assert.Equal(1, Work.JobExpDic["1"]);
            Assert.Equal("+3", TextOf(Lobby, "JobBtn/AddTxt"));

            Frames(120);
            // Promotion moves NowWorkID from 1 to 2 and removes the experience entry for the old
            // ID instead of keeping it.
            Assert.Equal(2, Work.NowWorkID.Value);
            Assert.False(Work.JobExpDic.ContainsKey("1"));
            Assert.True(Work.JobExpDic["2"] >= 5);
            Assert.Equal("服务员", TextOf(Lobby, "JobBtn/JobName"));
            var shown = EventButtons();
            Assert.NotEmpty(shown);
            // Both sides are sorted, so only the set of event IDs is compared and button order
            // does not matter.
            Assert.Equal(Work.JobEvtShowed.OrderBy(id => id), shown.Select(b => b.ecs.Event_ID).OrderBy(id => id));
            // Each shown event counts once toward the daily total, and that total must stay
            // between 1 and Max_Event_Limit.
            Assert.Equal(shown.Count, Work.DailyJobEvtTimes.Value);
            Assert.InRange(shown.Count, 1, TheGameUtils.Max_Event_Limit);

            // Seeds work ID 3 with 40 experience and checks the exact value the ticks leave after
            // 30 frames.
            Work.NowWorkID.Value = 3;
            Work.JobExpDic = new Dictionary<string, int> { ["3"] = 40 };
            Frames(30);
            Assert.Equal(12, Work.JobExpDic["3"]);
        }

        [Fact]
        public void JobEventsPayTheirRewards()
        {
            // Three pending events are saved, so the lobby builds one button per event when it
            // loads.
            SaveBeforeLoad("JobEvtShowed", new List<int> { 1, 2, 3 });
            EnterLobby();
            var buttons = EventButtons();
            Assert.Equal(3, buttons.Count);

            // Event 1 pays 200 through RewardBtn, event 3 grants two of goods 201 through
            // WatchAdBtn, and event 2 is dismissed with BackBtn and pays nothing.
            buttons.First(b => b.ecs.Event_ID == 1).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            var win = Open(WindowType.JobEvtWindow);
            Assert.Equal("200", TextOf(win, "Panel/RewardTxt"));
            Click(win, "Panel/RewardBtn");
            Assert.Equal(200, Money);

            buttons.First(b => b.ecs.Event_ID == 3).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Click(Open(WindowType.JobEvtWindow), "Panel/WatchAdBtn");
            Assert.Equal(2, Arch.GetSystem<IBagSystem>().GetGoodsCount(201));

            buttons.First(b => b.ecs.Event_ID == 2).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Click(Open(WindowType.JobEvtWindow), "Panel/BackBtn");
            Assert.Equal(200, Money);
            // Once all three are handled, the buttons and the saved list are both empty, so an
            // event is removed whether it was paid or dismissed.
            Assert.Empty(EventButtons());
            Assert.Empty(Work.JobEvtShowed);
        }

        [Fact]
        public void OfflineEarningsAreOfferedCappedAndPaid()
        {
            // The last-save time UT is set 10 hours back, which is past the cap, so the offer is
            // clamped to 8 × 3600 = 28800, and that same figure is paid as money.
            SaveBeforeLoad("UT", TimeHelper.ConvertDateTime(DateTime.Now.AddHours(-10)));
            EnterLobby();
            Assert.True(IsOpen(WindowType.JobOffLineWindow));
            var win = Open(WindowType.JobOffLineWindow);
            Assert.Equal("28800", TextOf(win, "Panel/RewardTxt"));
            Assert.Equal("离线最多可领取8小时", TextOf(win, "Panel/TipTxt"));
            Click(win, "Panel/RewardBtn");
            Assert.Equal(28800, Money);
            Assert.False(IsOpen(WindowType.JobOffLineWindow));

            // Opened directly and given 100 through InitData, the window pays 200 through
            // WatchAdBtn (28800 + 200 = 29000), which is twice the amount; BackBtn afterwards pays
            // nothing.
            var again = (Game.View.JobOffLineWindow)WindowManager.Instance.OpenWindow(WindowType.JobOffLineWindow);
            again.InitData(100);
            Click(again.GetRoot(), "Panel/WatchAdBtn");
            Assert.Equal(29000, Money);
            Click(Open(WindowType.JobOffLineWindow), "Panel/BackBtn");
            Assert.Equal(29000, Money);
        }

        /// <summary>Picks a job type's cell on the job page and confirms.</summary>
        private static void ChooseJob(int workId)
        {
            // JobBtn opens the job page, and the one frame lets its cells build before they are
            // searched.
            Click(Lobby, "JobBtn");
            var page = Open(WindowType.JobWindow);
            Frames(1);
            // Only active cells are searched, and First throws if no shown cell has the requested
            // WorkId.
            page.GetComponentsInChildren<JobUnlockCellSc>(false).First(c => c.WorkId == workId).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Click(page, "ConfirmBtn");
        }

        [Fact]
        public void JobPageChangesJobWhenNeedsAreMet()
        {
            EnterLobby();
            Work.NowWorkID.Value = 2; // 服务员 level 2, one tick short of level 3
            Work.JobExpDic = new Dictionary<string, int> { ["2"] = 11 };
            Click(Lobby, "JobBtn");
            var page = Open(WindowType.JobWindow);
            Frames(1);
            var cells = page.GetComponentsInChildren<JobUnlockCellSc>(false);
            // At work ID 2 the page offers cells 4 and 6, and cell 4's needs read 0/2 IQ and 0/1
            // EQ because the player has none yet.
            Assert.Equal(new[] { 4, 6 }, cells.Select(c => c.WorkId).OrderBy(id => id));
            var coder = cells.First(c => c.WorkId == 4);
            Assert.Equal("0/2", TextOf(coder.transform, "IQ/IQText"));
            Assert.Equal("0/1", TextOf(coder.transform, "EQ/EQText"));

            // Confirming while needs are unmet leaves NowWorkID at 2 but still closes the page.
            coder.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Click(page, "ConfirmBtn");
            Assert.Equal(2, Work.NowWorkID.Value);
            Assert.False(IsOpen(WindowType.JobWindow));

            // Adding 2 IQ and 1 EQ meets cell 4's needs, so the same choice now switches the job.
            Arch.GetSystem<IPlayerBaseSystem>().AddIq(2);
            Arch.GetSystem<IPlayerBaseSystem>().AddEq(1);
            ChooseJob(4);
            Assert.Equal(4, Work.NowWorkID.Value);
            Assert.Equal("程序员", TextOf(Lobby, "JobBtn/JobName"));

            // back to 服务员: the level held, with its experience, and it still promotes
            ChooseJob(1);
            Assert.Equal(2, Work.NowWorkID.Value);
            Assert.Equal(11, Work.JobExpDic["2"]);
            // The 11 experience at ID 2 survived the switch away and back, so 30 frames bring the
            // tick that promotes it to 3.
            Frames(30);
            Assert.Equal(3, Work.NowWorkID.Value);

            Click(Lobby, "JobBtn");
            Click(Open(WindowType.JobWindow), "BackButton");
            Assert.False(IsOpen(WindowType.JobWindow));
        }

        [Fact]
        public void HangUpPaysFourHoursWhileUsesRemain()
        {
            EnterLobby();
            // Two frames let the lobby refresh the hang-up red point before it is read.
            Frames(2);
            Assert.True(Find(Lobby, "HangBtn/RedPoint").gameObject.activeSelf);
            Click(Lobby, "HangBtn");
            var win = Open(WindowType.HangWindow);
            // The window shows 100 uses left; one ad pays 4 × 3600 = 14400, drops the count to 99,
            // plays the award sound and posts "+14400".
            Assert.Equal("100", TextOf(win, "Panel/TextTips/Text"));
            Click(win, "Panel/WatchAdBtn");
            Assert.Equal(4 * 3600, Money);
            Assert.Equal(99, Model<IPlayerBaseModel>().HangNumber.Value);
            Assert.True(Logged("Audio one shot getAward"));
            Assert.Equal("+14400", UIRoot.GetNoticeStation().GetComponentInChildren<UnityEngine.UI.Text>().text);

            // With uses at 0, the red point hides after a frame, and the earlier window reference
            // is clicked again: the banner is logged and money stays at 14400.
            Model<IPlayerBaseModel>().HangNumber.Value = 0;
            Frames(1);
            Assert.False(Find(Lobby, "HangBtn/RedPoint").gameObject.activeSelf);
            Click(Lobby, "HangBtn");
            Click(win, "Panel/WatchAdBtn");
            Assert.True(Logged("Banner 今日次数已用尽，明日再来吧"));
            Assert.Equal(4 * 3600, Money);
        }

        [Fact]
        public void ANewDayResetsHangUpUses()
        {
            // Three uses left and a last-save time a day old: loading counts it as a new day and
            // restores 100 uses.
            SaveBeforeLoad("HangNumber", 3);
            SaveBeforeLoad("UT", TimeHelper.ConvertDateTime(DateTime.Now.AddDays(-1)));
            EnterLobby();
            Assert.Equal(100, Model<IPlayerBaseModel>().HangNumber.Value);
        }
    }
}
