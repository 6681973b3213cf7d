/*
 * Shows the post-login window with the account icon and name, and either starts the game or logs
 * the player out. OnEnable sets the login type, shows a banner, loads the icon through the
 * ICON_URL table, and starts a guest login when no saved account exists. The Start button tells
 * the Android activity (Android only) and then enters the game. The Exit button optionally uploads
 * the save, wipes local save data and login state, and reopens ChooseWayWin.
 */
using QFramework;
using System.Collections.Generic;
using Base;
using FindingLoveGame;
using FindingLoveGame.Utils;
using Game;
using Game.View;
using UnityEngine;
using UnityEngine.UI;

public class EnterGameWin : BaseWindow
{
    /// <summary>
    /// Static so ChooseWayWin can set it before this window exists.
    /// </summary>
    public static LoginAcType CurLoginAcType;
    /// <summary>
    /// Created only on Android in RegisterUIEvent, and used only behind the same platform check.
    /// </summary>
    private AndroidJavaClass mainActivityClass;

    private readonly string _className = "com.unity3d.player.GameMainActivity";

    public EnterGameWin()
    {
        selfType = WindowType.EnterGameWin;
        scenesType = ScenesType.Lobby;
        resident = false;
        resName = "EnterGameWin";
        animType = AnimType.Scale;
        // Field initializers run before the constructor body, so ICON_URL is already created here.
        // All four login types get an icon name, which keeps the lookup in OnEnable from missing a
        // key.
        ICON_URL.Add((int)LoginAcType.WeiXin, "denglu_icon3");
        ICON_URL.Add((int)LoginAcType.CellPhone, "denglu_icon5");
        ICON_URL.Add((int)LoginAcType.Guest, "denglu_icon4");
        ICON_URL.Add((int)LoginAcType.Default, "denglu_icon4");
    }

    private readonly Dictionary<int, string> ICON_URL = new Dictionary<int, string>();
    protected override void OnEnable()
    {
        base.OnEnable();

        // The type is set to Guest just before the switch, so the Guest branch is the one taken
        // here.
        CurLoginAcType = LoginAcType.Guest;
        var nameTxt = transform.Find("Panel/NameTxt").GetComponent<Text>();
        switch (CurLoginAcType)
        {
            case LoginAcType.WeiXin:
                nameTxt.text = NetUtils.CurWxInfo.Name;
                break;
            case LoginAcType.Guest:
                MonoSingleton<CommonUI>.Instance.ShowBannerTips("登入成功", false, 0.8f, 141f);
                break;
            case LoginAcType.CellPhone:
                MonoSingleton<CommonUI>.Instance.ShowBannerTips("手机登入成功", false, 0.8f, 141f);
                break;
            default:
                break;
        }

        Debug.Log(CurLoginAcType);
        var iconImg = transform.Find("Panel/IcoImg").GetComponent<Image>();
        // The ?? only covers a null value. A login type missing from ICON_URL would make the
        // indexer throw before ?? is reached.
        var tex = resLoader.LoadSync<Texture2D>("login", ICON_URL[(int)CurLoginAcType] ?? "");

        iconImg.sprite = tex.CreateSprite();

        // Same rule as ChooseWayWin.pcLogin: a saved account is only logged, and without one a
        // guest login starts.
        if (NetworkFun.GetIns.CurrRAL != null)
        {
            Debug.Log("自动登录成功:" + NetworkFun.GetIns.CurrRAL.UID);
        }
        else
        {
            LoginUIWin.Ins.GuestLogin();
        }
    }

    protected override void RegisterUIEvent()
    {
        base.RegisterUIEvent();
        if (Application.platform == RuntimePlatform.Android)
        {
            mainActivityClass = new AndroidJavaClass(_className);
        }
        foreach (var btn in buttonList)
        {
            if (btn.name == "StartBtn")
            {
                btn.onClick.AddListener(() =>
                {
                    Log.I("SendToTAQ");
                    if(Application.platform==RuntimePlatform.Android)
                    {
                        // Calls the static Java method SendToTAQ with 1f before entering the game.
                        mainActivityClass.CallStatic("SendToTAQ", 1f);
                    }
                    toEnter();
                    Close(false);
                });
                continue;
            }

            if(btn.name == "ExitBtn")
            {
                btn.onClick.AddListener(() =>
                {
                    // Local data is handled only when SaveData.es3 exists. Logout clearing below
                    // runs either way.
                    if (ES3.FileExists("SaveData.es3"))
                    {
                        // 是否开启了云存档
                        if (TheGameUtils.IS_CLOUD_ARCHIVE != 0) {
                            ES3.CacheFile("SaveData.es3");
                            // With cloud archiving on, the file is cached and an online save
                            // command is sent before the local copy is deleted.
                            this.SendCommand(new SaveDataCommand(NetStatus.Online));
                        }
                        Log.I("清除本地存档");
                        ES3.DeleteFile("SaveData.es3");
                        // After deletion, Version is written as 100 and the file is cached again,
                        // so a fresh save starts from a known version.
                        ES3.Save("Version", 100);
                        ES3.CacheFile("SaveData.es3");
                    }
                    Close(false);
                    // Clears PlayerPrefs, the saved account and WeChat info, and resets real-name
                    // status (only when PBM and its status exist), so the next ChooseWayWin starts
                    // without a saved login.
                    PlayerPrefs.DeleteAll();
                    NetworkFun.GetIns.CurrRAL = null;
                    NetUtils.CurWxInfo = null;
                    if(TheGameUtils.PBM != null && TheGameUtils.PBM.RealNameStatus != null)
                        TheGameUtils.PBM.RealNameStatus.Value = (int)RealNameStatus.Default;
                    MonoSingleton<WindowManager>.Instance.OpenWindow(WindowType.ChooseWayWin);
                });
            }
        }
    }

    /// <summary>
    /// Re-runs the login for the current type. WeChat enters the game only from the login callback;
    /// Guest hands off to LoginUIWin. Other types do nothing.
    /// </summary>
    void onClkEnter() {

        switch (CurLoginAcType)
        {
            case LoginAcType.WeiXin:
                CommonIns<WeiXinLoginSc>.Ins.SendWxLogin(toEnter);
                break;
            case LoginAcType.Guest:
                LoginUIWin.Ins.GuestLogin();
                break;
        }
    }

    void toEnter() {
        LoginUIWin.Ins.EnterGame();
    }

    /// <summary>
    /// Both branches call toEnter only inside the network callback, so the game starts after the
    /// server answers.
    /// </summary>
    void pcLogin()
    {
        if (NetworkFun.GetIns.CurrRAL!=null)
        {
            NetworkFun.GetIns.AutoLogin((msg) =>
            {
                Debug.Log("自动登录成功:" + NetworkFun.GetIns.CurrRAL.UID);
                toEnter();
            });
        }
        else
        {
            NetworkFun.GetIns.GuestLogin((msg) =>
            {
                toEnter();
            });
        }
    }

}
