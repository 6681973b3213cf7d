/*
 * An empty event type whose sending is itself the signal.
 */
namespace FindingLoveGame
{
    public class CurrencyCollectEvent
    {
        
    }
}
