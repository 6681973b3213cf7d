/*
 * Only broadcasts an empty PlayBGMusicEvent; the listeners do the actual work.
 */
using QFramework;

namespace FindingLoveGame
{
    public class PlayBGMusicCommand : AbstractCommand
    {
        protected override void OnExecute()
        {
            this.SendEvent<PlayBGMusicEvent>();
        }
    }
}
