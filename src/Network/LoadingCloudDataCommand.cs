/*
 * Runs before the game starts. onDone runs after any overwrite of the local save, and also when
 * the request fails and the response is null.
 */
using System;
using System.Collections.Generic;
using FindingLoveGame.Utils;
using LitJson;
using QFramework;
using UnityEngine;

namespace FindingLoveGame
{
    /// <summary>
    /// 进游戏前：云存档比本地存档新时先下载覆盖本地文件，然后调用 onDone。
    /// 无人登录、云存档关闭或请求失败时直接调用 onDone。
    /// </summary>
    public class LoadingCloudDataCommand : AbstractCommand
    {
        private readonly Action mOnDone;

        public LoadingCloudDataCommand(Action onDone)
        {
            mOnDone = onDone;
        }

        protected override void OnExecute()
        {
            if (NetUtils.GetUserAuth() == null || TheGameUtils.IS_CLOUD_ARCHIVE == 0)
            {
                mOnDone?.Invoke();
                return;
            }
            NetworkFun.GetIns.LoadData(rsp =>
            {
                // The local "UT" defaults to "0". The cloud copy wins only when it is strictly
                // newer: with local 1500 and cloud 1500, the local save is kept.
                if (rsp != null && rsp.Code == 1 && rsp.Utc > int.Parse(ES3.Load<string>("UT", "0")))
                {
                    // The response Json holds an object whose "GameData" string is written as the
                    // raw content of the default ES3 file.
                    ES3.SaveRaw(JsonMapper.ToObject<Dictionary<string, string>>(rsp.Json)["GameData"]);
                    Debug.Log("云存档覆盖本地: " + rsp.Utc);
                }
                mOnDone?.Invoke();
            });
        }
    }
}
