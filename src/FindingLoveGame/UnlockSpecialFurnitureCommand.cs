/*
 * Broadcasts an UnlockSpecialFurnitureEvent with the constructor's furniture name;
 * UpSpecialFurnitureCommand sends it after each successful upgrade.
 */
using Common;
using QFramework;

namespace FindingLoveGame
{
    public class UnlockSpecialFurnitureCommand : AbstractCommand
    {
        private string mFurnitureName;

        public UnlockSpecialFurnitureCommand(string furnitureName)
        {
            mFurnitureName = furnitureName;
        }

        protected override void OnExecute()
        {
            this.SendEvent<UnlockSpecialFurnitureEvent>(new UnlockSpecialFurnitureEvent()
            {
                FurnitureName = mFurnitureName
            });
        }
    }
}
