/*
 * Boot controller. Start initializes WeChatController and the CSV config, then opens the login
 * window with itself as gm. LoadSaveData and AfterLogin are public entry points. OnInit opens the
 * lobby, activates the scene objects and starts sound, and Update drives the small amphitheater
 * system only after login.
 */
using FindingLoveGame;
using Hall;
using Manager;
using QFramework;
using UnityEngine;

namespace Manager
{
    public class GameManager : AbstractFindLoveGameController
    {
        #region 字段

        public NetStatus status = default;

        public GameObject TwoD;

        public GameObject Amphitheater;

        public GameObject MainCamera;

        private ISmallAmphitheaterSystem mSmallAmphitheaterSystem;

        /// <summary>
        /// This is set true only as the last step of OnInit, so Update never touches
        /// mSmallAmphitheaterSystem before it is assigned.
        /// </summary>
        private bool isLogin;

        #endregion

        private void Start()
        {
            WeChatController.Instance.Init("YOUR_WECHAT_APP_ID");
            LoadingGameConf.Instance.LoadingCsv();
            ((LoginUIWin)WindowManager.Instance.OpenWindow(WindowType.LoginUIWin)).gm = this;
        }

        public void LoadSaveData(System.Action call)
        {
            this.SendCommand(new LoadingCloudDataCommand(() =>//因为可能需要网络请求
            {
                // This runs inside the command's callback, so the file is cached and data
                // initialized only after the loading command calls back.
                ES3.CacheFile("SaveData.es3");
                FindingLoveGame.FindingLoveGame.InitData();
                // IS_CLOUD_ARCHIVE of 0 maps to Offline, and any other value maps to Online.
                SaveDataManager.Instance.SetOnlineStatus(TheGameUtils.IS_CLOUD_ARCHIVE == 0 ? NetStatus.Offline : NetStatus.Online);
                // The static references are set after InitData, and call is invoked last, so the
                // callback can already use them.
                TheGameUtils.PBS = this.GetSystem<IPlayerBaseSystem>();
                TheGameUtils.PBM = this.GetModel<IPlayerBaseModel>();
                call?.Invoke();
            }));
        }

        public void AfterLogin()
        {
            OnInit();
        }

        private void Update()
        {
            if (isLogin)
            {
                mSmallAmphitheaterSystem.Update();
            }
        }

        private void OnInit()
        {
            // This is assigned before TheGameUtils.Init, so the config model is in place when Init
            // runs.
            TheGameUtils.mReadOnlyGlobalConfigModel = this.GetModel<IReadOnlyGlobalConfigModel>();
            TheGameUtils.Init();
            WindowManager.Instance.OpenWindow(WindowType.LobbyWindow);
            _ = JobSgltSc.Instance; // 加载后先创建一次工作单例（见 JobSgltSc 的说明）
            TwoD.SetActive(true);
            this.SendCommand<InitTwoDCommand>();
            MainCamera.SetActive(true);
            Amphitheater.SetActive(true);
            mSmallAmphitheaterSystem = this.GetSystem<ISmallAmphitheaterSystem>();
            gameObject.AddComponent<SoundManager>();
            this.SendCommand<PlayBGMusicCommand>();
            isLogin = true;
        }
    }
}
