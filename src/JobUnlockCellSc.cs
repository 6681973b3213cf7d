/*
 * Fills a job-unlock cell and switches the player's job when the cell is confirmed. Start loads
 * the job icon and shows only the IQ/EQ rows the job needs, with current/required values. When
 * just one row is shown, it moves that row to the middle. ConfirmChange checks both stats and then
 * makes the job current through JobSgltSc's work model.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using QFramework;

public class JobUnlockCellSc : MonoBehaviour
{
    public int WorkId;

    Text IQText;
    Text EQText;
    Transform IQTrans;
    Transform EQTrans;

    Text JobName;

    ResLoader mResLoader = ResLoader.Allocate();
    void Start()
    {
        IQTrans = transform.Find("IQ");
        EQTrans = transform.Find("EQ");
        JobName = transform.Find("JobName").GetComponent<Text>();
        IQText = IQTrans.Find("IQText").GetComponent<Text>();
        EQText = EQTrans.Find("EQText").GetComponent<Text>();
        // Both rows start hidden at scale zero. Only the needed rows are shown again below.
        IQTrans.localScale = Vector3.zero;
        EQTrans.localScale = Vector3.zero;

        var cfg = JobSgltSc.Instance.JobDicById[WorkId];


        var tex = mResLoader.LoadSync<Texture2D>("jobbigicon", "工作图标"+ cfg.Job_Desc);
        var sp = tex.CreateSprite();
        transform.Find("IconImg").GetComponent<Image>().sprite = sp;

        Transform icon = null;
        if (cfg.IQNeed > 0)
        {
            IQTrans.localScale = Vector3.one;
            IQText.text = $"{JobSgltSc.Instance.PBS.GetIq()}/{cfg.IQNeed}";
            icon = IQTrans;
        }
        if (cfg.EQNeed > 0)
        {
            EQTrans.localScale = Vector3.one;
            EQText.text = $"{JobSgltSc.Instance.PBS.GetEq()}/{cfg.EQNeed}";
            // icon ends as the only shown row: IQ only → IQTrans, EQ only → EQTrans, both → null,
            // so two rows keep their layout.
            icon = icon ? null : EQTrans;
        }
        if (icon)
        {
            Vector3 pos = icon.localPosition;
            // A single row is moved to the midpoint of the two rows' heights.
            pos.y = (EQTrans.localPosition.y + IQTrans.localPosition.y) / 2;
            icon.localPosition = pos;
        }
        
        JobName.text = cfg.Job_Desc;
    }

    /// <summary>
    /// 智商、情商都达到要求时换成这个职业，该职业从待解锁列表移除。已有这一类职业的某一级时换回那一级，经验保留。
    /// </summary>
    public void ConfirmChange()
    {
        var job = JobSgltSc.Instance;
        var cfg = job.JobDicById[WorkId];
        if (job.PBS.GetIq() < cfg.IQNeed || job.PBS.GetEq() < cfg.EQNeed) return;
        // Looks for any held job (any key in JobExpDic) with the same Job_Desc. FirstOrDefault
        // gives 0 when none is found, so the cell's own WorkId is used then.
        var held = job.mWorkModel.JobExpDic.Keys.Select(int.Parse).FirstOrDefault(id => job.JobDicById[id].Job_Desc == cfg.Job_Desc);
        var workId = held > 0 ? held : WorkId;
        // TryAdd leaves existing experience unchanged and adds 0 only for a job not yet held.
        job.mWorkModel.JobExpDic.TryAdd(workId.ToString(), 0);
        job.mWorkModel.SaveJobExpDic();
        job.mWorkModel.NowWorkID.Value = workId;
        // The type is removed by this cell's WorkId, which matches on Job_Desc.
        job.TryToRemoveOneType(WorkId);
    }

    void Update()
    {

    }

    void OnDestroy()
    {
        // Returns the loader's resources to the cache when the cell is destroyed.
        mResLoader.Recycle2Cache();
        mResLoader = null;
    }
}
