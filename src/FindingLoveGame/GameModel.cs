/*
 * Holds the music and sound-effect switches, both defaulting to 1. They are restored from storage
 * at init and saved again whenever either value changes.
 */
using Common;
using QFramework;

namespace FindingLoveGame
{
    public class GameModel : AbstractModel, IGameModel
    {
        private IStorage mStorage;
        
        protected override void OnInit()
        {
            mStorage = this.GetUtility<IStorage>();
            MusicSwitch.Value = mStorage.Load("MusicSwitch", MusicSwitch.Value);
            SFXSwitch.Value = mStorage.Load("SFXSwitch", SFXSwitch.Value);
            
            // The handlers are registered after loading, so restoring the stored values does not
            // set off a save.
            MusicSwitch.Register(value =>
            {
                mStorage.Save("MusicSwitch", MusicSwitch.Value);
            });
            
            SFXSwitch.Register(value =>
            {
                mStorage.Save("SFXSwitch", SFXSwitch.Value);
            });
        }

        public BindableProperty<int> MusicSwitch { get; set; } = new BindableProperty<int>
        {
            Value = 1,
        };
        
        public BindableProperty<int> SFXSwitch { get; set; } = new BindableProperty<int>
        {
            Value = 1,
        };
    }
}
