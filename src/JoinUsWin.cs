/*
 * Shows the agreement window reached before login. Its two link buttons open the user agreement
 * and privacy policy URLs. The accept button opens ChooseWayWin and closes this window.
 */
using FindingLoveGame.Utils;
using Game;
using Game.View;
using UnityEngine;

public class JoinUsWin : BaseWindow
{
    public JoinUsWin()
    {
        selfType = WindowType.JoinUsWin;
        scenesType = ScenesType.Lobby;
        resident = false;
        resName = "JoinUsWin";
        animType = AnimType.Scale;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // The accept listener is added on each enable, not in RegisterUIEvent with the other
        // buttons.
        transform.Find("Panel/AcceptBtn").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(clk);
    }

    protected override void RegisterUIEvent()
    {
        base.RegisterUIEvent();
        // Buttons are matched by GameObject name, and only "Url1" and "Url2" get handlers.
        for (int i = 0; i < buttonList.Length; i++)
        {
            if (buttonList[i].name == "Url1")
            {
                buttonList[i].onClick.AddListener(() =>
                {
                    Application.OpenURL(TheGameUtils.USER_AGREEMENT_URL);
                });
                continue;
            }

            if (buttonList[i].name == "Url2")
            {
                buttonList[i].onClick.AddListener(() =>
                {
                    Application.OpenURL(TheGameUtils.GAME_PRIVACY_URL);
                });
                continue;
            }
        }
    }

    void clk()
    {
        MonoSingleton<WindowManager>.Instance.OpenWindow(WindowType.ChooseWayWin);
        Close(false);
    }
}
