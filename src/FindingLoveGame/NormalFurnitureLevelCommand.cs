/*
 * Wraps one NormalFurnitureLevelEvent built from the constructor's arguments and sends that same
 * event object every time the command executes.
 */
using QFramework;

namespace FindingLoveGame
{
    public class NormalFurnitureLevelCommand : AbstractCommand
    {
        private NormalFurnitureLevelEvent mEvent;

        public NormalFurnitureLevelCommand(string furniture, int id, bool needCarryAnim, bool isPlayParticle)
        {
            mEvent = new NormalFurnitureLevelEvent { Furniture = furniture, Id = id, NeedCarryAnim = needCarryAnim, IsPlayParticle = isPlayParticle };
        }

        protected override void OnExecute()
        {
            this.SendEvent(mEvent);
        }
    }
}
