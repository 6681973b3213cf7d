/*
 * Contracts that the game's architecture registers and that commands and controllers fetch: the
 * storage and share utilities, the models holding player data, and the systems that change it.
 * Dictionaries built from save data are keyed by ids turned into strings, while config tables are
 * keyed by int.
 */
using System;
using System.Collections.Generic;
using Common;
using QFramework;

namespace FindingLoveGame
{
    public interface IStorage : IUtility
    {
        void Save<T>(string key, T value);
        /// <summary>
        /// The ES3 implementation returns defaultValue when the key has not been saved, which
        /// SpecialFurnitureSystem relies on to start with an empty dictionary.
        /// </summary>
        T Load<T>(string key, T defaultValue);
        /// <summary>
        /// 记下当前 Unix 时间（"UT"），即最后一次存档的时间。
        /// </summary>
        void SaveUnixTime();
    }

    public interface INativeShare : IUtility
    {
        void ShareImage(string imagePath);
    }

    public interface IBagModel : IModel
    {
        /// <summary>
        /// Keys are item ids as strings, since BagSystem writes them with id.ToString().
        /// </summary>
        Dictionary<string, BagGoodsInfo> BagDict { get; set; }
    }

    public interface IBuffModel : IModel
    {
        /// <summary>
        /// isAdd is false by default; AddSmallFurnitureAndBuffCommand passes true to add a
        /// furniture's BuffValue to the buff.
        /// </summary>
        void CreateOrUpdateBuff(int buffId, int intensity, bool isAdd = false);
        int GetBuffAddition(int buffId);
        Dictionary<string, int> GetAllBuff();
    }

    public interface IGameModel : IModel
    {
        BindableProperty<int> MusicSwitch { get; set; }
        BindableProperty<int> SFXSwitch { get; set; }
    }

    public interface INpcModel : IModel
    {
        void UnlockNpc(string id, int count);
        int GetNpcStatus(string id);
    }

    public interface INormalFurnitureModel : IModel
    {
        /// <summary>
        /// Settable and nullable: NormalFurnitureSystem treats null as no data and fills it from
        /// the NormalFurniture table.
        /// </summary>
        Dictionary<string, SingleNormalFurniture> NormalFurnitureDict { get; set; }
    }

    public interface IPlayerBaseModel : IModel
    {
        string LastTime { get; set; }
        int Strength { get; set; }
        BindableProperty<int> Level { get; set; }
        BindableProperty<int> Iq { get; set; }
        BindableProperty<int> Eq { get; set; }
        BindableProperty<int> Money { get; set; }
        BindableProperty<int> RealNameStatus { get; set; }
        BindableProperty<int> HangNumber { get; set; }
        BindableProperty<int> FullVideoAdNumber { get; set; }
        BindableProperty<int> DailyBuyStrenTimes { get; set; }
    }

    public interface IReadOnlyGlobalConfigModel : IModel
    {
        Dictionary<int, GlobalConst> GlobalConstDict { get; set; }
    }

    public interface IReadOnlySmallFurnitureModel : IModel
    {
        /// <summary>
        /// Keyed by the small furniture's Id, the same number as its type-1 item id, which
        /// AddSmallFurnitureAndBuffCommand looks up.
        /// </summary>
        Dictionary<int, SmallFurniture> SmallFurnitureDictById { get; }
    }

    public interface IReadOnlyTheatreConfigModel : IModel
    {
        Dictionary<int, SmallAmphitheaterConfig> SmallAmphitheaterDictById { get; }
    }

    public interface IStoryModel : IModel
    {
        BindableProperty<int> RandomPass { get; }
        BindableProperty<int> CollectHeart { get; }
        List<int> UnlockFbIds { get; }
        Dictionary<string, List<int>> RedDict { get; }
        Dictionary<string, ChapterData> GetChapterDataDict();
        ChapterData GetOneChapterDict(string belong);
        int GetChapterIndex();
        void SetChapterIndex(int index);
        void SetOneChapterIndex(string belong, string part);
        void AddNpcFbStory(int fbId);
        void AddRedEvent(int type, int id);
        List<int> GetOneRedListData(int type);
    }

    public interface IWorkModel : IModel
    {
        Dictionary<string, int> JobExpDic { get; set; }
        BindableProperty<int> NowWorkID { get; }
        BindableProperty<int> DailyJobEvtTimes { get; }
        List<int> JobEvtShowed { get; }
        List<int> UniqueEvtIds { get; }
        void SaveJobExpDic();
        void SaveJobEvtShowed();
        void SaveUniqueEvtIds();
    }

    public interface IPlayerBaseSystem : ISystem
    {
        void AddMoney(int money, bool isCollectAnim = false);
        void AddIq(int value);
        void AddEq(int value);
        int GetIq();
        int GetEq();
        int GetLevel();
        int GetStrength();
        void AddStrength(int value);
        void FullAdNumber(int value);
        void SubHangNumber(int value);
        string GetLastTime();
    }

    public interface IBagSystem : ISystem
    {
        void AddGoods(int id, int count);
        bool ReduceGoods(int id, int count);
        int GetGoodsCount(int id);
    }

    public interface ISpecialFurnitureSystem : ISystem
    {
        /// <summary>
        /// The SpecialFurnitureSystem implementation returns its live dictionary, keyed by suite
        /// Key; edits to it reach storage only with the next upgrade or unlock.
        /// </summary>
        Dictionary<string, SingleSpecialFurniture> GetSpeSuiteDict();
        SingleSpecialFurniture GetSingleSpecialFurnitureData(string key);
        /// <summary>
        /// nextId is a SpecialSuite config id; the implementation copies its Level and saves.
        /// </summary>
        void UpdateFurniture(string key, int nextId);
        void UnlockFurniture(string key);
    }

    public interface INormalFurnitureSystem : ISystem
    {
        Dictionary<string, SingleNormalFurniture> GetNorSuiteDict();
    }

    public interface ISmallAmphitheaterSystem : ISystem
    {
        void Update();
    }

    /// <summary>
    /// Has no members; it is registered in FindingLoveGame, so the architecture creates and
    /// initializes it like the others.
    /// </summary>
    public interface IGameSaveSystem : ISystem
    {
    }

    public interface IVersionSystem : ISystem
    {
        string UpdateVersion();
    }

    public interface IADSystem : ISystem
    {
        void ShowRewardVideoAd(Action onReward);
        /// <summary>
        /// onClose defaults to null, so callers may show the ad without a callback.
        /// </summary>
        void ShowFullVideoAd(Action onClose = null);
        void StartGame();
        void EndGame(bool isWin);
    }
}
