/*
 * Keeps buff intensities keyed by the buff id as a string. They are loaded from storage under
 * "Buffs" on init and written back after every CreateOrUpdateBuff call.
 */
using System.Collections.Generic;
using QFramework;

namespace FindingLoveGame
{
    public class BuffModel: AbstractModel, IBuffModel
    {
        private IStorage mStorage;
        
        protected override void OnInit()
        {
            mStorage = this.GetUtility<IStorage>();
            
            Buffs = mStorage.Load("Buffs", Buffs);
        }

        public void SaveBuff()
        {
            mStorage.Save("Buffs", Buffs);
        }
        
        /// <summary>
        /// With isAdd the new intensity adds onto the stored one: stored 10 with intensity 5 gives
        /// 15, while without isAdd it becomes 5. A missing id is inserted as given.
        /// </summary>
        public void CreateOrUpdateBuff(int buffId, int intensity, bool isAdd = false)
        {
            if (Buffs.ContainsKey(buffId.ToString()))
            {
                int tmpIntensity = Buffs[buffId.ToString()];
                if (isAdd)
                {
                    intensity += tmpIntensity;
                }

                Buffs[buffId.ToString()] = intensity;
            }
            else
            {
                Buffs.Add(buffId.ToString(), intensity);
            }
            
            SaveBuff();
        }

        /// <summary>
        /// Returns the live dictionary, so edits made by callers change the model but are stored
        /// only by a later SaveBuff.
        /// </summary>
        public Dictionary<string, int> GetAllBuff()
        {
            return Buffs;
        }

        public int GetBuffAddition(int buffId)
        {
            // Unknown ids and a null map both read as 0.
            if (Buffs != null && Buffs.TryGetValue(buffId.ToString(), out var tmp))
            {
                return tmp;
            }
            return 0;
        }

        public Dictionary<string, int> Buffs { get; set; } = new Dictionary<string, int>();
    }
}
