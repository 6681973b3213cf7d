/// <summary>登录方式（PlayerPrefs 里没有记录时为 0 = NoType）。</summary>
public enum LoginAcType
{
    NoType = 0,
    /// <summary>
    /// The implicit values follow NoType: Guest is 1, WeiXin 2, CellPhone 3 and Default 4.
    /// Inserting a member renumbers every member after it.
    /// </summary>
    Guest,
    WeiXin,
    CellPhone,
    Default,
}

/// <summary>实名认证结果，存在 PlayerBaseModel.RealNameStatus。</summary>
public enum RealNameType
{
    NotCheck = 0,
    Child,
    Adult,
}

public enum RealNameStatus
{
    Default = 0,
}

namespace FindingLoveGame
{
    /// <summary>存档方式：只存本地或同时上传云端。</summary>
    public enum NetStatus
    {
        Offline = 0,
        Online = 1,
    }
}

/// <summary>运行时开关：HotSwitch 打开时显示微信登录并要求实名认证。</summary>
public class OtherDataManager : Singleton<OtherDataManager>
{
    public bool HotSwitch { get; set; }
}

/// <summary>跨场景的运行时数据。</summary>
public class RunTimeData
{
    public class SceneInfo
    {
        public string NextScenes;
        public string CurScene;
    }

    /// <summary>
    /// One instance, created with the type and never replaced, so every caller shares it.
    /// </summary>
    public static RunTimeData Instance { get; } = new RunTimeData();

    /// <summary>
    /// Getter only: the same SceneInfo object is kept, and its fields are changed in place.
    /// </summary>
    public SceneInfo SceneData { get; } = new SceneInfo();
}
