/*
 * Holds work progress, loaded from IStorage at init. NowWorkID and DailyJobEvtTimes save
 * themselves whenever their value changes. JobExpDic, JobEvtShowed and UniqueEvtIds are plain
 * collections, so callers must call the matching Save method after editing them.
 */
using System.Collections.Generic;
using System.Linq;
using Hall;
using QFramework;

namespace FindingLoveGame
{
    /// <summary>
    /// 工作：各职业经验、当前职业、今日事件次数、正在显示的事件和已出现过的唯一事件。
    /// </summary>
    public class WorkModel : AbstractModel, IWorkModel
    {
        private IStorage mStorage;

        protected override void OnInit()
        {
            mStorage = this.GetUtility<IStorage>();
            // 没有存档时从编号最小的职业做起
            NowWorkID.Value = mStorage.Load("NowWorkID", LoadingGameConf.Instance.GetJobConfigDict().Keys.DefaultIfEmpty().Min());
            DailyJobEvtTimes.Value = mStorage.Load("DailyJobEvtTimes", 0);
            JobExpDic = mStorage.Load("JobExpDic", JobExpDic);
            JobEvtShowed = mStorage.Load("JobEvtShowed", JobEvtShowed);
            UniqueEvtIds = mStorage.Load("UniqueEvtIds", UniqueEvtIds);
            // Registered after loading, so the loaded values are not saved back at once.
            NowWorkID.Register(value => mStorage.Save("NowWorkID", value));
            DailyJobEvtTimes.Register(value => mStorage.Save("DailyJobEvtTimes", value));
        }

        /// <summary>
        /// Publicly settable; a replaced dictionary is stored only by the next SaveJobExpDic call.
        /// </summary>
        public Dictionary<string, int> JobExpDic { get; set; } = new Dictionary<string, int>();
        public BindableProperty<int> NowWorkID { get; } = new BindableProperty<int>();
        public BindableProperty<int> DailyJobEvtTimes { get; } = new BindableProperty<int>();
        public List<int> JobEvtShowed { get; private set; } = new List<int>();
        public List<int> UniqueEvtIds { get; private set; } = new List<int>();

        public void SaveJobExpDic()
        {
            mStorage.Save("JobExpDic", JobExpDic);
        }

        public void SaveJobEvtShowed()
        {
            mStorage.Save("JobEvtShowed", JobEvtShowed);
        }

        public void SaveUniqueEvtIds()
        {
            mStorage.Save("UniqueEvtIds", UniqueEvtIds);
        }
    }
}
