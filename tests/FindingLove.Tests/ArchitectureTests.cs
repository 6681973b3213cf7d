/*
 * Tests the game's architecture through commands, systems and models. Each test sends commands
 * with Arch.SendCommand or calls systems and models directly. It then asserts on model values and
 * on the exact order in which registered event listeners fire. The base class sets up a fresh
 * architecture, data folder and config tables for each test, so running totals such as hearts
 * depend only on what the test itself does. The last test writes through the systems and flushes
 * the ES3 cache to disk. It then reloads the file and runs InitData again, so each value it checks
 * must have come back through the save file.
 */
using System.Collections.Generic;
using FindingLoveGame;
using QFramework;
using TheGame = FindingLoveGame.FindingLoveGame;

namespace FindingLove.Tests
{
    public class ArchitectureTests : GameTest
    {
        [Fact]
        public void SetFlowerCommandRatesPartResults()
        {
            var story = Model<IStoryModel>();
            var player = Arch.GetSystem<IPlayerBaseSystem>();

            Arch.SendCommand(new SetFlowerCommand("1", "1", 1));   // first result 1: one heart
            Arch.SendCommand(new SetFlowerCommand("1", "2", 3));   // first result 3: two hearts and EQ
            Assert.Equal(3, story.CollectHeart.Value);
            // Index is 2 once parts "1" and "2" each have a result, and the final assertion shows
            // that re-rating part "1" later does not raise it.
            Assert.Equal(2, story.GetOneChapterDict("1").Index);
            Assert.Equal(1, player.GetEq());

            Arch.SendCommand(new SetFlowerCommand("1", "1", 4));   // upgrade from 1: new value, one heart, IQ
            Assert.Equal(4, story.GetOneChapterDict("1").PassPart["1"]);
            Assert.Equal(1, player.GetIq());

            Arch.SendCommand(new SetFlowerCommand("1", "2", 4));   // another result: mixed, 6
            Assert.Equal(6, story.GetOneChapterDict("1").PassPart["2"]);
            Assert.Equal(5, story.CollectHeart.Value);

            Arch.SendCommand(new SetFlowerCommand("1", "2", 5));   // 6 stays 6, nothing more
            Assert.Equal(5, story.CollectHeart.Value);

            Arch.SendCommand(new SetFlowerCommand("1", "1", -99)); // forced from 4: mixed and forced, a heart each
            Assert.Equal(6, story.GetOneChapterDict("1").PassPart["1"]);
            // Hearts go from 5 to 7, one for the mixed result and one for the forcing. RandomPass
            // is then expected to hold 6, the same value part "1" now has.
            Assert.Equal(7, story.CollectHeart.Value);
            Assert.Equal(6, story.RandomPass.Value);
            Assert.Equal(2, story.GetOneChapterDict("1").Index);
        }

        [Fact]
        public void PassAddRewardCommandGrantsEachType()
        {
            var events = new List<string>();
            Arch.RegisterEvent<InitTwoDEvent>(e => events.Add("2d"));
            Arch.RegisterEvent<UpdateFurnitureBuffToDiscountEvent>(e => events.Add("discount"));
            Arch.RegisterEvent<UpdateBookRedPointEvent>(e => events.Add("book"));
            var small = Model<IReadOnlySmallFurnitureModel>().SmallFurnitureDictById;
            // Takes the first small furniture the model holds, so the model needs at least one
            // piece or the indexing throws; the buff expected below comes from that piece's own
            // BuffId and BuffValue.
            var furniture = new List<Common.SmallFurniture>(small.Values)[0];
            var bag = Arch.GetSystem<IBagSystem>();
            var story = Model<IStoryModel>();

            Arch.SendCommand(new PassAddRewardCommand(1, furniture.Id, 1));
            Assert.Equal(furniture.BuffValue, Model<IBuffModel>().GetBuffAddition(furniture.BuffId));
            // Compared as an exact sequence, so reordering the events the furniture reward raises
            // fails this test, not only dropping one.
            Assert.Equal(new[] { "2d", "discount", "book" }, events);
            Assert.Contains(furniture.Id, story.GetOneRedListData(3));

            // Goods are added by the given count and their ids are expected in red lists 1 and 2,
            // one list per type.
            Arch.SendCommand(new PassAddRewardCommand(2, 201, 3));
            Arch.SendCommand(new PassAddRewardCommand(3, 301, 4));
            Assert.Equal(3, bag.GetGoodsCount(201));
            Assert.Equal(4, bag.GetGoodsCount(301));
            Assert.Contains(201, story.GetOneRedListData(1));
            Assert.Contains(301, story.GetOneRedListData(2));

            // Clearing the list first means the emptiness check covers only the money reward,
            // which must raise none of the listeners registered above.
            events.Clear();
            Arch.SendCommand(new PassAddRewardCommand(4, 10000, 250));
            Assert.Equal(250, Model<IPlayerBaseModel>().Money.Value);
            Assert.Empty(events);
        }

        [Fact]
        public void EventCommandsReachListeners()
        {
            // Every listener appends to one list, and no frame is stepped before the assertion.
            // The final equality therefore checks that each command raised its event at once, in
            // send order, carrying the value given to its command.
            var got = new List<object>();
            Arch.RegisterEvent<SmallAmphitheaterLeaveEvent>(e => got.Add(e.Id));
            Arch.RegisterEvent<SmallAmphitheaterOverEvent>(e => got.Add(e.Id));
            Arch.RegisterEvent<SpawnCarryAnimEvent>(e => got.Add(e.obj.Furniture));
            Arch.RegisterEvent<UnlockNormalFurnitureEvent>(e => got.Add(e.FurnitureName));
            Arch.RegisterEvent<UnlockSpecialFurnitureEvent>(e => got.Add(e.FurnitureName));
            Arch.RegisterEvent<UpdateBookRedPointEvent>(e => got.Add(e.Value));
            Arch.RegisterEvent<UpdateFurnitureBuffToDiscountEvent>(e => got.Add("discount"));
            Arch.RegisterEvent<UpdateProfessionPhotoEvent>(e => got.Add("photo"));
            Arch.RegisterEvent<PlayBGMusicEvent>(e => got.Add("bgm"));
            Arch.RegisterEvent<InitTwoDEvent>(e => got.Add("2d"));

            Arch.SendCommand(new SmallAmphitheaterLeaveCommand(7, UnityEngine.Vector3.one));
            Arch.SendCommand(new SmallAmphitheaterOverCommand(8));
            // The second argument is null here, and the listener reads only the furniture name
            // carried in the third argument's event object.
            Arch.SendCommand(new SpawnCarryAnimCommand(UnityEngine.Vector3.zero, null, new NormalFurnitureLevelEvent { Furniture = "Sofa" }));
            Arch.SendCommand(new UnlockNormalFurnitureCommand("Desk"));
            Arch.SendCommand(new UnlockSpecialFurnitureCommand("Bed"));
            Arch.SendCommand(new UpdateBookRedPointCommand(2));
            Arch.SendCommand<UpdateFurnitureBuffToDiscountCommand>();
            Arch.SendCommand<UpdateProfessionPhotoCommand>();
            Arch.SendCommand<PlayBGMusicCommand>();
            Arch.SendCommand<InitTwoDCommand>();

            Assert.Equal(new object[] { 7, 8, "Sofa", "Desk", "Bed", 2, "discount", "photo", "bgm", "2d" }, got);
        }

        [Fact]
        public void ModelsSaveAndReloadThroughStorage()
        {
            var bag = Arch.GetSystem<IBagSystem>();
            var player = Arch.GetSystem<IPlayerBaseSystem>();
            bag.AddGoods(201, 2);
            Assert.False(bag.ReduceGoods(201, 3));               // too few: refused, nothing changed
            Assert.True(bag.ReduceGoods(201, 1));
            player.AddMoney(120);
            player.AddIq(2);
            // With this -1 and strength expected to be 2 after the reload, a fresh save must start
            // strength at 3.
            player.AddStrength(-1);
            Model<IBuffModel>().CreateOrUpdateBuff(1001, 50);
            Model<INpcModel>().UnlockNpc("1", 1);
            Model<IGameModel>().MusicSwitch.Value = 0;
            Arch.SendCommand(new SetFlowerCommand("2", "1", 3));
            // Read back after the reload as chapter "2"'s JumpTo, with the value 2.
            Model<IStoryModel>().SetOneChapterIndex("2", "2");
            Model<IWorkModel>().JobExpDic["9"] = 4;
            Model<IWorkModel>().SaveJobExpDic();
            // The final assertion expects the value under ES3 key "UT" to equal GetLastTime after
            // the reload, so the time must be saved before the cache is stored.
            TheGame.Interface.GetUtility<IStorage>().SaveUnixTime();
            // Writes the in-memory ES3 cache to the file so the reload below reads these changes
            // from disk.
            ES3.StoreCachedFile();

            // Loads SaveData.es3 back into the cache before InitData rebuilds the models and
            // systems from it.
            ES3.CacheFile("SaveData.es3");
            TheGame.InitData();

            Assert.Equal(1, Arch.GetSystem<IBagSystem>().GetGoodsCount(201));
            Assert.Equal(120, Model<IPlayerBaseModel>().Money.Value);
            Assert.Equal(2, Arch.GetSystem<IPlayerBaseSystem>().GetIq());
            Assert.Equal(2, Arch.GetSystem<IPlayerBaseSystem>().GetStrength());
            Assert.Equal(50, Model<IBuffModel>().GetBuffAddition(1001));
            Assert.Equal(1, Model<INpcModel>().GetNpcStatus("1"));
            Assert.Equal(0, Model<IGameModel>().MusicSwitch.Value);
            Assert.Equal(3, Model<IStoryModel>().GetOneChapterDict("2").PassPart["1"]);
            Assert.Equal(2, Model<IStoryModel>().GetChapterDataDict()["2"].JumpTo);
            Assert.Equal(4, Model<IWorkModel>().JobExpDic["9"]);
            // the job's offline earnings start from the last save's time
            Assert.Equal(ES3.Load<string>("UT", null), Arch.GetSystem<IPlayerBaseSystem>().GetLastTime());
        }
    }
}
