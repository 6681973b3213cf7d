/*
 * Carries an id and a start position from SmallAmphitheaterLeaveCommand.
 */
using UnityEngine;

namespace FindingLoveGame
{
    public class SmallAmphitheaterLeaveEvent
    {
        public int Id;

        public Vector3 StartPoint;
    }
}
