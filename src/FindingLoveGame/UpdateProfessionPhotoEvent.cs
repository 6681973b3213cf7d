/*
 * An empty event raised by UpdateProfessionPhotoCommand; it carries no data.
 */
namespace FindingLoveGame
{
    public class UpdateProfessionPhotoEvent
    {
        
    }
}
