/*
 * Names a furniture by string and by id, with flags for carry animation and particle playback.
 */
namespace FindingLoveGame
{
    public class NormalFurnitureLevelEvent
    {
        public string Furniture;

        public bool NeedCarryAnim;

        public bool IsPlayParticle;
        
        public int Id;
    }
}
