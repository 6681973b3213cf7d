/*
 * Keeps item counts in the bag model's BagDict, keyed by the item id as a string, and writes the
 * whole dictionary to storage under "BagDict" after every change.
 */
using QFramework;

namespace FindingLoveGame
{
    /// <summary>
    /// 背包道具的增减，每次改动都存档。
    /// </summary>
    public class BagSystem : AbstractSystem, IBagSystem
    {
        private IBagModel mModel;

        protected override void OnInit()
        {
            mModel = this.GetModel<IBagModel>();
        }

        public void AddGoods(int id, int count)
        {
            // A missing id gets a new BagGoodsInfo entry before count is added to it.
            if (!mModel.BagDict.TryGetValue(id.ToString(), out var info))
            {
                info = new BagGoodsInfo();
                mModel.BagDict.Add(id.ToString(), info);
            }
            info.Count += count;
            Save();
        }

        /// <summary>
        /// 数量不够时什么也不改，返回 false。
        /// </summary>
        public bool ReduceGoods(int id, int count)
        {
            // Example: with 3 held, reducing by 5 returns false and leaves 3; reducing by 2 leaves
            // 1 and saves.
            if (GetGoodsCount(id) < count)
            {
                return false;
            }
            mModel.BagDict[id.ToString()].Count -= count;
            Save();
            return true;
        }

        public int GetGoodsCount(int id)
        {
            return mModel.BagDict.TryGetValue(id.ToString(), out var info) ? info.Count : 0;
        }

        private void Save()
        {
            this.GetUtility<IStorage>().Save("BagDict", mModel.BagDict);
        }
    }
}
