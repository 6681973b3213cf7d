using FindingLoveGame;
using QFramework;
using UnityEngine;
using UnityEngine.UI;

public enum ScenesType
{
    Lobby,
}

public enum AnimType
{
    None,
    Scale,
    CutScreen,
}

public enum OpenAudio
{
    None,
    Open,
}

public enum CloseAudio
{
    None,
    Open,
}

/// <summary>
/// Base of every window. WindowManager opens and closes it; an open builds its GameObject from the
/// layout named resName under the UI root, once for a resident window, at each open for the others.
/// </summary>
public class BaseWindow : Object, IController
{
    protected WindowType selfType;
    protected ScenesType scenesType;
    protected bool resident;
    protected string resName;
    protected AnimType animType;
    protected OpenAudio openAudio;
    protected CloseAudio closeAudio;
    protected Button[] buttonList;
    public Transform transform;
    protected ResLoader resLoader = ResLoader.Allocate();

    public BaseWindow()
    {
    }

    protected virtual void Awake()
    {
    }

    protected virtual void OnEnable()
    {
    }

    protected virtual void OnDisable()
    {
    }

    protected virtual void RegisterUIEvent()
    {
    }

    protected virtual void OnAddListener()
    {
    }

    protected virtual void OnRemoveListener()
    {
    }

    public virtual void Update(float deltaTime)
    {
    }

    internal bool IsResident => resident;

    public Transform GetRoot()
    {
        return transform;
    }

    public void Close(bool playAudio = true)
    {
        WindowManager.Instance.CloseWindow(this, playAudio);
    }

    /// <summary>
    /// Builds the window when it has no GameObject (Awake and RegisterUIEvent run), then shows it.
    /// </summary>
    internal void Show()
    {
        if (transform == null)
        {
            var go = Instantiate(resLoader.LoadSync<GameObject>(resName), UIRoot.GetRoot());
            go.name = resName;
            transform = go.transform;
            // Inactive buttons are collected too, so buttons shown later still get listeners.
            buttonList = transform.GetComponentsInChildren<Button>(true);
            Awake();
            RegisterUIEvent();
        }
        transform.gameObject.SetActive(true);
        OnEnable();
        OnAddListener();
        if (openAudio == OpenAudio.Open)
        {
            this.SendCommand(new PlaySoundCommand(SoundType.OpenAndCloseSound));
        }
    }

    internal void Hide(bool playAudio)
    {
        OnRemoveListener();
        transform.gameObject.SetActive(false);
        OnDisable();
        // A window that is not resident is destroyed on close and built afresh at its next open.
        if (!resident)
        {
            Destroy(transform.gameObject);
        }
        if (playAudio && closeAudio == CloseAudio.Open)
        {
            this.SendCommand(new PlaySoundCommand(SoundType.OpenAndCloseSound));
        }
    }

    IArchitecture IBelongToArchitecture.GetArchitecture()
    {
        return FindingLoveGame.FindingLoveGame.Interface;
    }
}
