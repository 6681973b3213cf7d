/*
 * Broadcasts an UnlockNormalFurnitureEvent with the furniture name from the constructor. Any
 * unlocking work belongs to the event's handlers.
 */
using Common;
using QFramework;

namespace FindingLoveGame
{
    public class UnlockNormalFurnitureCommand : AbstractCommand
    {
        private string mFurnitureName;

        public UnlockNormalFurnitureCommand(string furnitureName)
        {
            mFurnitureName = furnitureName;
        }

        protected override void OnExecute()
        {
            this.SendEvent<UnlockNormalFurnitureEvent>(new UnlockNormalFurnitureEvent()
            {
                FurnitureName = mFurnitureName
            });
        }
    }
}
