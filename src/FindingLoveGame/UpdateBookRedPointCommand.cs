/*
 * Broadcasts an UpdateBookRedPointEvent carrying the constructor's integer. PassAddRewardCommand
 * and UnlockNpcCommand both send it with 0.
 */
using QFramework;

namespace FindingLoveGame
{
    public class UpdateBookRedPointCommand : AbstractCommand
    {
        private int mValue;

        public UpdateBookRedPointCommand(int value)
        {
            mValue = value;
        }
        
        protected override void OnExecute()
        {
            // 检测书本相关的红点显示展示类型之一
            this.SendEvent<UpdateBookRedPointEvent>(new UpdateBookRedPointEvent
            {
                Value = mValue,
            });
        }
    }
}
