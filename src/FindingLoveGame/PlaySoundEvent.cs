/*
 * Carries the SoundType set by PlaySoundCommand to its listeners.
 */
using System;

namespace FindingLoveGame
{
    public class PlaySoundEvent
    {
        public SoundType Type;
    }
}
