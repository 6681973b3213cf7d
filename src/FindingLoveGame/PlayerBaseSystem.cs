/*
 * Reads and writes the player's base stats held in IPlayerBaseModel. At init, Money, Iq and Eq are
 * read from IStorage, and each uses the model's current value as the default when nothing is
 * stored. The Add methods then change the model and save that key straight away, so storage
 * matches the model after each add.
 */
using QFramework;

namespace FindingLoveGame
{
    /// <summary>
    /// 玩家基础数值的读写。金钱、智商、情商、体力由这里读档和存档（PlayerBaseModel 不存它们）。
    /// </summary>
    public class PlayerBaseSystem : AbstractSystem, IPlayerBaseSystem
    {
        private IPlayerBaseModel mModel;
        private IStorage mStorage;

        protected override void OnInit()
        {
            mModel = this.GetModel<IPlayerBaseModel>();
            mStorage = this.GetUtility<IStorage>();
            mModel.Money.Value = mStorage.Load("Money", mModel.Money.Value);
            mModel.Iq.Value = mStorage.Load("Iq", mModel.Iq.Value);
            mModel.Eq.Value = mStorage.Load("Eq", mModel.Eq.Value);
        }

        /// <summary>
        /// isCollectAnim 为 true 时播放收金币的效果。
        /// </summary>
        public void AddMoney(int money, bool isCollectAnim = false)
        {
            // No bounds are applied: AddMoney(-50) on a balance of 30 leaves -20.
            mModel.Money.Value += money;
            mStorage.Save("Money", mModel.Money.Value);
            if (isCollectAnim)
            {
                // The event carries no data; the new amount is already in the model.
                this.SendEvent<CurrencyCollectEvent>();
            }
        }

        public void AddIq(int value)
        {
            mModel.Iq.Value += value;
            mStorage.Save("Iq", mModel.Iq.Value);
        }

        public void AddEq(int value)
        {
            mModel.Eq.Value += value;
            mStorage.Save("Eq", mModel.Eq.Value);
        }

        public int GetIq()
        {
            return mModel.Iq.Value;
        }

        public int GetEq()
        {
            return mModel.Eq.Value;
        }

        public int GetLevel()
        {
            return mModel.Level.Value;
        }

        public int GetStrength()
        {
            return mModel.Strength;
        }

        public void AddStrength(int value)
        {
            mModel.Strength += value;
            mStorage.Save("Strength", mModel.Strength);
        }

        /// <summary>
        /// FullAdNumber and SubHangNumber change only the model and write nothing to storage.
        /// </summary>
        public void FullAdNumber(int value)
        {
            mModel.FullVideoAdNumber.Value += value;
        }

        public void SubHangNumber(int value)
        {
            mModel.HangNumber.Value -= value;
        }

        public string GetLastTime()
        {
            return mModel.LastTime;
        }
    }
}
