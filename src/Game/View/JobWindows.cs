/*
 * Job page window. Both the back and confirm buttons refresh the lobby job button through backFun
 * before closing, and confirm first applies the change on the currently selected cell.
 */
using Base;
using FindingLoveGame;
using Hall;
using UnityEngine;
using UnityEngine.UI;

namespace Game.View
{
    public class JobWindows : BaseWindow
    {
        public JobWindows()
        {
            selfType = WindowType.JobWindow;
            scenesType = ScenesType.Lobby;
            resident = false;
            resName = "JobPage";
            animType = AnimType.CutScreen;
            openAudio = OpenAudio.Open;
            closeAudio = CloseAudio.Open;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
        }


        protected override void RegisterUIEvent()
        {
            base.RegisterUIEvent();
            foreach (var button in buttonList)
            {
                switch (button.name)
                {
                    case "BackButton":
                        button.onClick.AddListener(backFun);
                        break;
                    case "ConfirmBtn":
                        button.onClick.AddListener(() =>
                        {
                            // The null-conditional call skips confirmation when no cell is
                            // selected, and backFun still runs.
                            JobPageSc.Ins.CurCellSc?.ConfirmChange();
                            backFun();
                        });
                        break;
                }
            }
        }
        /// <summary>
        /// Both exit paths go through this one method, so JobLobbyBtnSc updates before every close.
        /// </summary>
        private void backFun()
        {
            JobLobbyBtnSc.Ins.UpdateView();
            Close();
        }
    }


}
