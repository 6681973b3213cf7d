/*
 * Saves the game. With a signed-in user, it stamps the save time, writes the Easy Save cache to
 * storage, and when online also uploads the raw save to the cloud. Without user auth nothing
 * happens.
 */
using System;
using System.Collections.Generic;
using FindingLoveGame.Utils;
using LitJson;
using QFramework;

//存档
namespace FindingLoveGame
{
    public class SaveDataCommand : AbstractCommand
    {
        private IGameSaveSystem mGameSaveSystem;
        private NetStatus _onlineState;

        public SaveDataCommand(NetStatus onlineState)
        {
            _onlineState = onlineState;
        }

        protected override void OnExecute()
        {
            if (NetUtils.GetUserAuth() == null)
            {
                return;
            }
            
            mGameSaveSystem = this.GetSystem<IGameSaveSystem>();
            this.GetUtility<IStorage>().SaveUnixTime();
            ES3.StoreCachedFile();
            Log.I("保存存档到本地: " + this.GetUtility<IStorage>().Load<string>("UT", "0"));
            // Offline saves stop after the local write.
            if (NetStatus.Online==_onlineState)
            {
                UploadData();
            }
        }
        
        private void UploadData()
        {
            if (NetUtils.GetUserAuth() == null)
            {
                return;
            }
            
            // A value of 0 turns cloud upload off.
            if (TheGameUtils.IS_CLOUD_ARCHIVE == 0)
            {
                return;
            }
            
            //上传存档到云端
            Dictionary<String,String> gameData = new Dictionary<string,string>();
            // The whole raw save file goes under a single "GameData" key and is sent with the "UT"
            // time parsed as an int. int.Parse throws if that stored text is not a whole number
            // within int range.
            gameData.Add("GameData",ES3.LoadRawString());
            string json = JsonMapper.ToJson(gameData);
            int utc = int.Parse(this.GetUtility<IStorage>().Load<string>("UT", "0"));
            Log.I(string.Format("存档上传到云端: {0}", utc));
            //调用网络更新
            NetworkFun.GetIns.SaveData(NetUtils.GetUserAuth(),json ,utc);
        }
    }
}
