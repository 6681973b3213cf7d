/*
 * Wraps a SoundType into a PlaySoundEvent and broadcasts it.
 */
using QFramework;

namespace FindingLoveGame
{
    public class PlaySoundCommand : AbstractCommand
    {
        private SoundType mType;
        public PlaySoundCommand(SoundType type)
        {
            mType = type;
        }

        /// <summary>
        /// This constructor leaves mType at its enum default value.
        /// </summary>
        public PlaySoundCommand()
        {
        }

        protected override void OnExecute()
        {
            this.SendEvent<PlaySoundEvent>(new PlaySoundEvent
            {
                Type = mType,
            });
        }
    }
}
