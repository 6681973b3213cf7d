/*
 * Shows the current screenshot from ScreenshotSc as a sprite and offers back and share buttons.
 * Sharing goes through an Android call, and a success tip follows after a delay.
 */
using Base;
using DG.Tweening;
using Game.View;
using QFramework;
using UnityEngine;
using UnityEngine.UI;

public class ShareImgWin : BaseWindow
{
    public ShareImgWin() : base()
    {
        selfType = WindowType.ShareImgWin;
        scenesType = ScenesType.Lobby;
        // Marked resident, unlike the login windows.
        resident = true;
        resName = "ShareImgWin";
        animType = AnimType.Scale;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // The sprite covers the whole texture with its pivot at the bottom-left corner;
        // ScreenshotSc must already hold a texture when this window opens.
        Sprite sp = Sprite.Create(CommonIns<ScreenshotSc>.Ins.CurrTexture2D, new Rect(0, 0, CommonIns<ScreenshotSc>.Ins.CurrTexture2D.width, CommonIns<ScreenshotSc>.Ins.CurrTexture2D.height), Vector2.zero);
        transform.Find("Panel/Img").GetComponent<Image>().sprite = sp;
    }

    protected override void RegisterUIEvent()
    {
        base.RegisterUIEvent();
        foreach (Button btn in buttonList)
        {
            switch (btn.name)
            {
                case "BackBtn":
                    btn.onClick.AddListener(() =>
                    {
                        Close(false);
                    });
                    break;
                case "ShareBtn":
                    btn.onClick.AddListener(() =>
                    {
                        shareFun();
                    });
                    break;
                default:
                    break;
            }
        }
    }






    private void shareFun()
    {
        object[] os = new object[] { TheGameUtils.SCREEN_SHOT_URL };
        // Hands the screenshot URL to the Android side through the ShareImg call.
        MonoSingleton<AllSgltSc>.Instance.CallAndroid("ShareImg", os);
        // The tip appears one second later and does not wait on any result from the Android call.
        SomeUtils.WaitSecFun(() =>
        {
            //请求分享成功回调
            MonoSingleton<CommonUI>.Instance.ShowShareImgTips("分享成功", 0.8f, 141);
        }, 1);
    }
}
