/*
 * Carries only the id that SmallAmphitheaterOverCommand was built with.
 */
namespace FindingLoveGame
{
    public class SmallAmphitheaterOverEvent
    {
        public int Id;
    }
}
