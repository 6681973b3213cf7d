/*
 * Bundles a target position, a parameterless callback and a furniture level event.
 */
using System;
using UnityEngine;

namespace FindingLoveGame
{
    public class FurnitureUpdateAnimEvent
    {
        public Vector3 AimPos;
        
        public Action Cb;
        
        public NormalFurnitureLevelEvent obj;
    }
}
