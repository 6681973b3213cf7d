/*
 * Carries the integer given to UpdateBookRedPointCommand.
 */
namespace FindingLoveGame
{
    public class UpdateBookRedPointEvent
    {
        public int Value;
    }
}
