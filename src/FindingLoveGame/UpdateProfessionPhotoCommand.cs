/*
 * Only broadcasts the empty UpdateProfessionPhotoEvent; the listeners do the updating.
 */
using QFramework;

namespace FindingLoveGame
{
    public class UpdateProfessionPhotoCommand : AbstractCommand
    {
        protected override void OnExecute()
        {
            this.SendEvent<UpdateProfessionPhotoEvent>();
        }
    }
}
