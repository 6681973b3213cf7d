// Stand-in for the ad network SDK: every video ad ends at once.
using System;
using UnityEngine;

namespace AdNetwork
{
    public static class RewardVideoAd
    {
        public static void Show(Action onReward)
        {
            Debug.Log("Ad reward video");
            onReward();
        }
    }

    public static class FullScreenVideoAd
    {
        public static void Show(Action onClose)
        {
            Debug.Log("Ad full video");
            onClose?.Invoke();
        }
    }
}
