/*
 * Handles WeChat login on Android. Init adds this component to a fixed scene object, and Awake
 * gets the current Unity activity. SendWxLogin stores a callback and asks the activity to start
 * WeChat authorization, passing this object's name and the callback method name. LoginCallBack
 * reads the "code;content" reply, sends the content to the server for code "0", and runs the
 * stored callback once.
 */
using System;
using FindingLoveGame;
using FindingLoveGame.Utils;
using UnityEngine;
using UnityEngine.UI;

public class WeiXinLoginSc : CommonIns<WeiXinLoginSc>
{
    private static string GAME_OBJ_NAME = "MainCameraForShot";
    private AndroidJavaObject _androidObj;
    void Awake()
    {
        initWxLogin();
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// Adds the component only when no instance exists, so repeated calls from ChooseWayWin create
    /// one at most.
    /// </summary>
    public static void Init()
    {
        if (Ins != null) return;
        GameObject.Find(GAME_OBJ_NAME).AddComponent<WeiXinLoginSc>();
    }

    void initWxLogin()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        _androidObj = jc.GetStatic<AndroidJavaObject>("currentActivity");

        Debug.Log(jc);
        Debug.Log(_androidObj);
    }

    /// <summary>
    /// Holds the single pending callback. Each SendWxLogin call replaces it.
    /// </summary>
    CallBack callBack;
    /// <summary>
    /// 发送微信登录
    /// </summary>
    public void SendWxLogin(CallBack _callBack = null)
    {
        callBack = _callBack;
        // Exceptions from the Java calls are logged instead of thrown, and the callback stays
        // stored.
        try
        {
            object[] param = {GAME_OBJ_NAME, "LoginCallBack"};
            _androidObj.Call("openWechatLogin", param);
            WeChatController.Instance.WechatLogin("123");
        }
        catch (Exception ex)
        {
            Debug.Log($"微信授权异常：{ex.Message}");
        }
    }
    /// <summary>
    /// 回调执行函数
    /// </summary>
    /// <param name="msg"> 回调消息，格式为 状态码;内容</param>
    public void LoginCallBack(string msg)
    {
        Debug.Log("LoginCallBack:" + msg);
        if ((msg != null) && (msg != "") && (msg.Contains(";")))
        {
            //获得返回参数列表
            string[] resArray = msg.Split(';');
            // Exactly two parts are required, so content that itself contains ';' is treated as a
            // failure.
            if ((resArray != null) && (resArray.Length == 2))
            {
                switch (resArray[0])
                {
                    case "-1":
                    case "-2":
                        Debug.Log($"微信登录异常:{resArray[0]}{resArray[1]}");
                        break;
                    case "0":
                        // 请求服务器，传uid
                        NetworkFun.GetIns.LoginWX(resArray[1], (Flove.RWXAuthLogin login)=> {
                            // Runs the callback after the server answers, then clears it so a
                            // later reply can't run it again.
                            callBack?.Invoke();
                            callBack = null;
                        });
                        break;
                    default:
                        Debug.Log("授权失败");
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

    void Update()
    {

    }

    public delegate void CallBack();
}
