/*
 * Carries the furniture name set by UnlockNormalFurnitureCommand.
 */
namespace FindingLoveGame
{
    public class UnlockNormalFurnitureEvent
    {
        public string FurnitureName;
    }
}
