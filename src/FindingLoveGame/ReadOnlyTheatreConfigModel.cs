/*
 * Loads the "TheatreConfig" CSV as SmallAmphitheaterConfig rows keyed by id at init. The setter is
 * private, so only this model can replace the map.
 */
using System.Collections.Generic;
using Common;
using QFramework;

namespace FindingLoveGame
{
    public class ReadOnlyTheatreConfigModel : AbstractModel, IReadOnlyTheatreConfigModel
    {
        protected override void OnInit()
        {
            SmallAmphitheaterDictById = CsvController.LoadCsvData<SmallAmphitheaterConfig>("TheatreConfig", false, true);
        }
        
        public Dictionary<int, SmallAmphitheaterConfig> SmallAmphitheaterDictById { get; private set; } = new Dictionary<int, SmallAmphitheaterConfig>();
    }
}
