/*
 * Holds the player's persistent profile: experience, level, skin, strength and its timer, guide
 * progress, real-name and child-time values, and the ad and purchase counters. OnInit reads each
 * value from storage, using the property defaults as fallbacks, and OnRefresh reruns that load.
 * Only HangNumber and FullVideoAdNumber save themselves when they change; callers must save every
 * other field.
 */
using QFramework;

namespace FindingLoveGame
{
    public class PlayerBaseModel : AbstractModel, IPlayerBaseModel
    {
        private IStorage mStorage;
        private IReadOnlyGlobalConfigModel mReadonlyGlobalConfigModel;

        protected override void OnInit()
        {
            mStorage = this.GetUtility<IStorage>();
            // LastTime is stored under the key "UT", the same key that SaveDataCommand logs and
            // uploads as the save time.
            LastTime = mStorage.Load("UT", LastTime);
            Experience.Value = mStorage.Load("Experience", Experience.Value);
            Level.Value = mStorage.Load("Level", Level.Value);
            Skin.Value = mStorage.Load("Skin", Skin.Value);
            Strength = mStorage.Load("Strength", Strength);
            StrenCountTime = mStorage.Load("StrenCountTime", StrenCountTime);
            GuideId.Value = mStorage.Load("GuideId", GuideId.Value);
            RealNameStatus.Value = mStorage.Load("RealNameStatus", RealNameStatus.Value);
            ChildGameTime.Value = mStorage.Load("ChildGameTime", ChildGameTime.Value);
            HangNumber.Value = mStorage.Load("HangNumber", HangNumber.Value);
            FullVideoAdNumber.Value = mStorage.Load("FullVideoAdNumber",FullVideoAdNumber.Value);
            DailyBuyStrenTimes.Value = mStorage.Load("DailyBuyStrenTimes", DailyBuyStrenTimes.Value);
            // These are registered after the loads, so restoring the stored values does not
            // trigger these saves.
            HangNumber.Register(value =>
            {
                mStorage.Save("HangNumber", HangNumber.Value);
            });
            
            FullVideoAdNumber.Register(value =>
            {
                mStorage.Save("FullVideoAdNumber", FullVideoAdNumber.Value);
            });
        }

        public string LastTime { get; set; }

        /// <summary>
        /// Runs the whole of OnInit again, including both Register calls, so each refresh adds
        /// another pair of save handlers.
        /// </summary>
        public void OnRefresh()
        {
            this.OnInit();
        }

        public int StrenCountTime { get; set; }

        public BindableProperty<int> Experience { get; set; } = new BindableProperty<int>
        {
            Value = 0,
        };

        public BindableProperty<int> Level { get; set; } = new BindableProperty<int>
        {
            Value = 1,
        };

        public BindableProperty<string> Skin { get; set; } = new BindableProperty<string>
        {
            Value = "bg_gdf",
        };

        /// <summary>
        /// A plain int rather than a bindable property, so changes to it raise no notification. It
        /// starts at 3 before loading.
        /// </summary>
        public int Strength { get; set; } = 3;

        /// <summary>
        /// Iq, Eq and Money are neither loaded nor saved by this model.
        /// </summary>
        public BindableProperty<int> Iq { get; set; } = new BindableProperty<int>();
        public BindableProperty<int> Eq { get; set; } = new BindableProperty<int>();
        public BindableProperty<int> Money { get; set; } = new BindableProperty<int>();
        public BindableProperty<int> GuideId { get; set; } = new BindableProperty<int>
        {
            Value = 0,
        };
        
        public BindableProperty<int> RealNameStatus { get; set; } = new BindableProperty<int>
        {
            Value = 0,
        };
    
        public BindableProperty<int> ChildGameTime { get; set; } = new BindableProperty<int>
        {
            Value = 0,
        };
        
        /// <summary>
        /// Starts at 100 before OnInit replaces it with the stored value.
        /// </summary>
        public BindableProperty<int> HangNumber { get; set; } = new BindableProperty<int>
        {
            Value = 100,
        };
        
        public BindableProperty<int> FullVideoAdNumber { get; set; } = new BindableProperty<int>
        {
            Value = 0,
        };
        
        public BindableProperty<int> DailyBuyStrenTimes { get; set; } = new BindableProperty<int>
        {
            Value = 0,
        };
    }
}
