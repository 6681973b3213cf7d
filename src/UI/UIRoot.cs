using UnityEngine;

/// <summary>
/// The object every window and notice is put under, kept across scenes and made again once
/// destroyed.
/// </summary>
public static class UIRoot
{
    private static Transform mRoot;

    public static Transform GetRoot()
    {
        if (mRoot == null)
        {
            var go = new GameObject("UIRoot");
            Object.DontDestroyOnLoad(go);
            new GameObject("NoticeStation").transform.SetParent(go.transform);
            mRoot = go.transform;
        }
        return mRoot;
    }

    public static Transform GetNoticeStation()
    {
        return GetRoot().Find("NoticeStation");
    }
}
