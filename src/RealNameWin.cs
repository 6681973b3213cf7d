/*
 * Collects an ID number and a name. Submit sends a non-empty pair through NetworkFun.SendIdCard,
 * and on a reply idRec works out adult or child status from the birth year in the ID, stores it on
 * the player model and resumes login through LoginUIWin.Ins.EnterGame. Back leaves this window,
 * resets the network and returns to ChooseWayWin.
 */
using Acc;
using Base;
using DG.Tweening;
using Game.View;
using QFramework;
using System;
using UnityEngine;
using UnityEngine.UI;

public class RealNameWin : BaseWindow
{



    private Button SubmitBtn;

    private IdCard idCard;

    public RealNameWin() : base()
    {
        selfType = WindowType.RealNameWin;
        scenesType = ScenesType.Lobby;
        resident = false;
        resName = "RealNameWin";
        animType = AnimType.Scale;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void RegisterUIEvent()
    {
        base.RegisterUIEvent();
        // buttonList is filled by the base class, and buttons are matched by their GameObject
        // names.
        foreach (Button btn in buttonList)
        {
            switch (btn.name)
            {
                case "SubmitBtn":
                    SubmitBtn = btn;
                    btn.onClick.AddListener(onClk);
                    break;
                case "BackBtn":
                    btn.onClick.AddListener(() =>
                    {
                        Close(false);
                        // ChooseWayWin is opened only once the network reset reports completion.
                        NetworkSglt.GetIns.ResetNetwork(() =>
                        {
                            MonoSingleton<WindowManager>.Instance.OpenWindow(WindowType.ChooseWayWin);
                        });
                    });
                    break;
            }
        }
    }

    private void onClk()
    {
        idCard = new IdCard();
        idCard.Id = transform.Find("Panel/IdInput").GetComponent<InputField>().text;
        idCard.Name = transform.Find("Panel/NameInput").GetComponent<InputField>().text;
        // An empty field calls idRec(null) directly, which shows the same banner as a failed
        // reply.
        if (idCard.Id == "" || idCard.Name == "")
        {
            idRec(null);
        }
        else
        {
            NetworkFun.GetIns.SendIdCard(idCard, idRec);
        }
    }
    private void idRec(Google.Protobuf.IMessage msg)
    {
        if (msg != null)
        {
            // Characters 6 to 9 of the ID are read as the birth year, so the ID must have digits
            // there. Age counts whole years only, without month or day; a birth year exactly 18
            // below the current year already counts as adult.
            int birthYear = int.Parse(idCard.Id.Substring(6, 4));
            int age = DateTime.Now.Year - birthYear;
            if (age >= 18)
            {
                // adult
                TheGameUtils.PBM.RealNameStatus.Value = (int)RealNameType.Adult;
            }
            else
            {
                TheGameUtils.PBM.RealNameStatus.Value = (int)RealNameType.Child;
            }
            // LoginUIWin must still be enabled, or Ins is null. PBM was just written, so EnterGame
            // goes straight to afterLoad, which reads the new status.
            LoginUIWin.Ins.EnterGame();
            Close(false);
        }
        else
        {
            MonoSingleton<CommonUI>.Instance.ShowBannerTips("请填写正确身份信息", false, 0.8f, 141f);
        }
    }

}
