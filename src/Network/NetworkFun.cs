/*
 * Builds each login and cloud-save request, sends it through HTTPController, and parses the reply
 * bytes into the matching response message. The current account lives in CurrRAL. GuestLogin sets
 * it and saves it under GUEST_SAVE_LABEL, and LoginWX sets it from the WeChat reply. AutoLogin and
 * LoadData read it, and NetworkSglt.ResetNetwork clears it. Transport failures go to NetworkSglt's
 * CB rather than to these callbacks; only LoadData also reports them, as a null.
 */
using System;
using Acc;
using FindingLoveGame.Utils;
using Flove;
using Google.Protobuf;
using Network;
using UnityEngine;

/// <summary>
/// 登录与存档的网络请求。回调都在主线程执行；失败（Code != 1）只记日志，不调用回调。
/// </summary>
public class NetworkFun
{
    /// <summary>本地保存游客账号的 PlayerPrefs 键（StartGame 读的 "save"）。</summary>
    public static readonly string GUEST_SAVE_LABEL = "save";

    public static NetworkFun GetIns { get; } = new NetworkFun();

    /// <summary>当前登录的账号（UID 与明文密码），无人登录时为 null。</summary>
    public RAuthLogin CurrRAL { get; set; }

    public RAuthLogin StrToR(string s)
    {
        return RAuthLogin.Parser.ParseFrom(Convert.FromBase64String(s));
    }

    public void setRAuthLogin(RAuthLogin ral)
    {
        CurrRAL = ral;
        // Stored as Base64 of the protobuf bytes, which StrToR turns back into an RAuthLogin.
        PlayerPrefs.SetString(GUEST_SAVE_LABEL, Convert.ToBase64String(ral.ToByteArray()));
    }

    public long getUT()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    /// <summary>登录令牌：两道加盐 MD5，与 LoginUIWin.GuestLogin 的算法相同。</summary>
    private static string LoginToken(long ut)
    {
        // Each hash takes its salt followed by the decimal digits of ut. The outer hash wraps the
        // inner hash's 32 hex characters.
        return NetUtilsEx.Md5Sum(NetworkSglt.loginSalt2 + NetUtilsEx.Md5Sum(NetworkSglt.loginSalt1 + ut));
    }

    public void Init(Action<IMessage> callback)
    {
        var msg = new Flove.Init { Ut = getUT() };
        // The magic value comes from the same timestamp and lies between 397 and 1273.
        msg.Magic = msg.Ut % 877L + 397L;
        HTTPController.SendHttpReq("init", msg, bytes => callback?.Invoke(NetUtilsEx.Deserialize<RInit>(bytes)));
    }

    /// <summary>注册一个游客账号，保存为当前账号。</summary>
    public void GuestLogin(Action<IMessage> callback)
    {
        var msg = new AuthLogin { UT = getUT() };
        msg.Token = LoginToken(msg.UT);
        HTTPController.SendHttpReq("visitor-reg", msg, bytes =>
        {
            var rsp = NetUtilsEx.Deserialize<RAuthLogin>(bytes);
            if (rsp.Code != 1)
            {
                Debug.Log("注册失败");
                return;
            }
            // The password is turned back into text, with UT as the key, before the account is
            // saved.
            rsp.PWD = AuthHelper.DecryptB64Pwd(rsp.PWD, rsp.UT);
            setRAuthLogin(rsp);
            callback?.Invoke(rsp);
        });
    }

    /// <summary>用当前账号登录。</summary>
    public void AutoLogin(Action<IMessage> callback)
    {
        // Without an account, nothing is sent and callback is never called.
        if (CurrRAL == null)
        {
            Debug.Log("本地没有存档");
            return;
        }
        var msg = new AuthLogin { UID = CurrRAL.UID, PWD = CurrRAL.PWD, UT = getUT() };
        msg.Token = LoginToken(msg.UT);
        HTTPController.SendHttpReq("login", msg, bytes =>
        {
            var rsp = NetUtilsEx.Deserialize<RAuthLogin>(bytes);
            if (rsp.Code != 1)
            {
                Debug.Log("登录失败");
                return;
            }
            // The reply is passed on, but CurrRAL is not updated from it.
            callback?.Invoke(rsp);
        });
    }

    /// <summary>用微信授权码登录：记下微信用户（NetUtils.CurWxInfo，也存到本地）并把它设为当前账号。</summary>
    public void LoginWX(string code, Action<RWXAuthLogin> callback)
    {
        HTTPController.SendHttpReq("wx-login", new WXAuthLogin { Code = code }, bytes =>
        {
            var rsp = NetUtilsEx.Deserialize<RWXAuthLogin>(bytes);
            if (rsp.Code != 1)
            {
                Debug.Log("微信登录失败");
                return;
            }
            rsp.PWD = AuthHelper.DecryptB64Pwd(rsp.PWD, rsp.UT);
            PlayerPrefs.SetString(NetUtils.WX_SAVE_LABEL, Convert.ToBase64String(rsp.ToByteArray()));
            NetUtils.CurWxInfo = new WxInfo { Uid = rsp.UID, Name = rsp.Name };
            // Code is set to 1, as in a successful reply.
            CurrRAL = new RAuthLogin { Code = 1, UID = rsp.UID, PWD = rsp.PWD, UT = rsp.UT };
            callback?.Invoke(rsp);
        });
    }

    public void SaveData(RAuthLogin auth, string json, int utc)
    {
        var msg = new Flove.SaveData { UID = auth.UID, PWD = auth.PWD, Json = json, Utc = utc };
        HTTPController.SendHttpReq("save-data", msg, bytes =>
        {
            Debug.Log(NetUtilsEx.Deserialize<RSaveData>(bytes).Code == 1 ? "云存档上传成功" : "云存档上传失败");
        });
    }

    /// <summary>取当前账号的云存档；请求失败时回调 null。</summary>
    public void LoadData(Action<RLoadData> callback)
    {
        // Needs CurrRAL to be set; LoadingCloudDataCommand checks for a logged-in account before
        // calling this.
        var msg = new Flove.LoadData { UID = CurrRAL.UID, PWD = CurrRAL.PWD };
        HTTPController.SendHttpReq("load-data", msg, bytes => callback(NetUtilsEx.Deserialize<RLoadData>(bytes)), () => callback(null));
    }

    /// <summary>实名认证：服务器认可时回调 RIdCard，不认可时回调 null。</summary>
    public void SendIdCard(IdCard card, Action<IMessage> callback)
    {
        HTTPController.SendHttpReq("real-name", card, bytes =>
        {
            var rsp = NetUtilsEx.Deserialize<RIdCard>(bytes);
            // Any Code other than 1 reaches the callback as null, including the 0 that an empty
            // reply parses to.
            callback?.Invoke(rsp.Code == 1 ? rsp : null);
        });
    }
}
