/*
 * Carries the furniture name set by UnlockSpecialFurnitureCommand.
 */
namespace FindingLoveGame
{
    public class UnlockSpecialFurnitureEvent
    {
        public string FurnitureName;
    }
}
