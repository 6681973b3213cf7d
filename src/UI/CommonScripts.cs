using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public delegate void AgainEventDelegate(bool isAgain);

public delegate void SkipeventDelegate();

public enum GuideMsg
{
    PassWinOpen,
}

/// <summary>
/// Base of the scene scripts reached through a static Ins: the last one made.
/// </summary>
public class CommonIns<T> : MonoBehaviour where T : CommonIns<T>
{
    public static T Ins;

    public CommonIns()
    {
        Ins = (T)this;
    }
}

/// <summary>
/// Red points: a child "RedPoint" of the marked object.
/// </summary>
public class RedPointSc : MonoSingleton<RedPointSc>
{
    public void ShowRedPoint(Transform target, Vector3 offset)
    {
        var point = target.Find("RedPoint");
        if (point == null)
        {
            point = new GameObject("RedPoint").transform;
            point.SetParent(target);
        }
        point.localPosition = offset;
        point.gameObject.SetActive(true);
    }

    public void HideRedPoint(Transform target)
    {
        var point = target.Find("RedPoint");
        if (point != null)
        {
            point.gameObject.SetActive(false);
        }
    }
}

/// <summary>
/// The coin notice (layout GoldCoinWindow): shows the amount, then goes away after a second.
/// </summary>
public class GoldCoinTipWindow : MonoBehaviour
{
    public void ShowGold(string gold)
    {
        GetComponent<Text>().text = gold;
        StartCoroutine(DestroyLater());
    }

    private IEnumerator DestroyLater()
    {
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }
}

/// <summary>
/// Beginner guide: the steps are only logged.
/// </summary>
public class GuideSgltSc : MonoSingleton<GuideSgltSc>
{
    public void SendMsg(GuideMsg msg, Transform target)
    {
        Debug.Log($"Guide {msg} {target.name}");
    }
}

/// <summary>
/// Calls into the Android activity.
/// </summary>
public class AllSgltSc : MonoSingleton<AllSgltSc>
{
    public object CallTest()
    {
        CallAndroid("CallTest", new object[0]);
        return "CallTest sent";
    }

    public void CallAndroid(string method, object[] args)
    {
        new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity")
            .Call(method, args);
    }
}

namespace CoreUtils
{
    public static class CoreUtils
    {
        public static void MyHide(this Transform self)
        {
            self.gameObject.SetActive(false);
        }
    }
}

namespace Story
{
    /// <summary>
    /// The group a level plays, copied from its GroupConfig row.
    /// </summary>
    public class ChatExtendData : Common.GroupConfig
    {
    }
}
