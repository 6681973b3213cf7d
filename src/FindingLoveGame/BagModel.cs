/*
 * Holds the bag contents as a map from a goods key to a BagGoodsInfo count. The map is restored
 * from storage under "BagDict" when the model initializes.
 */
using System.Collections.Generic;
using QFramework;

namespace FindingLoveGame
{
    public class BagGoodsInfo
    {
        public int Count;
    }

    public class BagModel: AbstractModel, IBagModel
    {
        private IStorage mStorage;
        
        protected override void OnInit()
        {
            mStorage = this.GetUtility<IStorage>();
            BagDict = mStorage.Load("BagDict", BagDict);
        }

        /// <summary>
        /// Starts empty, so Load has a non-null fallback when nothing has been saved yet.
        /// </summary>
        public Dictionary<string, BagGoodsInfo> BagDict { get; set; } = new Dictionary<string, BagGoodsInfo>();
    }
}
