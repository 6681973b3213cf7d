/*
 * Broadcasts a SmallAmphitheaterOverEvent carrying only the constructor's id; no model is read or
 * changed.
 */
using QFramework;

namespace FindingLoveGame
{
    public class SmallAmphitheaterOverCommand : AbstractCommand
    {
        private int mId;
        public SmallAmphitheaterOverCommand(int id)
        {
            mId = id;
        }

        protected override void OnExecute()
        {
            this.SendEvent<SmallAmphitheaterOverEvent>(new SmallAmphitheaterOverEvent
            {
                Id = mId,
            });
        }
    }
}
