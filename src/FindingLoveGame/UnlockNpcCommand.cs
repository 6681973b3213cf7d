using Common;
using Game.View;
using QFramework;

namespace FindingLoveGame
{
    /// <summary>
    /// Spends the call items, unlocks the NPC, adds its story and red point, then shows the unlock
    /// window.
    /// </summary>
    public class UnlockNpcCommand: AbstractCommand
    {
        private NpcConfig _tmpInfo;
        public UnlockNpcCommand(NpcConfig tmpInfo)
        {
            _tmpInfo = tmpInfo;
        }

        protected override void OnExecute()
        {
            // The return value is ignored, so the unlock runs even if goods are not reduced.
            this.GetSystem<IBagSystem>().ReduceGoods(_tmpInfo.CallreqItem, _tmpInfo.CallreqItemCount);
            // Throws if this NPC id is already unlocked.
            this.GetModel<INpcModel>().UnlockNpc(_tmpInfo.Id.ToString(), 1);
            this.GetModel<IStoryModel>().AddNpcFbStory(_tmpInfo.FbId);
            this.GetModel<IStoryModel>().AddRedEvent(4, _tmpInfo.FbId);
            this.SendCommand(new UpdateBookRedPointCommand(0));
            
            (WindowManager.Instance.OpenWindow(WindowType.NpcUnlockWindow) as NpcUnlockWindow).SetData(_tmpInfo.Name, _tmpInfo.Desc, _tmpInfo.Icon2);   
        }
    }
}
