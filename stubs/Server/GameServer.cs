// Stand-in for the game's server: answers the game's protobuf requests over HTTP on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Acc;
using Flove;
using Google.Protobuf;

namespace FindingLove.Server
{
    public class GameServer
    {
        // The game's NetworkSglt.loginSalt1/loginSalt2: the guest token is md5(salt2 + md5(salt1 + UT)).
        public const string Salt1 = "flove-guest-1", Salt2 = "flove-guest-2";

        public class WxUser { public string Uid, Name; }
        public class CloudSave { public string Json; public int Utc; }

        public readonly Dictionary<string, string> Accounts = new Dictionary<string, string>();
        public readonly Dictionary<string, WxUser> WxUsers = new Dictionary<string, WxUser>();
        public readonly Dictionary<string, CloudSave> Saves = new Dictionary<string, CloudSave>();
        public readonly List<string> Log = new List<string>();
        public TextWriter Out;

        private HttpListener mListener;
        private int mNextUid = 100001;
        private readonly object mLock = new object();

        public void Start(int port)
        {
            mListener = new HttpListener();
            mListener.Prefixes.Add($"http://127.0.0.1:{port}/");
            mListener.Start();
            var listener = mListener;
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = await listener.GetContextAsync(); }
                    catch (Exception) { return; }
                    Serve(ctx);
                }
            });
        }

        public void Stop()
        {
            mListener?.Close();
            mListener = null;
        }

        private void Serve(HttpListenerContext ctx)
        {
            var route = ctx.Request.Url.AbsolutePath.Trim('/');
            var body = new MemoryStream();
            ctx.Request.InputStream.CopyTo(body);
            IMessage reply;
            lock (mLock)
            {
                Log.Add(route);
                reply = Answer(route, body.ToArray());
            }
            Out?.WriteLine($"{route}: {reply?.ToString() ?? "404"}");
            if (reply == null)
                ctx.Response.StatusCode = 404;
            else
            {
                var bytes = reply.ToByteArray();
                ctx.Response.ContentType = "application/x-protobuf";
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            ctx.Response.Close();
        }

        private IMessage Answer(string route, byte[] body)
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            switch (route)
            {
                case "init":
                {
                    var req = Init.Parser.ParseFrom(body);
                    var r = new RInit { Code = req.Magic == req.Ut % 877 + 397 ? 1 : 0 };
                    r.Values["iosAV"] = "1.0.0";
                    return r;
                }
                case "visitor-reg":
                {
                    var req = AuthLogin.Parser.ParseFrom(body);
                    if (req.Token != Md5(Salt2 + Md5(Salt1 + req.UT))) return new RAuthLogin();
                    var uid = NewAccount(out var pwd);
                    return new RAuthLogin { Code = 1, UID = uid, PWD = EncodePwd(pwd, now), UT = now };
                }
                case "login":
                {
                    var req = AuthLogin.Parser.ParseFrom(body);
                    return new RAuthLogin { Code = Match(req.UID, req.PWD) ? 1 : 0, UID = req.UID, UT = now };
                }
                case "wx-login":
                {
                    var req = WXAuthLogin.Parser.ParseFrom(body);
                    if (req.Code == "") return new RWXAuthLogin();
                    if (!WxUsers.TryGetValue(req.Code, out var user))
                    {
                        user = new WxUser { Uid = NewAccount(out _), Name = "微信用户" + (WxUsers.Count + 1) };
                        WxUsers[req.Code] = user;
                    }
                    return new RWXAuthLogin { Code = 1, UID = user.Uid, Name = user.Name, PWD = EncodePwd(Accounts[user.Uid], now), UT = now };
                }
                case "save-data":
                {
                    var req = SaveData.Parser.ParseFrom(body);
                    if (!Match(req.UID, req.PWD)) return new RSaveData();
                    Saves[req.UID] = new CloudSave { Json = req.Json, Utc = req.Utc };
                    return new RSaveData { Code = 1 };
                }
                case "load-data":
                {
                    var req = LoadData.Parser.ParseFrom(body);
                    if (!Match(req.UID, req.PWD) || !Saves.TryGetValue(req.UID, out var save)) return new RLoadData();
                    return new RLoadData { Code = 1, Json = save.Json, Utc = save.Utc };
                }
                case "real-name":
                {
                    var req = IdCard.Parser.ParseFrom(body);
                    if (req.Id.Length != 18 || req.Name == "" || !int.TryParse(req.Id.Substring(6, 4), out var year)) return new RIdCard();
                    return new RIdCard { Code = 1, Age = DateTime.Now.Year - year };
                }
            }
            return null;
        }

        private string NewAccount(out string pwd)
        {
            var uid = (mNextUid++).ToString();
            pwd = Guid.NewGuid().ToString("N").Substring(0, 8);
            Accounts[uid] = pwd;
            return uid;
        }

        private bool Match(string uid, string pwd) => Accounts.TryGetValue(uid, out var p) && p == pwd;

        private static string Md5(string s) => Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(s)));

        // The inverse of the game's AuthHelper.DecryptB64Pwd: UTF-8 bytes XOR the UT's decimal digits, then Base64.
        public static string EncodePwd(string pwd, long ut)
        {
            var bytes = Encoding.UTF8.GetBytes(pwd);
            var key = ut.ToString();
            for (int i = 0; i < bytes.Length; i++) bytes[i] ^= (byte)key[i % key.Length];
            return Convert.ToBase64String(bytes);
        }
    }
}
