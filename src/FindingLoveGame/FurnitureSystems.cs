/*
 * Keeps furniture state on top of the config tables. SpecialFurnitureSystem loads the saved suites
 * from storage key "SpecialFurnitureDict", keyed by each suite's Key, adds any suite the config
 * has but the save lacks, and saves the whole dictionary after each upgrade or unlock. It reads
 * LoadingGameConf in OnInit, so LoadingCsv must run first. Otherwise SpecialSuiteDictById is still
 * its empty initial dictionary and no suites are added. NormalFurnitureSystem fills the normal
 * furniture model from the NormalFurniture table when the model has no dictionary.
 */
using System.Collections.Generic;
using Common;
using Hall;
using QFramework;

namespace Common
{
    /// <summary>
    /// 一套限定家具的存档：当前等级对应的配置 Id、是否已解锁、等级。
    /// </summary>
    public class SingleSpecialFurniture
    {
        public int Id;
        public int UnClock;
        /// <summary>
        /// UnClock becomes 1 once UnlockFurniture has run and is 0 by default.
        /// </summary>
        public int Level;
    }
}

namespace FindingLoveGame
{
    /// <summary>
    /// 限定家具：配置里每套（1 级那一行）一项，按 Key 存档。
    /// </summary>
    public class SpecialFurnitureSystem : AbstractSystem, ISpecialFurnitureSystem
    {
        private Dictionary<string, SingleSpecialFurniture> mSuites;

        protected override void OnInit()
        {
            mSuites = this.GetUtility<IStorage>().Load("SpecialFurnitureDict", new Dictionary<string, SingleSpecialFurniture>());
            foreach (var suite in LoadingGameConf.Instance.SpecialSuiteDictById.Values)
            {
                // Example: config rows Id 101 (Key "sofa", Level 1) and 102 (Level 2) with no
                // saved "sofa" give {Id 101, Level 1, UnClock 0}; an existing saved entry is kept.
                // Added entries reach storage only at the next Save.
                if (suite.Level == 1 && !mSuites.ContainsKey(suite.Key))
                {
                    mSuites.Add(suite.Key, new SingleSpecialFurniture { Id = suite.Id, Level = 1 });
                }
            }
        }

        public Dictionary<string, SingleSpecialFurniture> GetSpeSuiteDict()
        {
            return mSuites;
        }

        public SingleSpecialFurniture GetSingleSpecialFurnitureData(string key)
        {
            return mSuites[key];
        }

        public void UpdateFurniture(string key, int nextId)
        {
            mSuites[key].Id = nextId;
            // The level comes from nextId's config row, so nextId must be a SpecialSuite id.
            mSuites[key].Level = LoadingGameConf.Instance.SpecialSuiteDictById[nextId].Level;
            Save();
        }

        public void UnlockFurniture(string key)
        {
            mSuites[key].UnClock = 1;
            Save();
        }

        private void Save()
        {
            this.GetUtility<IStorage>().Save("SpecialFurnitureDict", mSuites);
        }
    }

    /// <summary>
    /// 普通家具：没有存档时取 NormalFurniture 表里的初始摆放。
    /// </summary>
    public class NormalFurnitureSystem : AbstractSystem, INormalFurnitureSystem
    {
        protected override void OnInit()
        {
            var model = this.GetModel<INormalFurnitureModel>();
            if (model.NormalFurnitureDict == null)
            {
                model.NormalFurnitureDict = new Dictionary<string, SingleNormalFurniture>();
                foreach (var item in CsvController.LoadCsvData<SingleNormalFurniture>("NormalFurniture", false, false).Values)
                {
                    model.NormalFurnitureDict.Add(item.Id.ToString(), item);
                }
            }
        }

        public Dictionary<string, SingleNormalFurniture> GetNorSuiteDict()
        {
            return this.GetModel<INormalFurnitureModel>().NormalFurnitureDict;
        }
    }
}
