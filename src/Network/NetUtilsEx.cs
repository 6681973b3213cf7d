/*
 * Provides protobuf parsing into a fresh message, a lowercase hex MD5 of a string's UTF-8 bytes,
 * and the password XOR step.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Google.Protobuf;

public static class NetUtilsEx
{
    public static T Deserialize<T>(byte[] bytes) where T : IMessage<T>, new()
    {
        var msg = new T();
        msg.MergeFrom(bytes);
        return msg;
    }

    public static string Md5Sum(string s)
    {
        return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(s)));
    }
}

public static class AuthHelper
{
    /// <summary>服务器下发的密码：UTF-8 字节逐个异或 UT 的十进制数字后 Base64。这里还原。</summary>
    public static string DecryptB64Pwd(string b64, long ut)
    {
        var bytes = Convert.FromBase64String(b64);
        var key = ut.ToString();
        // With ut 42 the key is "42": byte 0 is XORed with '4', byte 1 with '2', and byte 2 with
        // '4' again.
        for (int i = 0; i < bytes.Length; i++) bytes[i] ^= (byte)key[i % key.Length];
        return Encoding.UTF8.GetString(bytes);
    }
}
