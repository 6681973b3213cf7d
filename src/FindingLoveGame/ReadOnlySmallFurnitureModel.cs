/*
 * Loads the "SmallFurniture" CSV into a map of rows by id at init. The private setter keeps other
 * code from replacing the map.
 */
using System.Collections.Generic;
using Common;
using QFramework;

namespace FindingLoveGame
{
    public class ReadOnlySmallFurnitureModel : AbstractModel, IReadOnlySmallFurnitureModel
    {
        protected override void OnInit()
        {
            SmallFurnitureDictById = CsvController.LoadCsvData<SmallFurniture>("SmallFurniture", false, true);
            
        }
        
        public Dictionary<int, SmallFurniture> SmallFurnitureDictById { get; private set; } = new Dictionary<int, SmallFurniture>();
    }
}
