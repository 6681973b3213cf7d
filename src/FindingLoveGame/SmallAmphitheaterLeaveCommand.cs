/*
 * Broadcasts a SmallAmphitheaterLeaveEvent carrying the id and start position given to the
 * constructor. It reads no model and changes no state.
 */
using QFramework;
using UnityEngine;

namespace FindingLoveGame
{
    public class SmallAmphitheaterLeaveCommand : AbstractCommand
    {
        private int mId;
        
        private Vector3 mStartPoint;
        public SmallAmphitheaterLeaveCommand(int id, Vector3 startPoint)
        {
            mId = id;
            mStartPoint = startPoint;
        }

        protected override void OnExecute()
        {
            this.SendEvent<SmallAmphitheaterLeaveEvent>(new SmallAmphitheaterLeaveEvent
            {
                Id = mId,
                StartPoint = mStartPoint
            });
        }
    }
}
