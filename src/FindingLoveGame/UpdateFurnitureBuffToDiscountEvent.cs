/*
 * An empty event, sent by its command or directly by PassAddRewardCommand.
 */
namespace FindingLoveGame
{
    public class UpdateFurnitureBuffToDiscountEvent
    {
        
    }
}
