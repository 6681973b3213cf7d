/*
 * Holds the current WeChat user and reads the current account from NetworkFun. TryGetWxInfo
 * restores a WeChat login that NetworkFun.LoginWX saved to PlayerPrefs.
 */
using System;
using Flove;
using UnityEngine;

namespace FindingLoveGame.Utils
{
    public class WxInfo
    {
        public string Uid;
        public string Name;
    }

    public static class NetUtils
    {
        /// <summary>本地保存微信账号的 PlayerPrefs 键。</summary>
        public static readonly string WX_SAVE_LABEL = "wx";

        public static WxInfo CurWxInfo { get; set; }

        /// <summary>当前账号的认证信息，无人登录时为 null。</summary>
        public static RAuthLogin GetUserAuth()
        {
            return NetworkFun.GetIns.CurrRAL;
        }

        /// <summary>读出本地保存的微信账号（也设为当前账号，若还没有）；有则返回 true。</summary>
        public static bool TryGetWxInfo()
        {
            if (CurWxInfo != null) return true;
            var saved = PlayerPrefs.GetString(WX_SAVE_LABEL);
            // An empty value, such as the one ResetNetwork writes, counts as no saved account.
            if (string.IsNullOrEmpty(saved)) return false;
            var wx = RWXAuthLogin.Parser.ParseFrom(Convert.FromBase64String(saved));
            CurWxInfo = new WxInfo { Uid = wx.UID, Name = wx.Name };
            // ??= keeps an account already in use and fills in the WeChat account only when none
            // is set.
            NetworkFun.GetIns.CurrRAL ??= new RAuthLogin { Code = 1, UID = wx.UID, PWD = wx.PWD, UT = wx.UT };
            return true;
        }
    }
}
