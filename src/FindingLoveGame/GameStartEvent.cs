/*
 * An empty event type that carries no data; sending it is the signal.
 */
namespace FindingLoveGame
{
    public class GameStartEvent
    {
        
    }
}
