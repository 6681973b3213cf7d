using QFramework;

namespace FindingLoveGame
{
    public class InitTwoDCommand : AbstractCommand
    {
        protected override void OnExecute()
        {
            this.SendEvent<InitTwoDEvent>();
        }
    }

    public class BackChapterPageCommand : AbstractCommand
    {
        protected override void OnExecute()
        {
            this.SendEvent<BackChapterPageEvent>();
        }
    }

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

    public class NormalFurnitureLevelCommand : AbstractCommand
    {
        private NormalFurnitureLevelEvent mEvent;

        public NormalFurnitureLevelCommand(string furniture, int id, bool needCarryAnim, bool isPlayParticle)
        {
            mEvent = new NormalFurnitureLevelEvent { Furniture = furniture, Id = id, NeedCarryAnim = needCarryAnim, IsPlayParticle = isPlayParticle };
        }

        protected override void OnExecute()
        {
            this.SendEvent(mEvent);
        }
    }
}
