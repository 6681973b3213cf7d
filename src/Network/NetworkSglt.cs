/*
 * Shared network state: the two salts that LoginToken hashes with, the transport-failure callback
 * that HTTPController invokes, and the reset of the current account.
 */
using System;
using FindingLoveGame.Utils;
using UnityEngine;

/// <summary>
/// 网络层的公共状态：断网回调、游客注册的盐、重置登录。
/// </summary>
public class NetworkSglt
{
    public static readonly string loginSalt1 = "flove-guest-1";
    public static readonly string loginSalt2 = "flove-guest-2";

    public static NetworkSglt GetIns { get; } = new NetworkSglt();

    /// <summary>请求失败（连不上、非 200）时在主线程调用。</summary>
    public Action CB { get; set; }

    /// <summary>忘掉当前账号（内存和本地保存的游客、微信账号），然后调用 done。</summary>
    public void ResetNetwork(Action done)
    {
        NetworkFun.GetIns.CurrRAL = null;
        NetUtils.CurWxInfo = null;
        // The empty strings make TryGetWxInfo report no saved account.
        PlayerPrefs.SetString(NetworkFun.GUEST_SAVE_LABEL, "");
        PlayerPrefs.SetString(NetUtils.WX_SAVE_LABEL, "");
        done?.Invoke();
    }
}
