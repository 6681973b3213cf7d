/*
 * Tests the lobby's side windows one at a time: settings and the sound switch, timed amphitheater
 * events, redeem codes, screenshots and sharing, chapter and level pages, stamina bought by ad,
 * the NPC book, the two furniture books and the tips dialog. Each test opens windows through lobby
 * buttons or WindowManager and clicks their children by path. It then reads models, the bag and
 * ES3, or checks lines the host logged for audio, banners, URLs and shares. Several tests reopen a
 * window to check that what it shows is rebuilt, not duplicated or left stale.
 */
using System.IO;
using FindingLoveGame;
using Game.Ctrl.Cell;
using Hall;
using UnityEngine;
using UnityEngine.UI;

namespace FindingLove.Tests
{
    public class LobbyWindowTests : GameTest
    {
        [Fact]
        public void SoundFollowsTheSwitchesThatSettingsToggle()
        {
            EnterLobby();
            // Entering the lobby starts the background music looping at full volume, and sound
            // effects play while the switch is on.
            Assert.True(Logged("Audio play music_bg loop=True volume=1"));
            Arch.SendCommand(new PlaySoundCommand(SoundType.WinSound));
            Assert.True(Logged("Audio one shot win"));

            Click(Lobby, "SettingBtn");
            var setting = Open(WindowType.SettingWindow);
            Click(setting, "Panel/Box/Sound/SoundBtn");
            // The log is cleared after SoundBtn, so a win sound sent now must leave no one-shot
            // line if the switch took effect at once.
            Host.Log.Clear();
            Arch.SendCommand(new PlaySoundCommand(SoundType.WinSound));
            Assert.False(Logged("Audio one shot"));
            Click(setting, "Panel/BackBtn");
            // By the time BackBtn has closed the window, the switch is stored as SFXSwitch 0; the
            // default of 1 means a missing key would fail the check.
            Assert.Equal(0, ES3.Load("SFXSwitch", 1));
            Click(Lobby, "SettingBtn");
            setting = Open(WindowType.SettingWindow);
            // When reopened, the window shows the off icon SoundOnOff1, so it reads the stored
            // switch.
            Assert.True(Find(setting, "Panel/Box/Sound/SoundBtn/SoundOnOff1").gameObject.activeSelf);

            // CDKBtn opens the exchange window, and the privacy and user buttons each open their
            // URL constant.
            Click(setting, "Panel/CDKBtn");
            Assert.True(IsOpen(WindowType.ExchangeWindow));
            Click(setting, "Panel/PrivacyBtn");
            Click(setting, "Panel/UserBtn");
            Assert.True(Logged("OpenURL " + TheGameUtils.GAME_PRIVACY_URL));
            Assert.True(Logged("OpenURL " + TheGameUtils.USER_AGREEMENT_URL));
        }

        [Fact]
        public void SmallAmphitheaterRunsEachFrameAfterLogin()
        {
            EnterLobby();
            var shows = new System.Collections.Generic.List<int>();
            // The listeners are registered only after login, so only events raised from then on
            // are caught; Over events add Id and Spawn events add Info.Id.
            Arch.RegisterEvent<SmallAmphitheaterOverEvent>(e => shows.Add(e.Id));
            Arch.RegisterEvent<SpawnSmallAmphitheaterEvent>(e => shows.Add(e.Info.Id));
            // Over 601 frames exactly two of these events arrive, with IDs 1 and then 2, in that
            // order.
            Frames(601);
            Assert.Equal(new[] { 1, 2 }, shows);
        }

        [Fact]
        public void RedeemCodesAreRefused()
        {
            // No lobby is needed here. An empty code gives one banner, any code gives "兑换码无效", and
            // the input is cleared after the refusal.
            var win = Open(WindowType.ExchangeWindow);
            Click(win, "Panel/ExchangeBtn");
            Assert.True(Logged("Banner 空的兑换码"));
            Find(win, "Panel/InputField").GetComponent<InputField>().text = "ABC123";
            Click(win, "Panel/ExchangeBtn");
            Assert.True(Logged("Banner 兑换码无效"));
            Assert.Equal("", TextOf(win, "Panel/InputField/Text"));
        }

        [Fact]
        public void ScreenshotIsTakenAndShared()
        {
            EnterLobby();
            // Space takes a screenshot, and the win sound plays within the next frame.
            Host.PressKey(KeyCode.Space);
            Frames(1);
            Assert.True(Logged("Audio one shot win"));

            Click(Lobby, "ShareBtn");
            // The file must start with the PNG signature. IHDR stores width at bytes 16–19 and
            // height at 20–23, big-endian, so reading only the low two bytes is enough for sizes
            // under 65536: 0x01, 0x68 gives 360 wide, and the height is 640.
            var png = File.ReadAllBytes(TheGameUtils.SCREEN_SHOT_URL);
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png[..4]);
            Assert.Equal(360, png[18] << 8 | png[19]);
            Assert.Equal(640, png[22] << 8 | png[23]);
            // The share window shows the same shot at its full width of 360.
            var share = Open(WindowType.ShareImgWin);
            Assert.Equal(360, Find(share, "Panel/Img").GetComponent<Image>().sprite.texture.width);
            // ShareImg is logged as soon as the button is clicked, while the success banner only
            // appears after frames pass: it is absent at first and present after 12.
            Click(share, "Panel/ShareBtn");
            Assert.True(Logged("ShareImg(" + TheGameUtils.SCREEN_SHOT_URL + ")"));
            Assert.False(Logged("Banner 分享成功"));
            Frames(12);
            Assert.True(Logged("Banner 分享成功"));

            // The iOS share command logs a native share of the same path.
            Arch.SendCommand(new ShareImageToIOS(TheGameUtils.SCREEN_SHOT_URL));
            Assert.True(Logged("NativeShare " + TheGameUtils.SCREEN_SHOT_URL));
        }

        [Fact]
        public void ChapterAndLevelPagesOpenAndClose()
        {
            EnterLobby();
            Click(Lobby, "ChooseLvlBtn");
            var chapter = Open(WindowType.ChapterWindow);
            // AddStrength on the chapter page opens the stamina ad window on top of it.
            Click(chapter, "AddStrength");
            Assert.True(IsOpen(WindowType.WatchAdWindow));
            Click(chapter, "BackBtn");
            Assert.False(IsOpen(WindowType.ChapterWindow));
            // After the chapter page closes, the red point on its lobby button is on.
            Assert.True(Find(Lobby, "ChooseLvlBtn/RedPoint").gameObject.activeSelf);

            Click(Lobby, "LevelBtn");
            Click(Open(WindowType.LevelWindow), "BackBtn");
            Assert.False(IsOpen(WindowType.LevelWindow));
        }

        [Fact]
        public void WatchingAnAdBuysStamina()
        {
            EnterLobby();
            var win = Open(WindowType.WatchAdWindow);
            // The window offers +5, and 13 stamina after watching means the ad added exactly that
            // and counted one daily purchase.
            Assert.Equal("+5体力", TextOf(win, "Panel/Box/TextAdd"));
            Click(win, "Panel/WatchAdBtn");
            Assert.Equal(13, Arch.GetSystem<IPlayerBaseSystem>().GetStrength());
            Assert.Equal("13", TextOf(Lobby, "Strength/Num"));
            Assert.Equal(1, Model<IPlayerBaseModel>().DailyBuyStrenTimes.Value);
            Assert.False(IsOpen(WindowType.WatchAdWindow));

            // At MAX_BUY_STREN_TIME the Discount mark hides but the ad still adds 5 (13 to 18);
            // the window reference from the first open keeps working after the reopen.
            Model<IPlayerBaseModel>().DailyBuyStrenTimes.Value = TheGameUtils.MAX_BUY_STREN_TIME;
            Open(WindowType.WatchAdWindow);
            Assert.False(Find(win, "Panel/Box/TextAdd/Discount").gameObject.activeSelf);
            Click(win, "Panel/WatchAdBtn");
            Assert.Equal(18, Arch.GetSystem<IPlayerBaseSystem>().GetStrength());
        }

        [Fact]
        public void NpcBookUnlocksAnNpcWithEnoughItems()
        {
            EnterLobby();
            // NPC 1's config gives the name, the required item and count, and the FbId the unlock
            // must open.
            var npc = LoadingGameConf.Instance.GetNpcConfigDict()[1];
            var bag = Arch.GetSystem<IBagSystem>();
            Click(Lobby, "NpcBtn");
            // Cells are named by NPC ID under the scroll content, and a cell's click opens the
            // detail window.
            var cell = Find(Open(WindowType.NpcCollectionWindow), "SafeArea/Scroll View/Viewport/Content/1");
            Assert.Equal(npc.Name, TextOf(cell, "Name"));
            cell.GetComponent<Button>().onClick.Invoke();
            var detail = Open(WindowType.NpcDetailWindow);
            // Progress reads held/required and starts at 0 because the bag holds none of the item.
            Assert.Equal("0/" + npc.CallreqItemCount, TextOf(detail, "Panel/Progress/ProgressText"));
            Click(detail, "Panel/BackBtn");

            // Adding exactly the required count switches the button to "解锁". Confirming uses up
            // all of them, sets NPC status 1, and adds the FbId to the unlocked list and to red
            // list 4.
            bag.AddGoods(npc.CallreqItem, npc.CallreqItemCount);
            cell.GetComponent<Button>().onClick.Invoke();
            detail = Open(WindowType.NpcDetailWindow);
            Assert.Equal("解锁", TextOf(detail, "Panel/BtnConfirm/Text"));
            Click(detail, "Panel/BtnConfirm");
            Assert.Equal(0, bag.GetGoodsCount(npc.CallreqItem));
            Assert.Equal(1, Model<INpcModel>().GetNpcStatus("1"));
            Assert.Contains(npc.FbId, Model<IStoryModel>().UnlockFbIds);
            Assert.Contains(npc.FbId, Model<IStoryModel>().GetOneRedListData(4));
            Assert.Equal(npc.Name, TextOf(Open(WindowType.NpcUnlockWindow), "Panel/NpcNameBg/NpcName"));
        }

        [Fact]
        public void SmallFurnitureBookListsHeldBuffsWithPlacedGuides()
        {
            EnterLobby();
            // Grants furniture 101 through the pass reward command, so its buff is held when the
            // book opens.
            Arch.SendCommand(new PassAddRewardCommand(1, 101, 1));
            Click(Lobby, "SmallFurnitureBtn");
            Click(Open(WindowType.SmallFurnitureCollectionWindow), "Panel/BackBtn");
            // Closing and reopening must not add a second cell for the same furniture.
            Click(Lobby, "SmallFurnitureBtn"); // reopened, it lists each one once
            var cells = Find(Open(WindowType.SmallFurnitureCollectionWindow), "Panel/Scroll View/Viewport/Content")
                .GetComponentsInChildren<SmallFurnitureCell>(false);
            Assert.Single(cells); // 102 shares the buff, but its guide furniture is not placed
            cells[0].GetComponent<Button>().onClick.Invoke();
            var detail = Open(WindowType.SmallFurnitureDetailWindow);
            var furniture = Model<IReadOnlySmallFurnitureModel>().SmallFurnitureDictById[101];
            Assert.Equal(furniture.Name, TextOf(detail, "Panel/NpcNameBg/NpcName"));
            Assert.Equal(furniture.BuffDesc, TextOf(detail, "Panel/BuffBg/BuffText"));
            Assert.Equal(furniture.Desc, TextOf(detail, "Panel/DescBg/DescText"));
        }

        [Fact]
        public void SpecialFurnitureIsCompoundedAndUpgradedToMax()
        {
            EnterLobby();
            var bag = Arch.GetSystem<IBagSystem>();
            Click(Lobby, "SpecialFurnitureBtn");
            Click(Open(WindowType.SpecialFurnitureCollectionWindow), "SafeArea/BackBtn");
            Click(Lobby, "SpecialFurnitureBtn"); // reopened, a cell per suite still
            var cells = Find(Open(WindowType.SpecialFurnitureCollectionWindow), "SafeArea/Scroll View/Viewport/Content")
                .GetComponentsInChildren<SpecialFurnitureCell>(false);
            // Exactly two suite cells, and the first one is the suite the system stores as "Bed".
            Assert.Equal(2, cells.Length);
            var bed = cells[0].GetComponent<Button>();
            bed.onClick.Invoke();
            var detail = Open(WindowType.SpecialFurnitureDetailWindow);
            Assert.Equal("1级", TextOf(detail, "Panel/NpcNameBg/GradeText"));
            // The compound progress starts at 0/5 and CompoundBtn stays hidden until enough is
            // held; the ad grants exactly 5 of goods 301.
            Assert.Equal("0/5", TextOf(detail, "Panel/Progress/ProgressText"));
            Assert.False(Find(detail, "Panel/CompoundBtn").gameObject.activeSelf);
            Click(detail, "Panel/WatchAdBtn");
            Assert.Equal(5, bag.GetGoodsCount(301));

            bed.onClick.Invoke();
            detail = Open(WindowType.SpecialFurnitureDetailWindow);
            // Compounding uses all 5, marks the bed unlocked, sets buff 1001 to 86400 and opens
            // the unlock window.
            Click(detail, "Panel/CompoundBtn");
            Assert.Equal(0, bag.GetGoodsCount(301));
            Assert.Equal(1, Arch.GetSystem<ISpecialFurnitureSystem>().GetSingleSpecialFurnitureData("Bed").UnClock);
            Assert.Equal(86400, Model<IBuffModel>().GetBuffAddition(1001));
            Assert.True(IsOpen(WindowType.SpecialFurnitureUnlockWindow));

            // Trace: with none left the upgrade is refused; after adding 15, level 1→2 costs 5,
            // leaving 10, shown as 10/10 for the next step; 2→3 costs those 10, leaving 0; a
            // fourth click hits the max banner.
            Click(detail, "Panel/UpBtn");
            Assert.True(Logged("Banner 材料不足"));
            bag.AddGoods(301, 15);
            Click(detail, "Panel/UpBtn");
            Assert.Equal("2级", TextOf(detail, "Panel/NpcNameBg/GradeText"));
            Assert.Equal("10/10", TextOf(detail, "Panel/Progress/ProgressText"));
            Assert.Equal(2 * 86400, Model<IBuffModel>().GetBuffAddition(1001));
            Click(detail, "Panel/UpBtn");
            Assert.Equal("3级", TextOf(detail, "Panel/NpcNameBg/GradeText"));
            Assert.Equal(0, bag.GetGoodsCount(301));
            Click(detail, "Panel/UpBtn");
            Assert.True(Logged("Banner 已经处于max"));

            // a level-1 suite after a max one can be upgraded
            Click(detail, "Panel/BackBtn");
            // The second suite, compounded from 8 of goods 302, can still be upgraded, so the max
            // state of the first suite does not carry over to it.
            bag.AddGoods(302, 8);
            cells[1].GetComponent<Button>().onClick.Invoke();
            detail = Open(WindowType.SpecialFurnitureDetailWindow);
            Click(detail, "Panel/CompoundBtn");
            Assert.True(Find(detail, "Panel/UpBtn").GetComponent<Button>().interactable);
            Click(detail, "Panel/UpBtn");
            Assert.Equal("2级", TextOf(detail, "Panel/NpcNameBg/GradeText"));
        }

        [Fact]
        public void TipsCloseOrRunTheirActionOnce()
        {
            // With a null action, Confirm simply closes the tip.
            WindowManager.Instance.ShowTips("提示", "内容", null);
            var tips = Open(WindowType.TipsWindow);
            Assert.Equal("提示", TextOf(tips, "Panel/Title"));
            Assert.Equal("内容", TextOf(tips, "Panel/Msg"));
            Click(tips, "Panel/Confirm");
            Assert.False(IsOpen(WindowType.TipsWindow));

            var runs = 0;
            // An action runs once even if Confirm is clicked twice on the same tip.
            WindowManager.Instance.ShowTips("提示", "再来", () => runs++);
            Click(tips, "Panel/Confirm");
            Click(tips, "Panel/Confirm");
            Assert.Equal(1, runs);

            // Confirm still answers after an action has run: each tip runs its own action once
            var second = 0;
            // A new tip with its own action runs only that action, and the earlier counter stays
            // at 1.
            WindowManager.Instance.ShowTips("提示", "又来", () => second++);
            Click(tips, "Panel/Confirm");
            Assert.Equal((1, 1), (runs, second));
            // A later tip with no action still closes, so no earlier action is left attached to
            // Confirm.
            WindowManager.Instance.ShowTips("提示", "内容", null);
            Click(tips, "Panel/Confirm");
            Assert.False(IsOpen(WindowType.TipsWindow));
        }
    }
}
