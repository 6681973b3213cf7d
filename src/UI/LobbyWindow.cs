using FindingLoveGame;
using QFramework;
using UnityEngine;

/// <summary>
/// The lobby GameManager opens after login: buttons to the lobby windows, the job button, the
/// stamina and the book where job event buttons go.
/// </summary>
public class LobbyWindow : BaseWindow
{
    private Transform mBook;

    public LobbyWindow()
    {
        selfType = WindowType.LobbyWindow;
        scenesType = ScenesType.Lobby;
        resident = true;
        resName = "LobbyWindow";
        animType = AnimType.None;
    }

    protected override void Awake()
    {
        base.Awake();
        mBook = transform.Find("Book");
        // JobSgltSc asks for the book before it puts its event buttons there.
        Common.EventManager.EventManager.AddListener(Common.Constant.EventName.GetBookTrans, GiveBook);
    }

    private void GiveBook()
    {
        JobSgltSc.Instance.winBook = mBook;
    }

    /// <summary>
    /// JobBtn, ChooseLvlBtn and ShareBtn are handled by their own scripts.
    /// </summary>
    protected override void RegisterUIEvent()
    {
        base.RegisterUIEvent();
        foreach (var button in buttonList)
        {
            switch (button.name)
            {
                case "HangBtn":
                    button.onClick.AddListener(() => WindowManager.Instance.OpenWindow(WindowType.HangWindow));
                    break;
                case "SettingBtn":
                    button.onClick.AddListener(() => WindowManager.Instance.OpenWindow(WindowType.SettingWindow));
                    break;
                case "LevelBtn":
                    button.onClick.AddListener(() => WindowManager.Instance.OpenWindow(WindowType.LevelWindow));
                    break;
                case "QuickGameBtn":
                    button.onClick.AddListener(() => this.SendCommand(new QuickGameCommand()));
                    break;
                case "NpcBtn":
                    button.onClick.AddListener(() => WindowManager.Instance.OpenWindow(WindowType.NpcCollectionWindow));
                    break;
                case "SmallFurnitureBtn":
                    button.onClick.AddListener(() => WindowManager.Instance.OpenWindow(WindowType.SmallFurnitureCollectionWindow));
                    break;
                case "SpecialFurnitureBtn":
                    button.onClick.AddListener(() => WindowManager.Instance.OpenWindow(WindowType.SpecialFurnitureCollectionWindow));
                    break;
            }
        }
    }
}
