/*
 * An empty event raised by PlayBGMusicCommand; it carries no data.
 */
namespace FindingLoveGame
{
    public class PlayBGMusicEvent
    {
        
    }
}
