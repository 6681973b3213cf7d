/*
 * Runs the login flow across the StartGame, Loading and Lobby scenes against a test server, which
 * records accounts, WeChat users, saves and a request log. Helpers load the Lobby scene and step
 * frames until the wanted window is open and NetworkFun holds an account. ReachRealNameWin turns
 * HotSwitch on after that point, so the real-name gate applies when Start is clicked. Tests then
 * check server state, ES3 and PlayerPrefs values, the models and host log lines. They cover guest,
 * auto and WeChat login, the loading bar, logout, the terms, real-name rules, and local and cloud
 * saves.
 */
using System;
using System.IO;
using System.Linq;
using FindingLoveGame;
using FindingLoveGame.Utils;
using LitJson;
using Manager;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace FindingLove.Tests
{
    public class LoginTests : GameTest
    {
        /// <summary>
        /// xUnit creates a new instance for each [Fact], so StartServer runs before every test.
        /// </summary>
        public LoginTests() => StartServer();

        /// <summary>Lobby scene: the login window asks init, a guest registers, EnterGameWin shows.</summary>
        private static void ReachEnterGameWin()
        {
            SceneManager.LoadScene("Lobby");
            // The wait covers both conditions because the window can open before guest
            // registration has filled CurrRAL.
            FramesUntil(() => IsOpen(WindowType.EnterGameWin) && NetworkFun.GetIns.CurrRAL != null);
        }

        private static void EnterGame()
        {
            ReachEnterGameWin();
            Click(Open(WindowType.EnterGameWin), "Panel/StartBtn");
            FramesUntil(() => IsOpen(WindowType.LobbyWindow));
        }

        /// <summary>With HotSwitch on, entering passes the real-name gate first.</summary>
        private static Transform ReachRealNameWin()
        {
            ReachEnterGameWin();
            // HotSwitch is set after EnterGameWin is reached and before Start, so the login up to
            // this point runs without the gate.
            OtherDataManager.Instance.HotSwitch = true;
            Click(Open(WindowType.EnterGameWin), "Panel/StartBtn");
            FramesUntil(() => IsOpen(WindowType.RealNameWin));
            return Open(WindowType.RealNameWin);
        }

        [Fact]
        public void StartGameSceneLogsInAsGuestAutoOrWeChat()
        {
            SceneManager.LoadScene("StartGame");
            var canvas = GameObject.Find("Canvas").transform;
            // A first launch shows no saved UID, and the guest button registers an account that
            // the server records.
            FramesUntil(() => TextOf(canvas, "LoginTxt") == "存档无UID：");
            Click(canvas, "ButtonGuest");
            FramesUntil(() => TextOf(canvas, "LoginTxt").StartsWith("游客登录成功-UID:"));
            var uid = NetworkFun.GetIns.CurrRAL.UID;
            Assert.True(Server.Accounts.ContainsKey(uid));

            // Reloading the scene finds the UID saved locally, and the auto button logs in with
            // it.
            SceneManager.LoadScene("StartGame");
            canvas = GameObject.Find("Canvas").transform;
            FramesUntil(() => TextOf(canvas, "LoginTxt").StartsWith("本地已有UID：" + uid));
            Click(canvas, "ButtonAuto");
            FramesUntil(() => TextOf(canvas, "LoginTxt").StartsWith("自动登录成功:" + uid));
            // ButtonClear empties the PlayerPrefs guest label.
            Click(canvas, "ButtonClear");
            Assert.Equal("", PlayerPrefs.GetString(NetworkFun.GUEST_SAVE_LABEL));

            Click(canvas, "ButtonWX");
            FramesUntil(() => TextOf(canvas, "LoginTxt").StartsWith("微信登录成功-UID:"));
            Assert.Single(Server.WxUsers);
            // Start switches the scene to Loading during the click itself, with no frames stepped.
            Click(canvas, "StartBtn");
            Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void LoadingRisesOneStepAFrameIntoTheLobby()
        {
            SceneManager.LoadScene("Loading");
            var loading = GameObject.Find("Loading").transform;
            var last = 0;
            while (SceneManager.GetActiveScene().name == "Loading")
            {
                Frames(1);
                // When the scene changes, the Loading object is destroyed and Unity's overloaded
                // == null returns true, which ends the loop before its text is read.
                if (loading == null) break;
                // The number before the first space is the percent. Each frame it may rise by 0 or
                // 1, and the slider must equal percent/100 to three decimals, e.g. 37 gives 0.37.
                var now = int.Parse(TextOf(loading, "Slider/sliderProgessTxt").Split(' ')[0]);
                Assert.InRange(now - last, 0, 1);
                Assert.Equal(now / 100f, Find(loading, "Slider").GetComponent<Slider>().value, 3);
                last = now;
            }
            // The bar ends at exactly 100, and the scene data then records Lobby.
            Assert.Equal(100, last);
            Assert.Equal("Lobby", RunTimeData.Instance.SceneData.CurScene);
        }

        [Fact]
        public void LobbyLoginRegistersAGuestAndEnters()
        {
            ReachEnterGameWin();
            Assert.Equal("版本号：" + VersionSystem.VERSION, TextOf(Open(WindowType.LoginUIWin), "Version"));
            // Reaching the window required an init request and logged the login banner.
            Assert.Contains("init", Server.Log);
            Assert.True(Logged("Banner 登入成功"));
            Assert.NotNull(Find(Open(WindowType.EnterGameWin), "Panel/IcoImg").GetComponent<Image>().sprite);

            Click(Open(WindowType.EnterGameWin), "Panel/StartBtn");
            FramesUntil(() => IsOpen(WindowType.LobbyWindow));
            // Start fetches the save with a load-data request before the lobby opens.
            Assert.Contains("load-data", Server.Log);
            Assert.False(IsOpen(WindowType.LoginUIWin));
            var gm = GameObject.Find("GameManager").GetComponent<GameManager>();
            Assert.True(gm.TwoD.activeSelf && gm.Amphitheater.activeSelf && gm.MainCamera.activeSelf);
            Assert.True(Logged("Audio play music_bg"));
            // Forty-five frames let the job ticks pay, so money must be above 0.
            Frames(45);
            Assert.True(Model<IPlayerBaseModel>().Money.Value > 0);
        }

        [Fact]
        public void LogOutUploadsAndResetsTheSave()
        {
            EnterGame();
            var uid = NetworkFun.GetIns.CurrRAL.UID;
            Arch.GetSystem<IPlayerBaseSystem>().AddMoney(500);
            // ExitBtn uploads a save whose GameData includes Money, then resets locally: ES3
            // Version 100 and Money 0, an empty guest label, no account, real-name status 0, and
            // the choose window open.
            Click(Open(WindowType.EnterGameWin), "Panel/ExitBtn");
            FramesUntil(() => Server.Saves.ContainsKey(uid));
            Assert.Contains("Money", (string)JsonMapper.ToObject(Server.Saves[uid].Json)["GameData"]);
            Assert.Equal(100, ES3.Load("Version", 0));
            Assert.Equal(0, ES3.Load("Money", 0));
            Assert.Equal("", PlayerPrefs.GetString(NetworkFun.GUEST_SAVE_LABEL));
            Assert.Null(NetworkFun.GetIns.CurrRAL);
            Assert.Equal(0, TheGameUtils.PBM.RealNameStatus.Value);
            Assert.True(IsOpen(WindowType.ChooseWayWin));
        }

        [Fact]
        public void ChooseWayLogsInAsGuestOrThroughWeChat()
        {
            ReachEnterGameWin();
            WindowManager.Instance.CloseWindow(WindowType.EnterGameWin);
            // CurrRAL is cleared by hand so the choose window behaves as if no one were logged in.
            NetworkFun.GetIns.CurrRAL = null;
            var choose = Open(WindowType.ChooseWayWin);
            // The WeChat button stays hidden while HotSwitch is off; the account button only logs
            // "CallTest".
            Assert.False(Find(choose, "Panel/BtnList/WXBtn").gameObject.activeSelf);
            Click(choose, "Panel/BtnList/AccountBtn");
            Assert.True(Logged("CallTest"));
            Click(choose, "Panel/BtnList/GuestBtn");
            Assert.False(IsOpen(WindowType.ChooseWayWin));
            FramesUntil(() => NetworkFun.GetIns.CurrRAL != null && IsOpen(WindowType.EnterGameWin));
            // There are two accounts: one from ReachEnterGameWin and one from GuestBtn.
            Assert.Equal(2, Server.Accounts.Count);

            WindowManager.Instance.CloseWindow(WindowType.EnterGameWin);
            // With HotSwitch on, the WeChat button shows, and its login adds exactly one WeChat
            // user and closes the choose window.
            OtherDataManager.Instance.HotSwitch = true;
            choose = Open(WindowType.ChooseWayWin);
            Assert.True(Find(choose, "Panel/BtnList/WXBtn").gameObject.activeSelf);
            Click(choose, "Panel/BtnList/WXBtn");
            FramesUntil(() => IsOpen(WindowType.EnterGameWin));
            Assert.Single(Server.WxUsers);
            Assert.False(IsOpen(WindowType.ChooseWayWin));
        }

        [Fact]
        public void AcceptingTheTermsOpensTheLoginChoice()
        {
            SceneManager.LoadScene("Lobby");
            // The terms window is opened directly; both links log their URLs, and accepting swaps
            // it for the choose window.
            var join = Open(WindowType.JoinUsWin);
            Click(join, "Panel/Url1");
            Click(join, "Panel/Url2");
            Assert.True(Logged("OpenURL " + TheGameUtils.USER_AGREEMENT_URL));
            Assert.True(Logged("OpenURL " + TheGameUtils.GAME_PRIVACY_URL));
            Click(join, "Panel/AcceptBtn");
            Assert.True(IsOpen(WindowType.ChooseWayWin));
            Assert.False(IsOpen(WindowType.JoinUsWin));
        }

        [Fact]
        public void AdultPassesTheRealNameCheck()
        {
            var real = ReachRealNameWin();
            // An empty form is refused with a banner, and the window stays open.
            Click(real, "Panel/SubmitBtn");
            Assert.True(Logged("Banner 请填写正确身份信息"));
            Find(real, "Panel/IdInput").GetComponent<InputField>().text = "110101199001011234";
            Find(real, "Panel/NameInput").GetComponent<InputField>().text = "张三";
            Click(real, "Panel/SubmitBtn");
            FramesUntil(() => IsOpen(WindowType.LobbyWindow));
            // A valid submit sends a real-name request and stores Adult status before the lobby
            // opens.
            Assert.Contains("real-name", Server.Log);
            Assert.Equal((int)RealNameType.Adult, TheGameUtils.PBM.RealNameStatus.Value);

            // BackBtn on the real-name window logs out, clearing the account and returning to the
            // choose window.
            Click(Open(WindowType.RealNameWin), "Panel/BackBtn");
            Assert.Null(NetworkFun.GetIns.CurrRAL);
            Assert.True(IsOpen(WindowType.ChooseWayWin));
        }

        [Fact]
        public void ChildPlaysOnlyInTheAllowedHour()
        {
            var real = ReachRealNameWin();
            // The year inside the ID is ten years before the current one, and the status must come
            // out as Child.
            Find(real, "Panel/IdInput").GetComponent<InputField>().text = $"110101{DateTime.Now.Year - 10}01011234";
            Find(real, "Panel/NameInput").GetComponent<InputField>().text = "小明";
            Click(real, "Panel/SubmitBtn");
            var now = DateTime.Now;
            // `is` binds tighter than &&, so allowed means Friday, Saturday or Sunday, and hour
            // 20. The test works out the same rule from the clock, so which branch runs depends on
            // when the test runs.
            var allowed = now.DayOfWeek is DayOfWeek.Friday or DayOfWeek.Saturday or DayOfWeek.Sunday && now.Hour == 20;
            FramesUntil(() => IsOpen(allowed ? WindowType.LobbyWindow : WindowType.TipsWindow));
            Assert.Equal((int)RealNameType.Child, TheGameUtils.PBM.RealNameStatus.Value);
            if (!allowed)
            {
                // Confirming the refusal tip returns to EnterGameWin.
                Click(Open(WindowType.TipsWindow), "Panel/Confirm");
                Assert.True(IsOpen(WindowType.EnterGameWin));
                Assert.False(IsOpen(WindowType.TipsWindow));
            }
        }

        [Fact]
        public void WeChatLoginAnswersOnceAndLogsFailures()
        {
            new GameObject("MainCameraForShot");
            WeiXinLoginSc.Init();
            var calls = 0;
            var wx = CommonIns<WeiXinLoginSc>.Ins;
            // The counter records how often the login callback is answered.
            wx.SendWxLogin(() => calls++);
            FramesUntil(() => calls > 0);
            Assert.Equal(NetUtils.CurWxInfo.Uid, NetworkFun.GetIns.CurrRAL.UID);
            // A second success string makes another wx-login request (two in all) but does not
            // call the callback again, so each SendWxLogin is answered once.
            wx.LoginCallBack("0;wx-again");
            FramesUntil(() => Host.Log.Count(line => line == "HTTP wx-login ok") == 2);
            Assert.Equal(1, calls);

            // Negative codes log "微信登录异常:" with the code and message joined ("-1;未安装" gives
            // "-1未安装"). "0;a;b" with three fields and an empty string each log "微信授权失败", so that
            // line appears twice.
            wx.LoginCallBack("-1;未安装");
            wx.LoginCallBack("-2;不支持");
            wx.LoginCallBack("0;a;b");
            wx.LoginCallBack("");
            Assert.True(Logged("微信登录异常:-1未安装"));
            Assert.True(Logged("微信登录异常:-2不支持"));
            Assert.Equal(2, Host.Log.Count(line => line == "微信授权失败"));
        }

        [Fact]
        public void SavesGoLocalThenToTheCloudAndANewerCloudSaveWins()
        {
            var file = Path.Combine(DataPath, "SaveData.es3");
            // An online save with no account logged in writes no local file.
            Arch.SendCommand(new SaveDataCommand(NetStatus.Online));
            Assert.False(File.Exists(file));

            NetworkFun.GetIns.GuestLogin(null);
            FramesUntil(() => NetworkFun.GetIns.CurrRAL != null);
            var uid = NetworkFun.GetIns.CurrRAL.UID;
            Arch.GetSystem<IPlayerBaseSystem>().AddMoney(300);
            // An offline save writes the file and a nonzero UT, and after 3 frames nothing has
            // been uploaded.
            Arch.SendCommand(new SaveDataCommand(NetStatus.Offline));
            Assert.True(File.Exists(file));
            Assert.NotEqual("0", ES3.Load("UT", "0"));
            Frames(3);
            Assert.False(Server.Saves.ContainsKey(uid));

            // An online save uploads with the server's Utc equal to UT and GameData equal to the
            // local file text.
            Arch.SendCommand(new SaveDataCommand(NetStatus.Online));
            FramesUntil(() => Server.Saves.ContainsKey(uid));
            Assert.Equal(int.Parse(ES3.Load("UT", "0")), Server.Saves[uid].Utc);
            Assert.Equal(File.ReadAllText(file), (string)JsonMapper.ToObject(Server.Saves[uid].Json)["GameData"]);

            // Another 200 is saved locally (500 in all), then the server's Utc is raised by 100 so
            // the cloud copy is newer and the cloud load replaces the local file.
            Arch.GetSystem<IPlayerBaseSystem>().AddMoney(200);
            Arch.SendCommand(new SaveDataCommand(NetStatus.Offline));
            Server.Saves[uid].Utc += 100;
            var done = false;
            Arch.SendCommand(new LoadingCloudDataCommand(() => done = true));
            FramesUntil(() => done);
            // CacheFile reloads the replaced file into ES3's cache before InitData, so the money
            // read back is the cloud's 300 rather than the local 500.
            ES3.CacheFile("SaveData.es3");
            FindingLoveGame.FindingLoveGame.InitData();
            Assert.Equal(300, Model<IPlayerBaseModel>().Money.Value);
        }
    }
}
