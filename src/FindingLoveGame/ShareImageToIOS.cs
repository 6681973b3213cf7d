/*
 * Hands the stored image path to the INativeShare utility, which does the sharing; the command
 * adds no checks of its own.
 */
using QFramework;

namespace FindingLoveGame
{
    public class ShareImageToIOS : AbstractCommand
    {
        private string mImagePath;
        
        public ShareImageToIOS(string imagePath)
        {
            mImagePath = imagePath;
        }
        
        protected override void OnExecute()
        {
            this.GetUtility<INativeShare>().ShareImage(mImagePath);
        }
    }
}
