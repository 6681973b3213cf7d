/*
 * Sends a SaveDataCommand with the latest NetStatus every 60 seconds, starting 60 seconds after
 * the first SetOnlineStatus call, and once more at quit. Before that first call, nothing is saved.
 */
using FindingLoveGame;
using QFramework;

/// <summary>
/// 定时存档：SetOnlineStatus 之后每 60 秒和退出时发送 SaveDataCommand。
/// </summary>
public class SaveDataManager : MonoSingleton<SaveDataManager>, IController
{
    private NetStatus mStatus;
    private bool mStarted;

    public void SetOnlineStatus(NetStatus status)
    {
        mStatus = status;
        // Later calls only change the status.
        if (mStarted) return;
        mStarted = true;
        InvokeRepeating(nameof(Save), 60f, 60f);
    }

    private void Save()
    {
        this.SendCommand(new SaveDataCommand(mStatus));
    }

    private void OnApplicationQuit()
    {
        if (mStarted) Save();
    }

    IArchitecture IBelongToArchitecture.GetArchitecture()
    {
        return FindingLoveGame.FindingLoveGame.Interface;
    }
}
