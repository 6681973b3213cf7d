/*
 * Records the result of one chat part of a story chapter and pays out for it. Every call raises
 * RandomPass. A part seen for the first time is stored with its value, advances the chapter index
 * and adds hearts, while a repeat may upgrade the stored value to 6. Values 3 and 4 also grant one
 * EQ or IQ point.
 */
using QFramework;

namespace FindingLoveGame
{
    public class SetFlowerCommand : AbstractCommand
    {
        private string mBelong;
        private string mPart;
        private int mValue;
        
        public SetFlowerCommand(string belong, string part, int value)
        {
            mBelong = belong;
            mPart = part;
            mValue = value;
        }

        protected override void OnExecute()
        {
            var model = this.GetModel<IStoryModel>();
            model.RandomPass.Value += 1;
            var tmpChapterData = model.GetOneChapterDict(mBelong);
            // On a first pass, value 1 earns one heart and any other value earns two.
            if (!tmpChapterData.PassPart.ContainsKey(mPart))
            {
                PassChatAddEqOrIq(mValue);
                tmpChapterData.PassPart.Add(mPart, mValue);
                tmpChapterData.Index++;
                //增加花朵数量
                if (mValue == 1)
                {
                    model.CollectHeart.Value += 1;
                }
                else
                {
                    model.CollectHeart.Value += 2;
                }
            }
            else
            {
                int tmpValue = tmpChapterData.PassPart[mPart];
                // A stored 1 is replaced by any value other than -99 for one heart, and the method
                // stops there.
                if (tmpValue == 1 && mValue != -99)
                {
                    tmpChapterData.PassPart[mPart] = mValue;
                    PassChatAddEqOrIq(mValue);
                    //增加花朵数量
                    model.CollectHeart.Value += 1;
                    return;
                }
                else if (tmpValue != mValue && tmpValue != 0 && tmpValue != 6)
                {
                    tmpChapterData.PassPart[mPart] = 6;
                    PassChatAddEqOrIq(mValue);
                    //增加花朵数量
                    model.CollectHeart.Value += 1;
                }
                
                //强制结仇
                if (mValue == -99)
                {
                    // When -99 also passes the branch above, both branches add a heart. For
                    // example, a stored 3 becomes 6 with two hearts, and 6 - 3 + 1 = 4 then adds
                    // an IQ point.
                    tmpChapterData.PassPart[mPart] = 6;
                    PassChatAddEqOrIq(6 - tmpValue + 1);
                    model.CollectHeart.Value += 1;
                }
            }
        }

        private void PassChatAddEqOrIq(int value)
        {
            // Value 3 adds one EQ and value 4 adds one IQ; every other value adds nothing.
            if (value == 3)
            {
                this.GetSystem<IPlayerBaseSystem>().AddEq(1);
            } else if (value == 4)
            {
                this.GetSystem<IPlayerBaseSystem>().AddIq(1);
            }
        }
    }
}
