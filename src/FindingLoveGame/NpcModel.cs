/*
 * Tracks unlocked NPCs as entries mapping an id to a value. The entries are persisted under
 * "NpcDict", loaded on init and saved after each unlock.
 */
using System.Collections.Generic;
using QFramework;

namespace FindingLoveGame
{
    public class NpcModel: AbstractModel, INpcModel
    {
        private IStorage mStorage;
        
        protected override void OnInit()
        {
            mStorage = this.GetUtility<IStorage>();
            NpcDict = mStorage.Load("NpcDict", NpcDict);
        }
        
        void SaveNpcDict()
        {
            mStorage.Save("NpcDict", NpcDict);
        }
        
        /// <summary>
        /// 解锁NPC
        /// </summary>
        /// <param name="id">Npc编号</param>
        /// <param name="count">解锁数量</param>
        public void UnlockNpc(string id, int count)
        {
            // Dictionary.Add throws on an id that is already present, so each id can be unlocked
            // only once.
            NpcDict.Add(id, count);
            // The count mirrors the number of entries, not the sum of their values.
            UnlockNpcCount.Value = NpcDict.Count;
            SaveNpcDict();
        }

        /// <summary>
        /// Ids that were never unlocked report 0.
        /// </summary>
        public int GetNpcStatus(string id)
        {
            if (NpcDict.ContainsKey(id))
            {
                return NpcDict[id];
            }
            return 0;
        }
        
        public Dictionary<string, int> NpcDict { get; private set; } = new Dictionary<string, int>();
        
        public BindableProperty<int> UnlockNpcCount { get; } = new BindableProperty<int>
        {
            Value = 0,
        };
    }
}
