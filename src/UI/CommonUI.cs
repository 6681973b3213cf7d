using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Base
{
    /// <summary>
    /// Short notices: a Text named "BannerTips" under the UI root for a few seconds.
    /// </summary>
    public class CommonUI : MonoSingleton<CommonUI>
    {
        /// <summary>
        /// flag is kept for the callers' four-argument form and changes nothing here.
        /// </summary>
        public void ShowBannerTips(string msg, bool flag = false, float seconds = 0.8f, float y = 141f)
        {
            ShowTips(msg, seconds, y);
        }

        public void ShowShareImgTips(string msg, float seconds, float y)
        {
            ShowTips(msg, seconds, y);
        }

        private void ShowTips(string msg, float seconds, float y)
        {
            Debug.Log("Banner " + msg);
            var go = new GameObject("BannerTips");
            go.transform.SetParent(UIRoot.GetRoot());
            go.transform.localPosition = new Vector3(0, y, 0);
            go.AddComponent<Text>().text = msg;
            StartCoroutine(DestroyLater(go, seconds));
        }

        private IEnumerator DestroyLater(GameObject go, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            Destroy(go);
        }
    }
}
