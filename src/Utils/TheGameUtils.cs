/*
 * Global tunables and shared references. Init needs mReadOnlyGlobalConfigModel set first. It
 * overwrites any public static field whose name matches a Global_Const row, and after that always
 * sets MAX_OFFLINE_GAP from Work_Offline_Max_Limit, so a row for MAX_OFFLINE_GAP has no lasting
 * effect. JumpDay and the icon loader read player and item data.
 */
using System;
using System.Reflection;
using FindingLoveGame;
using QFramework;
using UnityEngine;

/// <summary>
/// 全局常量与常用引用。数值类常量在 Init 时由 Global_Const 表覆盖（表里的 Name 即字段名）。
/// </summary>
public static class TheGameUtils
{
    public static IPlayerBaseSystem PBS;
    public static IPlayerBaseModel PBM;
    public static IReadOnlyGlobalConfigModel mReadOnlyGlobalConfigModel;

    // 是否开启云存档，登录前就要用到，所以不在表里
    public static int IS_CLOUD_ARCHIVE = 1;

    public static int ADD_STREN_NUM = 5;
    public static int MAX_BUY_STREN_TIME = 3;
    public static int MIN_OFFLINE_GAP = 60;
    public static int MAX_OFFLINE_GAP = 28800;
    public static int Event_Open_Level = 1;
    public static int Max_Event_Limit = 3;
    public static int Daily_Event_Limit = 10;
    public static int Random_Event_Rate = 2;
    public static float Work_Rate = 3;
    public static int Work_Offline_Max_Limit = 28800;
    public static int HourToSec = 3600;

    public static string MAX_TXT = "MAX";
    public static string GAME_PRIVACY_URL = "https://findinglove.example/privacy.html";
    public static string USER_AGREEMENT_URL = "https://findinglove.example/agreement.html";
    public static string TIP_WIN_NAME = "提示";

    /// <summary>
    /// ScreenShot.TakeScreenShot 写出的截图文件。
    /// </summary>
    public static string SCREEN_SHOT_URL => Application.persistentDataPath + "/screenshot.png";

    public static void Init()
    {
        foreach (var item in mReadOnlyGlobalConfigModel.GlobalConstDict.Values)
        {
            // The name match is case-sensitive. A row with no matching public static field is
            // skipped through field?.
            FieldInfo field = typeof(TheGameUtils).GetField(item.Name, BindingFlags.Public | BindingFlags.Static);
            // Convert.ChangeType converts each value to its own field's type, so int fields get
            // ints and float fields such as Work_Rate get floats. A value that cannot be converted
            // throws.
            field?.SetValue(null, Convert.ChangeType(item.Value, field.FieldType));
        }
        // 离线收益的上限就是界面上提示的可领取时长
        MAX_OFFLINE_GAP = Work_Offline_Max_Limit;
    }

    /// <summary>
    /// 上次存档是在今天之前的某一天，则算跨天。没有存档时不算。
    /// </summary>
    public static bool JumpDay(IPlayerBaseSystem pbs)
    {
        var lastTime = pbs.GetLastTime();
        if (lastTime == null)
        {
            return false;
        }
        // The stored value is Unix seconds in text. It is compared by local calendar day: a save
        // at 23:50 yesterday checked at 00:10 today gives true, and a save at 00:10 today gives
        // false.
        return DateTimeOffset.FromUnixTimeSeconds(long.Parse(lastTime)).LocalDateTime.Date < DateTime.Now.Date;
    }

    /// <summary>
    /// 道具图标：金币用 common_icon3，小物件在 xiaowujian，其余道具在 suipian；找不到返回 null。
    /// </summary>
    public static Sprite GetIconHtfxSpriteById(int id)
    {
        Texture2D tex = null;
        if (id == 10000)
        {
            tex = ResLoader.Allocate().LoadSync<Texture2D>("common", "common_icon3");
        }
        else if (LoadingChapterConf.Instance.ItemConfigDictById.TryGetValue(id, out var item))
        {
            // Items of Type 1 load from the xiaowujian bundle and all others from suipian. A null
            // Icon is passed as "".
            tex = ResLoader.Allocate().LoadSync<Texture2D>(item.Type == 1 ? "xiaowujian" : "suipian", item.Icon ?? "");
        }
        // Ids that are not 10000 and not in ItemConfigDictById leave tex null, so the method
        // returns null.
        return tex == null ? null : tex.CreateSprite();
    }
}
