/*
 * Shows the lobby window for picking a login method, then sends the player on to the EnterGameWin
 * window. OnEnable shows or hides the WeChat button from a remote switch and makes sure the WeChat
 * login component exists. RegisterUIEvent then binds guest, WeChat and account buttons by name.
 * Each login button records the chosen type in the static EnterGameWin.CurLoginAcType before it
 * starts a login, so the next window can read it.
 */
using FindingLoveGame;
using FindingLoveGame.Utils;
using Game;
using Game.View;
using UnityEngine;
using UnityEngine.UI;

public class ChooseWayWin : BaseWindow
{
    private GameObject wxBtn;

    /// <summary>
    /// Sets the window's identity, owning scene, prefab resource name and open animation. resident
    /// = false marks the window as not kept around.
    /// </summary>
    public ChooseWayWin()
    {
        selfType = WindowType.ChooseWayWin;
        scenesType = ScenesType.Lobby;
        resident = false;
        resName = "ChooseWayWin";
        animType = AnimType.Scale;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        wxBtn = transform.Find("Panel/BtnList/WXBtn").gameObject;
        // When HotSwitch is off, the WeChat button is hidden. Both branches still call
        // WeiXinLoginSc.Init, which does nothing once an instance exists.
        if (!OtherDataManager.Instance.HotSwitch)
        {
            wxBtn.SetActive(false);
            WeiXinLoginSc.Init();
            return;
        }
        wxBtn.SetActive(true);
        WeiXinLoginSc.Init();
    }

    bool entered;

    protected override void RegisterUIEvent()
    {
        base.RegisterUIEvent();
        foreach (var btn in buttonList)
        {
            if (btn.name == "GuestBtn")
            {
                btn.onClick.AddListener(() =>
                {
                    // The type is stored before login begins because EnterGameWin reads this
                    // static when it opens.
                    EnterGameWin.CurLoginAcType = LoginAcType.Guest;
                    pcLogin();
                });
                continue;
            }

            if (btn.name == "WXBtn")
            {
                btn.onClick.AddListener(() =>
                {
                    EnterGameWin.CurLoginAcType = LoginAcType.WeiXin;
                    // enterGameWin is passed as the callback, so WeiXinLoginSc runs it only after
                    // the server accepts the WeChat code.
                    CommonIns<WeiXinLoginSc>.Ins.SendWxLogin(enterGameWin);
                });
                continue;
            }

            if (btn.name == "AccountBtn")
            {
                btn.onClick.AddListener(() =>
                {
                    Debug.Log(AllSgltSc.Instance.CallTest());
                });
                continue;
            }
        }
    }

    /// <summary>
    /// If a saved account (CurrRAL) already exists, this only logs its UID and the window stays
    /// open. Otherwise it starts a guest login through LoginUIWin and closes this window.
    /// </summary>
    void pcLogin()
    {
        if (NetworkFun.GetIns.CurrRAL != null)
        {
            Debug.Log("自动登录成功:" + NetworkFun.GetIns.CurrRAL.UID);
        }
        else
        {
            LoginUIWin.Ins.GuestLogin();
            Close(false);
        }
    }

    void VistorRegCallBack(byte[] msg)
    {
        // entered is never reset, so only the first call on this instance opens EnterGameWin.
        if(!entered)//下线后会多次调用
        {
            entered = true;
            enterGameWin();
        }
    }

    void enterGameWin()
    {
        MonoSingleton<WindowManager>.Instance.OpenWindow(WindowType.EnterGameWin);
        Close(false);
    }
}
