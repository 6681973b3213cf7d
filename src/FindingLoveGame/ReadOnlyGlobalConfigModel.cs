/*
 * Loads the "Global_Const" CSV into a map of GlobalConst rows by integer key when the model
 * initializes; nothing here changes the map afterward.
 */
using System.Collections.Generic;
using Common;
using QFramework;

namespace FindingLoveGame
{
    public class ReadOnlyGlobalConfigModel : AbstractModel, IReadOnlyGlobalConfigModel
    {
        protected override void OnInit()
        {
            GlobalConstDict = CsvController.LoadCsvData<GlobalConst>("Global_Const", false, false);
        }

        public Dictionary<int, GlobalConst> GlobalConstDict { get; set; } = new Dictionary<int, GlobalConst>();
    }
}
