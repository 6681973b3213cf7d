/*
 * Carries one SmallAmphitheaterInfo object to this event's handlers.
 */
namespace FindingLoveGame
{
    public class SpawnSmallAmphitheaterEvent
    {
        public SmallAmphitheaterInfo Info;
    }
}
