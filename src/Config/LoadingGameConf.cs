/*
 * Loads the game's CSV tables into dictionaries, each table with a description row and no type
 * row. It then has LoadingChapterConf load the chapter, group and item tables, so one LoadingCsv
 * call fills both singletons. Every table is replaced by a new dictionary, so a dictionary taken
 * from a getter or property before a reload still holds the old rows.
 */
using System.Collections.Generic;
using Common;

namespace Hall
{
    /// <summary>
    /// Holds the game's config tables; LoadingCsv() loads them (and the chapter tables).
    /// </summary>
    public class LoadingGameConf : MonoSingleton<LoadingGameConf>
    {
        private Dictionary<int, JobConfig> mJobConfigDict = new();
        private Dictionary<int, NpcConfig> mNpcConfigDict = new();

        public Dictionary<int, EventCfg> EventCfgDic { get; private set; } = new();
        public Dictionary<int, List<SmallFurniture>> SmallFurnitureDictByBuffId { get; private set; } = new();
        public Dictionary<int, SpecialSuite> SpecialSuiteDictById { get; private set; } = new();
        public Dictionary<int, StoryConfig> StoryConfigDictById { get; private set; } = new();

        public void LoadingCsv()
        {
            mJobConfigDict = CsvController.LoadCsvData<JobConfig>("Job", false, true);
            EventCfgDic = CsvController.LoadCsvData<EventCfg>("JobEvent", false, true);
            mNpcConfigDict = CsvController.LoadCsvData<NpcConfig>("Npc", false, true);
            // Rebuilt from empty so that a second LoadingCsv does not append rows twice. Example:
            // two rows with BuffId 1001 end up in one list of two under key 1001.
            SmallFurnitureDictByBuffId = new Dictionary<int, List<SmallFurniture>>();
            foreach (var item in CsvController.LoadCsvData<SmallFurniture>("SmallFurniture", false, true).Values)
            {
                if (!SmallFurnitureDictByBuffId.TryGetValue(item.BuffId, out var list))
                {
                    list = new List<SmallFurniture>();
                    SmallFurnitureDictByBuffId[item.BuffId] = list;
                }
                list.Add(item);
            }
            SpecialSuiteDictById = CsvController.LoadCsvData<SpecialSuite>("SpecialSuite", false, true);
            StoryConfigDictById = CsvController.LoadCsvData<StoryConfig>("Story", false, true);
            LoadingChapterConf.Instance.LoadingCsv();
        }

        /// <summary>
        /// Returns the stored dictionary itself, so changes made by callers change the table.
        /// </summary>
        public Dictionary<int, JobConfig> GetJobConfigDict()
        {
            return mJobConfigDict;
        }

        public Dictionary<int, NpcConfig> GetNpcConfigDict()
        {
            return mNpcConfigDict;
        }
    }
}
