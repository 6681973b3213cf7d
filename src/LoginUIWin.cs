/*
 * Runs the login window. On enable it sends an "init" HTTP request, and that callback restores the
 * last login type: a stored WeChat identity wins, otherwise a saved guest record is loaded. init
 * then routes by login type to EnterGameWin, either directly or through pcLogin once a guest
 * record exists, and GuestLogin registers a new visitor before joining pcLogin. Other windows call
 * EnterGame through the static Ins; it loads save data if needed, applies the real-name age gate
 * when HotSwitch is on, and realEnter saves the login type and hands control to GameManager.
 */
using DG.Tweening;
using Flove;
using FindingLoveGame;
using Game.View;
using Manager;
using QFramework;
using System;
using UnityEngine;
using UnityEngine.UI;

public class LoginUIWin : BaseWindow
{
    /// <summary>
    /// 最后一次登录的登录类型、用于快速判断
    /// </summary>
    public static readonly string LAST_LOGIN_TYPE_LB = "LAST_LOGIN_TYPE_LB";
    /// <summary>
    /// Set only in init, after the init response arrives, and cleared in OnDisable, so callers such
    /// as RealNameWin find it null before then or after this window closes.
    /// </summary>
    public static LoginUIWin Ins;
    private Text versionText;

    public LoginUIWin() : base()
    {
        selfType = WindowType.LoginUIWin;
        scenesType = ScenesType.Lobby;
        resident = false;
        resName = "LoginUI";
        animType = AnimType.None;
        openAudio = OpenAudio.Open;
        closeAudio = CloseAudio.Open;
    }

    protected override void Awake()
    {
        base.Awake();

      
        // Requires a direct child named "Version" that carries a Text component.
        versionText = transform.Find("Version").GetComponent<Text>();

        versionText.text = "版本号：" + this.GetSystem<IVersionSystem>().UpdateVersion();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        //从http方式登录
        Flove.Init initObj = new Flove.Init();
        initObj.Ut = NetworkFun.GetIns.getUT();
        // Derived from the same UT sent in the request and kept in 397..1276 for any non-negative
        // UT; for example, UT 1000 gives 1000 % 877 = 123, plus 397 = 520.
        initObj.Magic = initObj.Ut % 877L + 397L;

        // Nothing else in the login chain runs until this response reaches initCallBack.
        Network.HTTPController.SendHttpReq("init", initObj, initCallBack);
    }

    private void initCallBack(byte[] msg)
    {
        RInit rinit_info = NetUtilsEx.Deserialize<RInit>(msg);
        Log.I(rinit_info.Code);
        Log.I(rinit_info.Values["iosAV"]);
        // HotSwitch is forced off here, so unless something sets it again before afterLoad, the
        // real-name check is skipped and the iPhone branch in init is not taken.
        Singleton<OtherDataManager>.Instance.HotSwitch = false;
        onConnect();
    }

    private void onConnect()
    {
        // 记录上次的登录类型
        EnterGameWin.CurLoginAcType = (LoginAcType)PlayerPrefs.GetInt(LAST_LOGIN_TYPE_LB, 0);
        // A stored WeChat identity overrides whatever type was saved.
        if (FindingLoveGame.Utils.NetUtils.TryGetWxInfo())
        {
            Debug.Log(string.Format("本地已有微信UID：{0}", FindingLoveGame.Utils.NetUtils.CurWxInfo.Uid));
            EnterGameWin.CurLoginAcType = LoginAcType.WeiXin;
        }
        else
        {
            //初始化数据--验证是否已经有账号登录过
            string tempSave = PlayerPrefs.GetString(NetworkFun.GUEST_SAVE_LABEL);
            // An empty string means no guest save exists, so CurrRAL is left unchanged and pcLogin
            // may find nothing.
            if (tempSave != "")
            {
                NetworkFun.GetIns.CurrRAL = NetworkFun.GetIns.StrToR(tempSave);
                Debug.Log("本地已有游客UID：" + NetworkFun.GetIns.CurrRAL.UID + "\n)");
            }
            else
            {
                Debug.Log("存档无UID：");
            }
        }


        init();
    }

    private void init()
    {
        Ins = this;
        switch (EnterGameWin.CurLoginAcType)
        {
            // On a first run the type becomes Guest, and every platform branch opens EnterGameWin.
            case LoginAcType.NoType:
                EnterGameWin.CurLoginAcType = LoginAcType.Guest;
                if (Application.platform == RuntimePlatform.Android)
                {
                    MonoSingleton<WindowManager>.Instance.OpenWindow(WindowType.EnterGameWin);
                }
                else if (Application.platform == RuntimePlatform.IPhonePlayer && Singleton<OtherDataManager>.Instance.HotSwitch)
                {
                    MonoSingleton<WindowManager>.Instance.OpenWindow(WindowType.EnterGameWin);

                }
                else
                {
                    MonoSingleton<WindowManager>.Instance.OpenWindow(WindowType.EnterGameWin);

                }
                break;
            case LoginAcType.WeiXin:
                toOpenEnterGameWin();
                break;
            case LoginAcType.Guest:
                pcLogin();
                break;
            // No window is opened for this type.
            case LoginAcType.CellPhone:
                break;
        }
    }

    public void GuestLogin()
    {
        AuthLogin loginObj = new AuthLogin();
        loginObj.UT = NetworkFun.GetIns.getUT();
        // The token is an MD5 of the second salt joined to an MD5 of the first salt plus UT, which
        // ties it to the UT sent with it.
        loginObj.Token = NetUtilsEx.Md5Sum(NetworkSglt.loginSalt2 + NetUtilsEx.Md5Sum(NetworkSglt.loginSalt1 + loginObj.UT));

        Network.HTTPController.SendHttpReq("visitor-reg", loginObj, VistorRegCallBack);
    }

    /// <summary>
    /// 游客注册登录
    /// </summary>
    /// <param name="msg"></param>
    private void VistorRegCallBack(byte[] msg)
    {
        RAuthLogin loginRsp = NetUtilsEx.Deserialize<RAuthLogin>(msg);
        if (loginRsp.Code == 1)
        {
            // The returned password is decrypted with the response's own UT before the record is
            // stored.
            loginRsp.PWD = AuthHelper.DecryptB64Pwd(loginRsp.PWD, loginRsp.UT);
            NetworkFun.GetIns.setRAuthLogin(loginRsp);
            pcLogin();
        }
        else
        {
            Debug.Log("注册失败");
        }
    }

    private void pcLogin()
    {
        // CurrRAL is filled by onConnect from the saved guest string; when it is null the flow
        // stops here with only a log line.
        if (NetworkFun.GetIns.CurrRAL != null)
        {
            Debug.Log("自动登录成功:" + NetworkFun.GetIns.CurrRAL.UID);
            toOpenEnterGameWin();
        }
        else
        {
            Debug.Log("本地没有存档");
        }
    }

    private void toOpenEnterGameWin()
    {
        MonoSingleton<WindowManager>.Instance.OpenWindow(WindowType.EnterGameWin);
    }


    protected override void OnDisable()
    {
        base.OnDisable();
        Ins = null;
    }

    /// <summary>
    /// Must be assigned before EnterGame runs, and realEnter sets it back to null.
    /// </summary>
    public GameManager gm;
    public void EnterGame()
    {
        Log.I("entergame");
        // A null PBM means save data is not loaded yet; afterLoad is passed as the continuation,
        // so both paths end in afterLoad.
        if (TheGameUtils.PBM == null)
        {
            gm.LoadSaveData(afterLoad);
        }
        else
        {
            afterLoad();
        }
    }

    private void afterLoad()
    {
        if (Singleton<OtherDataManager>.Instance.HotSwitch)
        {
            Debug.Log(string.Format("In-afterLoad:{0}", EnterGameWin.CurLoginAcType));
            //取玩家身份信息
            Debug.Log(string.Format("实名认证：{0}", TheGameUtils.PBM.RealNameStatus.Value));
            // Status values other than the three handled cases match no branch, so nothing is
            // opened.
            RealNameType real_name_type = (RealNameType)TheGameUtils.PBM.RealNameStatus.Value;
            switch (real_name_type)
            {
                case RealNameType.NotCheck:
                    MonoSingleton<WindowManager>.Instance.OpenWindow(WindowType.RealNameWin);
                    break;
                case RealNameType.Child:
                    DayOfWeek today = DateTime.Now.DayOfWeek;
                    //周五、周六、周日的20:00-21:00
                    if (today == DayOfWeek.Friday || today == DayOfWeek.Saturday || today == DayOfWeek.Sunday)
                    {
                        // Hour 20 covers 20:00 to 20:59: a Saturday at 20:30 enters, while a
                        // Saturday at 21:05 or a Thursday at 20:30 shows the tip. The break inside
                        // leaves the switch so the tip is skipped.
                        if (DateTime.Now.Hour == 20)
                        {
                            realEnter();
                            break;
                        }
                    }
                    // The tip's callback reopens EnterGameWin and closes the tip; the game is not
                    // entered.
                    MonoSingleton<WindowManager>.Instance.ShowTips(TheGameUtils.TIP_WIN_NAME, "仅允许未成年人在周五、周六、周日和法定节假日的 20:00 至 21:00 进行游戏。", () =>
                     {
                         MonoSingleton<WindowManager>.Instance.OpenWindow(WindowType.EnterGameWin);
                         MonoSingleton<WindowManager>.Instance.CloseWindow(WindowType.TipsWindow);
                     });
                    break;
                case RealNameType.Adult:
                    realEnter();
                    break;
            }
        }
        else
        {
            realEnter();
        }
    }
    private void realEnter()
    {
        Log.I("realenter: {0}", EnterGameWin.CurLoginAcType);
        // Saved so that the next onConnect starts from this login type.
        PlayerPrefs.SetInt(LAST_LOGIN_TYPE_LB, (int)EnterGameWin.CurLoginAcType);
        // This window closes before GameManager takes over, and the gm reference is dropped
        // afterwards.
        Close(false);
        gm.AfterLogin();
        gm = null;
    }


}
