/*
 * Sets up a login test screen: a network-failure banner, WeChat init and an Android activity
 * handle, plus buttons for guest, auto, WeChat and clearing the save. Each login path reports its
 * UID in LoginTxt, and Start loads the Loading scene with Lobby queued next. The native plugin
 * reports WeChat results back through LoginCallBack.
 */
using Base;
using Game.View;
using Google.Protobuf;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartGame : MonoBehaviour
{
    [SerializeField]
    private Button startBtn;
    //UI Txt
    private Text mLoginTxt;

    private AndroidJavaObject _androidObj;

    void Start()
    {

        // Callback registered with NetworkSglt that shows the check-your-network banner.
        NetworkSglt.GetIns.CB = () =>
        {
            MonoSingleton<CommonUI>.Instance.ShowBannerTips("请检查网络连接", false, 0.8f, 141);
        };

        // 微信SDK入口
        WeChatController.Instance.Init("YOUR_WECHAT_APP_ID");

        // Lobby is queued here, before the Loading scene that the start button opens.
        RunTimeData.Instance.SceneData.NextScenes = "Lobby";
        startBtn.onClick.AddListener(() =>
        {
            SceneManager.LoadScene("Loading");
        });

        mLoginTxt = transform.Find("LoginTxt").GetComponent<Text>();

        NetworkFun.GetIns.Init((IMessage msg) =>
        {
            // Reads the "save" key, which the clear button empties.
            string tempSave = PlayerPrefs.GetString("save");
            if (tempSave != "")
            {
                NetworkFun.GetIns.CurrRAL = NetworkFun.GetIns.StrToR(tempSave);
                mLoginTxt.text = "本地已有UID：" + NetworkFun.GetIns.CurrRAL.UID + "\n(点击《自动登录》，触发登录)";
            }
            else
            {
                mLoginTxt.text = "存档无UID：";
            }
        });

        wxLogin();

        transform.Find("ButtonGuest").GetComponent<Button>().onClick.AddListener(() =>
        {
            NetworkFun.GetIns.GuestLogin((IMessage msg) => { mLoginTxt.text = "游客登录成功-UID:" + NetworkFun.GetIns.CurrRAL.UID + "\n点击《Start》进入游戏"; });
        });

        transform.Find("ButtonAuto").GetComponent<Button>().onClick.AddListener(() =>
        {
            NetworkFun.GetIns.AutoLogin((IMessage msg) => { mLoginTxt.text = "自动登录成功:" + NetworkFun.GetIns.CurrRAL.UID + "\n点击《Start》进入游戏"; });
        });

        transform.Find("ButtonClear").GetComponent<Button>().onClick.AddListener(clearClick);
    }


    private void clearClick()
    {
        // An empty value makes the next Init callback report that no UID is saved.
        PlayerPrefs.SetString("save", "");
    }

    private void wxLogin()
    {
        // Gets the current Unity activity through AndroidJavaClass, which is only available on
        // Android builds.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        _androidObj = jc.GetStatic<AndroidJavaObject>("currentActivity");
        Debug.Log(jc);
        Debug.Log(_androidObj);
        transform.Find("ButtonWX").GetComponent<Button>().onClick.AddListener(() =>
        {
            SendWxLogin();
        });
    }

    private void SendWxLogin()
    {
        try
        {
            object[] cbParams = new object[2];
            // Names the GameObject "Canvas" and the method LoginCallBack, the method defined
            // below.
            cbParams[0] = "Canvas";
            cbParams[1] = "LoginCallBack";
            _androidObj.Call("openWechatLogin", cbParams);
            WeChatController.Instance.WechatLogin("123");

        }
        catch (Exception e)
        {
            Debug.Log("微信授权异常：" + e.Message);
        }
    }

    /// <summary>
    /// 登录回调，由原生插件回调过来
    /// </summary>
    public void LoginCallBack(string msg)
    {
        Debug.Log("LoginCallBack:" + msg);
        // The message must be non-empty and contain ';', for example "0;abc".
        if (msg != null && msg != "" && msg.Contains(";"))
        {
            string[] sArr = msg.Split(';');
            // Exactly two parts are required: "0;abc" splits into code "0" and payload "abc",
            // while "0;a;b" has three parts and counts as failed.
            if (sArr != null && sArr.Length == 2)
            {
                switch (sArr[0])
                {
                    case "-1"://检查微信是否存在
                    case "-2"://检查微信验证是否支持
                        Debug.Log("微信登录异常:" + sArr[0] + sArr[1]);
                        break;
                    case "0":
                        // Only code "0" passes the payload to LoginWX; the UID is shown once it
                        // succeeds.
                        NetworkFun.GetIns.LoginWX(sArr[1], login =>
                        {
                            Debug.Log("登录成功");
                            mLoginTxt.text = "微信登录成功-UID:" + NetworkFun.GetIns.CurrRAL.UID + "\n点击《Start》进入游戏";
                        });
                        break;
                    default:
                        Debug.Log("微信授权失败");
                        break;
                }
            }
            else
            {
                Debug.Log("微信授权失败");
            }

        }
        else
        {
            Debug.Log("微信授权失败");
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
