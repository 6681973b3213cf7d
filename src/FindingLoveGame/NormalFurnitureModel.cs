/*
 * Stores per-furniture records (status, id, level and total level) keyed by string. They are
 * loaded from storage under "NormalFurnitureDict" at init.
 */
using System.Collections.Generic;
using QFramework;

namespace FindingLoveGame
{
    public class SingleNormalFurniture
    {
        public int Status;
        
        // 家具的ID
        public int Id;
        
        // 家具的当前等级
        public int Level;
        
        // 累计等级
        public int TotalLv;
    }

    
    public class NormalFurnitureModel: AbstractModel, INormalFurnitureModel
    {
        protected override void OnInit()
        {
            NormalFurnitureDict = this.GetUtility<IStorage>().Load("NormalFurnitureDict", NormalFurnitureDict);
        }

        /// <summary>
        /// This property has no initializer, so Load receives null as its fallback.
        /// </summary>
        public Dictionary<string, SingleNormalFurniture> NormalFurnitureDict { get; set; }

        public BindableProperty<string> WhoLevel { get; set; }
    }
}
