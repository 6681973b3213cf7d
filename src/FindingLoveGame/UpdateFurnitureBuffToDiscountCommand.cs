/*
 * Only broadcasts the empty UpdateFurnitureBuffToDiscountEvent; UpSpecialFurnitureCommand sends it
 * after an upgrade.
 */
using QFramework;

namespace FindingLoveGame
{
    public class UpdateFurnitureBuffToDiscountCommand : AbstractCommand
    {
        protected override void OnExecute()
        {
            this.SendEvent<UpdateFurnitureBuffToDiscountEvent>();
        }
    }
    
    
}
