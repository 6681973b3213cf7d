/*
 * Looks up the small furniture by item id in the small-furniture model and passes its BuffId and
 * BuffValue to the buff model with isAdd true; an unknown id throws KeyNotFoundException.
 */
using QFramework;

namespace FindingLoveGame
{
    /// <summary>
    /// 获得小物件：加上它的 buff（叠加）。
    /// </summary>
    public class AddSmallFurnitureAndBuffCommand : AbstractCommand
    {
        private int mItemId;

        public AddSmallFurnitureAndBuffCommand(int itemId)
        {
            mItemId = itemId;
        }

        protected override void OnExecute()
        {
            var furniture = this.GetModel<IReadOnlySmallFurnitureModel>().SmallFurnitureDictById[mItemId];
            this.GetModel<IBuffModel>().CreateOrUpdateBuff(furniture.BuffId, furniture.BuffValue, true);
        }
    }
}
