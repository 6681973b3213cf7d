/*
 * Sets up the game's architecture: Init registers two utilities, eleven models and eight systems
 * under their interfaces. Controllers derived from AbstractFindLoveGameController reach it through
 * FindingLoveGame.Interface. Systems such as SpecialFurnitureSystem load saved data through the
 * IStorage utility in their OnInit, and BagSystem fetches its model there, so those registrations
 * must be present.
 */
using QFramework;
using UnityEngine;

namespace FindingLoveGame
{
    /// <summary>
    /// 游戏的架构：注册存储工具、所有 Model 和 System。
    /// </summary>
    public class FindingLoveGame : Architecture<FindingLoveGame>
    {
        protected override void Init()
        {
            RegisterUtility<IStorage>(new ES3Storage());
            RegisterUtility<INativeShare>(new NativeShare());

            RegisterModel<IReadOnlyGlobalConfigModel>(new ReadOnlyGlobalConfigModel());
            RegisterModel<IReadOnlySmallFurnitureModel>(new ReadOnlySmallFurnitureModel());
            RegisterModel<IReadOnlyTheatreConfigModel>(new ReadOnlyTheatreConfigModel());
            RegisterModel<IGameModel>(new GameModel());
            RegisterModel<IPlayerBaseModel>(new PlayerBaseModel());
            RegisterModel<IBagModel>(new BagModel());
            RegisterModel<IBuffModel>(new BuffModel());
            RegisterModel<INpcModel>(new NpcModel());
            RegisterModel<INormalFurnitureModel>(new NormalFurnitureModel());
            RegisterModel<IStoryModel>(new StoryModel());
            RegisterModel<IWorkModel>(new WorkModel());

            RegisterSystem<IPlayerBaseSystem>(new PlayerBaseSystem());
            RegisterSystem<IBagSystem>(new BagSystem());
            RegisterSystem<ISpecialFurnitureSystem>(new SpecialFurnitureSystem());
            RegisterSystem<INormalFurnitureSystem>(new NormalFurnitureSystem());
            RegisterSystem<ISmallAmphitheaterSystem>(new SmallAmphitheaterSystem());
            RegisterSystem<IGameSaveSystem>(new GameSaveSystem());
            RegisterSystem<IVersionSystem>(new VersionSystem());
            RegisterSystem<IADSystem>(new ADSystem());
        }

        /// <summary>
        /// 存档文件缓存好之后调用：丢掉旧实例，按当前存档重新初始化所有数据。
        /// </summary>
        public static void InitData()
        {
            ((FindingLoveGame)Interface).Deinit();
            // The returned model is not used; the call is made only to reach the architecture
            // through Interface again after Deinit.
            Interface.GetModel<IPlayerBaseModel>();
        }
    }

    public abstract class AbstractFindLoveGameController : MonoBehaviour, IController
    {
        /// <summary>
        /// Reads Interface on every call, so a controller always goes through whatever instance
        /// Interface returns at that moment, including after InitData.
        /// </summary>
        IArchitecture IBelongToArchitecture.GetArchitecture()
        {
            return FindingLoveGame.Interface;
        }
    }
}
