/*
 * Only sends BackChapterPageEvent, with no data; its listeners do the work.
 */
using QFramework;

namespace FindingLoveGame
{
    public class BackChapterPageCommand : AbstractCommand
    {
        protected override void OnExecute()
        {
            this.SendEvent<BackChapterPageEvent>();
        }
    }
}
