/*
 * Packs a target position, a callback and a furniture level event into a SpawnCarryAnimEvent and
 * broadcasts it.
 */
using System;
using QFramework;
using UnityEngine;

namespace FindingLoveGame
{
    public class SpawnCarryAnimCommand: AbstractCommand
    {
        private Vector3 mAimPos;
        
        /// <summary>
        /// The callback is passed on without being invoked here; the event's handlers decide when
        /// to call it with the level event.
        /// </summary>
        private Action<NormalFurnitureLevelEvent> mCb;
        
        private NormalFurnitureLevelEvent mLevelEvent;
        public SpawnCarryAnimCommand(Vector3 aimPos,Action<NormalFurnitureLevelEvent> cb, NormalFurnitureLevelEvent obj)
        {
            mAimPos = aimPos;
            mCb = cb;
            mLevelEvent = obj;
        }

        protected override void OnExecute()
        {
            this.SendEvent<SpawnCarryAnimEvent>(new SpawnCarryAnimEvent
            {
                AimPos = mAimPos,
                Cb = mCb,
                obj = mLevelEvent
            });
        }
    }
}
