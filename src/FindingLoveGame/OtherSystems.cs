/*
 * Small game systems: SmallAmphitheaterSystem cycles through the theatre shows and announces each
 * start and end as an event, VersionSystem returns a fixed string, ADSystem forwards ad requests
 * to the ad SDK and logs game start and end, and GameSaveSystem does nothing at init.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using AdNetwork;
using QFramework;
using UnityEngine;

namespace FindingLoveGame
{
    /// <summary>
    /// 小剧场：轮流上演 TheatreConfig 里的节目，演完发结束事件，每帧由 GameManager 驱动。
    /// </summary>
    public class SmallAmphitheaterSystem : AbstractSystem, ISmallAmphitheaterSystem
    {
        private List<SmallAmphitheaterConfig> mConfigs;
        private SmallAmphitheaterInfo mCurrent;
        private float mLeftTime;
        private int mNextIndex;

        protected override void OnInit()
        {
            // The configs are copied into a list once, at init.
            mConfigs = this.GetModel<IReadOnlyTheatreConfigModel>().SmallAmphitheaterDictById.Values.ToList();
        }

        public void Update()
        {
            if (mConfigs.Count == 0)
            {
                return;
            }
            if (mCurrent == null)
            {
                // The index wraps around the list: with three configs, mNextIndex 0, 1, 2, 3 picks
                // configs 0, 1, 2, 0.
                var config = mConfigs[mNextIndex++ % mConfigs.Count];
                mCurrent = new SmallAmphitheaterInfo { Id = config.Id, Name = config.Name, Duration = config.Duration };
                mLeftTime = config.Duration;
                this.SendEvent(new SpawnSmallAmphitheaterEvent { Info = mCurrent });
                // Returning here means the countdown starts on the next frame, not on the frame
                // that spawned the show.
                return;
            }
            mLeftTime -= Time.deltaTime;
            // A duration of zero or less ends the show on its first counting frame. After mCurrent
            // is cleared, the next Update starts the following show.
            if (mLeftTime <= 0)
            {
                this.SendEvent(new SmallAmphitheaterOverEvent { Id = mCurrent.Id });
                mCurrent = null;
            }
        }
    }

    public class GameSaveSystem : AbstractSystem, IGameSaveSystem
    {
        protected override void OnInit()
        {
        }
    }

    public class VersionSystem : AbstractSystem, IVersionSystem
    {
        public const string VERSION = "1.0.0";

        protected override void OnInit()
        {
        }

        public string UpdateVersion()
        {
            return VERSION;
        }
    }

    /// <summary>
    /// 广告：激励视频和全屏视频交给广告 SDK。
    /// </summary>
    public class ADSystem : AbstractSystem, IADSystem
    {
        protected override void OnInit()
        {
        }

        public void ShowRewardVideoAd(Action onReward)
        {
            RewardVideoAd.Show(onReward);
        }

        public void ShowFullVideoAd(Action onClose = null)
        {
            FullScreenVideoAd.Show(onClose);
        }

        public void StartGame()
        {
            Debug.Log("Ad game start");
        }

        public void EndGame(bool isWin)
        {
            Debug.Log("Ad game end " + isWin);
        }
    }
}
