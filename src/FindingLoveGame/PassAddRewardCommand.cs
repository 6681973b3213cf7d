/*
 * Grants one reward chosen by type: 1 adds a small furniture with its buff, 2 and 3 add bag goods,
 * and 4 adds money. Types 1 to 3 also record a story red-point event and then refresh the book red
 * point. Any other type does nothing.
 */
using System.Collections.Generic;
using QFramework;

namespace FindingLoveGame
{
    public class PassAddRewardCommand : AbstractCommand
    {
        private int mRewardType;
        private int mItemId;
        private int mCount;

        public PassAddRewardCommand(int rewardType, int itemId, int count)
        {
            mRewardType = rewardType;
            mItemId = itemId;
            mCount = count;
        }

        protected override void OnExecute()
        {
            List<int> hintedRewardTypes = new List<int>() { 1, 2, 3 };
            switch (mRewardType)
            {
                case 1:
                    // mCount is not used for this type; the furniture command gets only the item
                    // id.
                    this.SendCommand(new AddSmallFurnitureAndBuffCommand(mItemId));
                    this.SendCommand<InitTwoDCommand>();
                    this.SendEvent<UpdateFurnitureBuffToDiscountEvent>();
                    this.GetModel<IStoryModel>().AddRedEvent(3, mItemId);
                    break; 
                case 2:
                    this.GetSystem<IBagSystem>().AddGoods(mItemId, mCount);
                    this.GetModel<IStoryModel>().AddRedEvent(1, mItemId);
                    break;
                case 3:
                    this.GetSystem<IBagSystem>().AddGoods(mItemId, mCount);
                    this.GetModel<IStoryModel>().AddRedEvent(2, mItemId);
                    break;
                case 4:
                    // Money rewards skip both the red-point event and the book refresh.
                    this.GetSystem<IPlayerBaseSystem>().AddMoney(mCount, false);
                    break;
            }
            
            // This check runs after the switch, so the refresh sees the state that the reward
            // branch just changed.
            if (hintedRewardTypes.Contains(mRewardType))
            {
                this.SendCommand(new UpdateBookRedPointCommand(0));
            }
        }
    }
}
