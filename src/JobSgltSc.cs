/*
 * Runs the idle job system: job and event config, salary, experience, promotions, random job
 * events and offline income. Start builds the derived config tables and restores saved event
 * buttons and offline earnings, then runs repeatAction every 3 seconds. Each tick rolls for an
 * event, pays salary, adds one experience point, and promotes the job when the next level's
 * requirement is met. State lives in IWorkModel (current job, experience per job id string, shown
 * and unique events, daily count) and is saved after each change.
 */
using FindingLoveGame;
using System ;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Common;
using QFramework;
using Utils.TimeUtils;
using Hall;
using Game.View;

// Job表基础，方便快捷关联型操作
public class JobConfigSon : JobConfig
{
    public int EQNeed;
    public int IQNeed;

    public Dictionary<int, float> RandomEvtDic = new Dictionary<int, float>();
    /// <summary>
    /// Copies every public property of the base config by reflection, then derives the IQ/EQ needs
    /// and the cumulative event table.
    /// </summary>
    public JobConfigSon(JobConfig jc)
    {
        PropertyInfo[] myProp = typeof(JobConfig).GetProperties();
        foreach (var item in myProp)
        {
            item.SetValue(this, item.GetValue(jc));
        }

        addNeed(Job_Req1);
        addNeed(Job_Req2);

        // Job_Event looks like "id|weight;id|weight", with weights out of 10000. Each id maps to
        // its running total. For example, "5|2000;7|3000" gives 5 → 0.2 and 7 → 0.5, so a roll can
        // be matched against increasing thresholds.
        float cumulative = 0;
        string[] eventPairs = jc.Job_Event.Split(';');
        foreach (var item in eventPairs)
        {
            var itemArr = item.Split('|');
            var per = int.Parse(itemArr[1]) / 10000f;
            RandomEvtDic[int.Parse(itemArr[0])] = per + cumulative;
            cumulative = per + cumulative;
        }
    }

    /// <summary>
    /// "0" means no requirement. Otherwise the format is "kind|amount": kind "1" adds to IQNeed,
    /// and any other kind adds to EQNeed. Two requirements of the same kind add together.
    /// </summary>
    void addNeed(string str) {
        if (str == "0") return;
        var nArr = str.Split('|');
        if (nArr[0] == "1")
        {
            IQNeed += int.Parse(nArr[1]);
        }
        else
        {
            EQNeed += int.Parse(nArr[1]);
        }
    }
}


public class EventCfgSon : EventCfg
{
    public int RewardId;
    public int RewardNum;

    /// <summary>
    /// Event_Reward is read as "rewardId|rewardCount". Both parts must parse as integers, or the
    /// constructor throws.
    /// </summary>
    public EventCfgSon(EventCfg data)
    {
        SomeUtils.CopyProp(data, this);
        RewardId = int.Parse(Event_Reward.Split('|')[0]);
        RewardNum = int.Parse(Event_Reward.Split('|')[1]);
    }
}

/// <summary>
/// 这个单例需要在加载游戏初始化后先加载自己一次，防止创建事件滞后导致事件检查时机错误
/// </summary>
public class JobSgltSc : MonoSingleton<JobSgltSc>, IController
{
    /// <summary>
    /// Tables built once in initData: JobDicById holds every job, and FirstIdsPerType holds
    /// separate copies of the level-1 jobs, which JobUnlockCellSc treats as the not-yet-unlocked
    /// job types.
    /// </summary>
    public static readonly string SPINE_URL = "s";
    public GameObject EvtBtnGO;
    public Transform winBook;
    public Dictionary<int, JobConfigSon> JobDicById = new();
    public Dictionary<int, EventCfgSon> EventCfgSonDic = new();
    ResLoader mResLoader = ResLoader.Allocate();
    public Dictionary<int, JobConfigSon> FirstIdsPerType = new();

    void Awake()
    {
    }

    void Start()
    {
        initData();

        // The first tick runs after 1 second, then one every 3 seconds. Salary, experience and
        // event rolls are all counted in these ticks.
        InvokeRepeating(nameof(repeatAction), 1f, 3);
    }

    public IPlayerBaseSystem PBS;
    public IWorkModel mWorkModel;

    void initData()
    {
        PBS = this.GetSystem<IPlayerBaseSystem>();
        mWorkModel = this.GetModel<IWorkModel>();

        foreach (var item in LoadingGameConf.Instance.GetJobConfigDict())
        {
            JobDicById.Add(item.Value.Job_ID, new JobConfigSon(item.Value));
            if (item.Value.Job_LV == 1)
            {
                FirstIdsPerType.Add(item.Value.Job_ID, new JobConfigSon(item.Value));
            }
        }

        foreach (var item in LoadingGameConf.Instance.EventCfgDic)
        {
            EventCfgSonDic.Add(item.Value.Event_ID, new EventCfgSon(item.Value));
        }

        // A new save gets an experience entry of 0 for the current job, so later reads by job id
        // string find a key.
        if (mWorkModel.JobExpDic.Keys.Count == 0) {
            mWorkModel.JobExpDic[mWorkModel.NowWorkID.Value.ToString()] = 0;
            mWorkModel.SaveJobExpDic();
        }
        #region 检查事件
        EvtBtnGO = mResLoader.LoadSync<GameObject>("JobEvtBtn");
        // The GetBookTrans message is sent before the three event buttons are created under
        // winBook.
        Common.EventManager.EventManager.SendMessage(Constant.EventName.GetBookTrans);
        // Exactly three event buttons exist. New events fill hidden ones, and CloseEvt hides them
        // again.
        for (int i = 0; i < 3; i++) {
            var eBtn = Instantiate(EvtBtnGO, winBook).GetComponent<JobEvtBtnSc>();
            eBtn.hide();

            evtBtnList.Add(eBtn);
        }

        foreach (var item in mWorkModel.JobEvtShowed)
        {
            getHideBtn().show(EventCfgSonDic[item]);
        }

        // On a new day the daily event counter goes back to 0, which reopens the Daily_Event_Limit
        // gate in randomEvt.
        if (TheGameUtils.JumpDay(this.GetSystem<IPlayerBaseSystem>()))
        {
            mWorkModel.DailyJobEvtTimes.Value = 0;
        }
        #endregion

        #region 离线收益
        var lastTime = this.GetSystem<IPlayerBaseSystem>().GetLastTime();

        if (lastTime != null)
        {
            // Elapsed time is the difference of the two ConvertDateTime integers. Income is paid
            // only above MIN_OFFLINE_GAP and is capped at MAX_OFFLINE_GAP.
            var deltaTime = int.Parse(TimeHelper.ConvertDateTime(System.DateTime.Now)) - int.Parse(lastTime);
            if (deltaTime > TheGameUtils.MIN_OFFLINE_GAP)
            {
                deltaTime = Mathf.Min(deltaTime, TheGameUtils.MAX_OFFLINE_GAP);
                // Salary is per day. If Job_Salary equals TOTAL_SEC_ONE_DAY_F, each unit of
                // deltaTime earns 1, so a gap of 600 earns 600.
                int money = (int)(JobDicById[mWorkModel.NowWorkID.Value].Job_Salary / SomeUtils.TOTAL_SEC_ONE_DAY_F * deltaTime);
                // The offline window opens one frame later instead of during Start.
                SomeUtils.WaitOneFrame(() =>
                {
                    var win = (JobOffLineWindow)MonoSingleton<WindowManager>.Instance.OpenWindow(WindowType.JobOffLineWindow);
                    win.InitData(money);
                });
            }
        }
        #endregion 离线收益
        this.SendCommand<UpdateProfessionPhotoCommand>();
    }

    /// <summary>
    /// Drops the first level-1 entry whose Job_Desc matches the given job. The break is needed
    /// because removing from a dictionary inside foreach would throw on the next step.
    /// </summary>
    public void TryToRemoveOneType(int id)
    {
        foreach (var item in FirstIdsPerType)
        {
            if (item.Value.Job_Desc == JobDicById[id].Job_Desc)
            {
                FirstIdsPerType.Remove(item.Key);
                break;
            }
        }
    }
    int repeatI = 0;

    /// <summary>
    /// Per tick: event roll, then salary (per-second total × Work_Rate), then +1 experience for the
    /// current job, then the promotion check. Finally the job page (if open) and the lobby button
    /// are updated.
    /// </summary>
    void repeatAction() {
        randomEvt();
        int money = (int)(GetCurrPerSecTotalSalary * TheGameUtils.Work_Rate);
        this.GetSystem<IPlayerBaseSystem>().AddMoney(money, false);
        mWorkModel.JobExpDic[mWorkModel.NowWorkID.Value.ToString()] += 1;
        mWorkModel.SaveJobExpDic();
        checkJobLevelUp();

        // 如果当前打开的界面是JobPage
        JobPageSc.Ins?.UpdateView();

        // 不能设置在OnEnable 而是调用  界面不一定打开
        CommonIns<JobLobbyBtnSc>.Ins.AddSalary(money);
    }
    
    void randomEvt()
    {
        if (TheGameUtils.PBS.GetLevel() < TheGameUtils.Event_Open_Level)
        {
            return;
        }
        // repeatI counts ticks even while the two limits below block events, so an event can roll
        // on the first tick after a limit clears.
        repeatI++;

        if (mWorkModel.JobEvtShowed.Count >= TheGameUtils.Max_Event_Limit)
        {
            return;
        }
        if (mWorkModel.DailyJobEvtTimes.Value >= TheGameUtils.Daily_Event_Limit)
        {
            return;
        }

        // A roll happens only once every Random_Event_Rate counted ticks. Reaching the threshold
        // resets the counter.
        if (repeatI < TheGameUtils.Random_Event_Rate) return;
        repeatI = 0;

        int id = SomeUtils.GetRandomId(JobDicById[mWorkModel.NowWorkID.Value].RandomEvtDic);
        // An id counts only if it is positive, not already shown, and not a unique event that
        // appeared before. Otherwise the tick passes with no event.
        if (id > 0 && mWorkModel.JobEvtShowed.IndexOf(id) == -1 && mWorkModel.UniqueEvtIds.IndexOf(id) == -1)
        {
            mWorkModel.JobEvtShowed.Add(id);
            mWorkModel.SaveJobEvtShowed();
            mWorkModel.DailyJobEvtTimes.Value++;
            // Unique events go into UniqueEvtIds and are saved, so the check above never shows
            // them again.
            if (EventCfgSonDic[id].Is_Unique == 1) {
                mWorkModel.UniqueEvtIds.Add(id);
                mWorkModel.SaveUniqueEvtIds();
            }

            foreach (var item in evtBtnList)
            {
                if (item.IsHiding) {
                    item.show(EventCfgSonDic[id]);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Removes the event from the saved shown list, then hides the button that shows it.
    /// </summary>
    public void CloseEvt(int id) {
        var index = mWorkModel.JobEvtShowed.IndexOf(id);
        mWorkModel.JobEvtShowed.RemoveAt(index);
        mWorkModel.SaveJobEvtShowed();

        foreach (var item in evtBtnList)
        {
            if (item.ecs.Event_ID == id) {
                item.hide();
                break;
            }
        }
    }

    private List<JobEvtBtnSc> evtBtnList = new ();
    JobEvtBtnSc getHideBtn()
    {
        foreach (var item in evtBtnList)
        {
            if (item.IsHiding) return item;
        }
        return null;
    }

    /// <summary>
    /// 通过间隔时间、基础收入获得收入
    /// </summary>
    /// <param name="deltaTime"></param>
    /// <param name="salary"></param>
    /// <returns></returns>
    float getSalaryByTime(int deltaTime, int salary) {
        // Turns a daily salary into earnings over deltaTime. For example, 1 × salary /
        // TOTAL_SEC_ONE_DAY_F is the per-second rate.
        return deltaTime * (salary / SomeUtils.TOTAL_SEC_ONE_DAY_F);
    }

    /// <summary>
    /// Experience is stored per job id string. Promotion moves the stored value to the next job's
    /// key instead of resetting it.
    /// </summary>
    void checkJobLevelUp() {
        var jobData = JobDicById[mWorkModel.NowWorkID.Value];
        int nextId = jobData.Next_ID;
        if (nextId == 0) // 最后一个工作
        {
            // For the last job in a chain (Next_ID 0), experience is capped at that job's
            // Job_Req_Exp.
            mWorkModel.JobExpDic[mWorkModel.NowWorkID.Value.ToString()] = GetExp(mWorkModel.NowWorkID.Value) > jobData.Job_Req_Exp ? jobData.Job_Req_Exp : GetExp(mWorkModel.NowWorkID.Value);
            mWorkModel.SaveJobExpDic();
            return;
        }
        var nextData = JobDicById[nextId];
        int nextReqExp = nextData.Job_Req_Exp;
        // The next job's Job_Req_Exp is the threshold. For example, 120 experience against a
        // requirement of 100 promotes, and the new job's entry starts at 120.
        if (GetExp(mWorkModel.NowWorkID.Value) >= nextReqExp) {
            // Rebuilds the dictionary with the current job's key renamed to the next job id. Every
            // value is kept as it was.
            mWorkModel.JobExpDic = mWorkModel.JobExpDic.ToDictionary((k) =>
            {
                return k.Key == mWorkModel.NowWorkID.Value.ToString() ? nextData.Job_ID.ToString() : k.Key;
            }, (v) =>
            {
                return v.Value;
            });
            mWorkModel.SaveJobExpDic();

            mWorkModel.NowWorkID.Value = nextData.Job_ID;

            // Reaching the last job sets its experience to exactly the requirement just met.
            if (JobDicById[mWorkModel.NowWorkID.Value].Next_ID == 0) {
                mWorkModel.JobExpDic[mWorkModel.NowWorkID.Value.ToString()] = nextReqExp;
            }
            
            mWorkModel.SaveJobExpDic();
            CommonIns<JobLobbyBtnSc>.Ins.UpdateView();
        }
    }

    public int GetExp(int ID) {
        return mWorkModel.JobExpDic[ID.ToString()];
    }

    /// <summary>
    ///  当前职业基础和 加成的和
    /// </summary>
    public float GetCurrPerSecTotalSalary
    {
        get
        {
            // Base per-second salary plus the BuffType1001 bonus. That bonus is also a daily
            // amount, so it is divided by the seconds in a day.
            return getSalaryByTime(1, JobDicById[mWorkModel.NowWorkID.Value].Job_Salary) + this.GetModel<IBuffModel>().GetBuffAddition((int)BuffType.BuffType1001) / SomeUtils.TOTAL_SEC_ONE_DAY_F;
        }
    }

    public float CurrJobSalaryPerSec { get { return JobDicById[mWorkModel.NowWorkID.Value].Job_Salary / SomeUtils.TOTAL_SEC_ONE_DAY_F; } }

    void Update()
    {

    }

    IArchitecture IBelongToArchitecture.GetArchitecture()
    {
        return Architecture<FindingLoveGame.FindingLoveGame>.Interface;
    }
}
