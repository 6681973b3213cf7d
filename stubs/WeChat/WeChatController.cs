// Stand-in for the WeChat SDK's WeChatController: init and login requests are only logged.
using UnityEngine;

public class WeChatController
{
    public static WeChatController Instance { get; } = new WeChatController();

    public void Init(string appId)
    {
        Debug.Log("WeChat init " + appId);
    }

    public void WechatLogin(string state)
    {
        Debug.Log("WeChat login " + state);
    }
}
