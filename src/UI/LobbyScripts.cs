using FindingLoveGame;
using Game.View;
using QFramework;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lobby's job button: the current job and its salary per day, and the last salary tick.
/// </summary>
public class JobLobbyBtnSc : CommonIns<JobLobbyBtnSc>
{
    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(() => WindowManager.Instance.OpenWindow(WindowType.JobWindow));
    }

    public void UpdateView()
    {
        var job = JobSgltSc.Instance;
        var cfg = job.JobDicById[job.mWorkModel.NowWorkID.Value];
        transform.Find("JobName").GetComponent<Text>().text = cfg.Job_Desc;
        transform.Find("Salary").GetComponent<Text>().text = $"{cfg.Job_Salary}/天";
    }

    /// <summary>
    /// Called on each salary tick; it refreshes the job too, so the button shows it from the first
    /// tick on.
    /// </summary>
    public void AddSalary(int money)
    {
        UpdateView();
        transform.Find("AddTxt").GetComponent<Text>().text = $"+{money}";
    }
}

/// <summary>
/// A job event button in the lobby book (layout JobEvtBtn); a click opens the event.
/// </summary>
public class JobEvtBtnSc : MonoBehaviour
{
    public EventCfgSon ecs;

    public bool IsHiding => !gameObject.activeSelf;

    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(() =>
            ((JobEvtWindow)WindowManager.Instance.OpenWindow(WindowType.JobEvtWindow)).InitData(ecs));
    }

    public void show(EventCfgSon data)
    {
        ecs = data;
        transform.Find("Name").GetComponent<Text>().text = data.Event_Name;
        gameObject.SetActive(true);
    }

    public void hide()
    {
        gameObject.SetActive(false);
    }
}

/// <summary>
/// The job page (layout JobPage): a cell per job type other than the current one.
/// </summary>
public class JobPageSc : MonoBehaviour
{
    public static JobPageSc Ins;
    public JobUnlockCellSc CurCellSc;

    private void OnEnable()
    {
        Ins = this;
        UpdateView();
    }

    private void OnDisable()
    {
        Ins = null;
    }

    /// <summary>
    /// Rebuilds the cells from the inactive template; the selected job stays selected.
    /// </summary>
    public void UpdateView()
    {
        var template = transform.Find("Content/JobUnlockCell");
        var content = template.parent;
        var selected = CurCellSc != null ? CurCellSc.WorkId : 0;
        CurCellSc = null;
        for (var i = content.childCount - 1; i >= 0; i--)
        {
            var child = content.GetChild(i).gameObject;
            if (child.activeSelf)
            {
                Destroy(child);
            }
        }

        var job = JobSgltSc.Instance;
        var current = job.JobDicById[job.mWorkModel.NowWorkID.Value].Job_Desc;
        foreach (var item in job.FirstIdsPerType)
        {
            if (item.Value.Job_Desc == current) continue;
            var cell = Instantiate(template, content).GetComponent<JobUnlockCellSc>();
            cell.WorkId = item.Key;
            cell.GetComponent<Button>().onClick.AddListener(() => CurCellSc = cell);
            if (cell.WorkId == selected)
            {
                CurCellSc = cell;
            }
            cell.gameObject.SetActive(true);
        }
    }
}

/// <summary>
/// The lobby's share button: takes a shot of the MainCameraForShot camera and opens ShareImgWin.
/// </summary>
public class ScreenshotSc : CommonIns<ScreenshotSc>
{
    public Texture2D CurrTexture2D;

    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            CurrTexture2D = GameObject.Find("ScreenShot").GetComponent<ScreenShot>()
                .TakeScreenShot(GameObject.Find("MainCameraForShot").GetComponent<Camera>(), new Rect(0, 0, 360, 640));
            WindowManager.Instance.OpenWindow(WindowType.ShareImgWin);
        });
    }
}

namespace Hall
{
    /// <summary>
    /// The lobby's level-choice button: opens ChapterWindow, red while the current chapter has
    /// parts left to play.
    /// </summary>
    public class ChooseLvlBtnSc : MonoBehaviour, IController
    {
        public static ChooseLvlBtnSc Ins;

        private void Awake()
        {
            Ins = this;
            GetComponent<Button>().onClick.AddListener(() => WindowManager.Instance.OpenWindow(WindowType.ChapterWindow));
        }

        public void UpdateRed()
        {
            var model = this.GetModel<IStoryModel>();
            var index = model.GetChapterIndex();
            model.GetChapterDataDict().TryGetValue(index.ToString(), out var data);
            var played = data == null ? 0 : data.PassPart.Count;
            if (played < LoadingChapterConf.Instance.GroupConfigDictById[index].Count)
            {
                RedPointSc.Instance.ShowRedPoint(transform, Vector3.zero);
            }
            else
            {
                RedPointSc.Instance.HideRedPoint(transform);
            }
        }

        IArchitecture IBelongToArchitecture.GetArchitecture()
        {
            return FindingLoveGame.FindingLoveGame.Interface;
        }
    }

    /// <summary>
    /// The lobby's stamina: child Text "Num" shows it; changeStrenNum spends or adds it.
    /// </summary>
    public class StrengthGOSc : MonoSingleton<StrengthGOSc>, IController
    {
        private void OnEnable()
        {
            Common.EventManager.EventManager.AddListener(Common.Constant.EventName.UpdateStrength, UpdateView);
            UpdateView();
        }

        private void OnDisable()
        {
            Common.EventManager.EventManager.RemoveListener(Common.Constant.EventName.UpdateStrength, UpdateView);
        }

        /// <summary>
        /// Refuses, changing nothing, when the stamina would drop below 0.
        /// </summary>
        public bool changeStrenNum(int num)
        {
            var system = this.GetSystem<IPlayerBaseSystem>();
            if (system.GetStrength() + num < 0)
            {
                return false;
            }
            system.AddStrength(num);
            UpdateView();
            return true;
        }

        private void UpdateView()
        {
            // The instance made when no lobby exists has no Num text.
            var num = transform.Find("Num");
            if (num != null)
            {
                num.GetComponent<Text>().text = this.GetSystem<IPlayerBaseSystem>().GetStrength().ToString();
            }
        }

        IArchitecture IBelongToArchitecture.GetArchitecture()
        {
            return FindingLoveGame.FindingLoveGame.Interface;
        }
    }
}
