/*
 * Unlocks an NPC from its config. It takes the required items from the bag, marks the NPC unlocked
 * with value 1, and adds its story and red-point event. It then refreshes the book red point and
 * opens the unlock window with the NPC's name, description and icon.
 */
using Common;
using Game.View;
using QFramework;

namespace FindingLoveGame
{
    public class UnlockNpcCommand: AbstractCommand
    {
        private NpcConfig _npcConfig;
        public UnlockNpcCommand(NpcConfig npcConfig)
        {
            _npcConfig = npcConfig;
        }

        protected override void OnExecute()
        {
            this.GetSystem<IBagSystem>().ReduceGoods(_npcConfig.CallreqItem, _npcConfig.CallreqItemCount);
            this.GetModel<INpcModel>().UnlockNpc(_npcConfig.Id.ToString(), 1);
            this.GetModel<IStoryModel>().AddNpcFbStory(_npcConfig.FbId);
            this.GetModel<IStoryModel>().AddRedEvent(4, _npcConfig.FbId);
            this.SendCommand(new UpdateBookRedPointCommand(0));
            
            (WindowManager.Instance.OpenWindow(WindowType.NpcUnlockWindow) as NpcUnlockWindow).SetData(_npcConfig.Name, _npcConfig.Desc, _npcConfig.Icon2);   
        }
    }
}
