/*
 * The payload built by SpawnCarryAnimCommand: a target position, a callback and the furniture
 * level event.
 */
using System;
using UnityEngine;

namespace FindingLoveGame
{
    public class SpawnCarryAnimEvent
    {
        public Vector3 AimPos;
        
        public Action<NormalFurnitureLevelEvent> Cb;
        
        public NormalFurnitureLevelEvent obj;
    }
}
