/*
 * Each OpenWindow looks up the single instance for its type in mWindows, builds it from
 * mWindowClasses when it is missing, and the first time it opens adds the type to mOpen and calls
 * Show. Closing by type or by window object removes the type from mOpen, drops non-resident
 * instances, then calls Hide. Update ticks the open windows every frame in the order they opened.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game.View;
using UnityEngine;

public enum WindowType
{
    ChapterWindow,
    ChatWindow,
    ChooseWayWin,
    EnterGameWin,
    ExchangeWindow,
    FailWindow,
    HangWindow,
    JobEvtWindow,
    JobOffLineWindow,
    JobWindow,
    JoinUsWin,
    LevelWindow,
    LobbyWindow,
    LoginUIWin,
    NpcCollectionWindow,
    NpcDetailWindow,
    NpcUnlockWindow,
    PassWindow,
    RealNameWin,
    SettingWindow,
    ShareImgWin,
    SmallFurnitureCollectionWindow,
    SmallFurnitureDetailWindow,
    SpecialFurnitureCollectionWindow,
    SpecialFurnitureDetailWindow,
    SpecialFurnitureUnlockWindow,
    TipsWindow,
    WatchAdWindow,
}

/// <summary>
/// Opens and closes windows by WindowType, one instance per type, made on its first open; a window
/// that is not resident is dropped on close, so its next open makes a new one. The type decides
/// the class here, not the window's selfType.
/// </summary>
public class WindowManager : MonoSingleton<WindowManager>
{
    /// <summary>
    /// A static factory table: each lambda builds a new window, so a non-resident window reopened
    /// after a close is a new object that keeps no state. Every WindowType value has an entry here;
    /// a value without one would make OpenWindow throw KeyNotFoundException.
    /// </summary>
    private static readonly Dictionary<WindowType, Func<BaseWindow>> mWindowClasses = new()
    {
        { WindowType.ChapterWindow, () => new ChapterWindow() },
        { WindowType.ChatWindow, () => new ChatWindow() },
        { WindowType.ChooseWayWin, () => new ChooseWayWin() },
        { WindowType.EnterGameWin, () => new EnterGameWin() },
        { WindowType.ExchangeWindow, () => new ExchangeWindow() },
        { WindowType.FailWindow, () => new FailWindow() },
        { WindowType.HangWindow, () => new HangWindow() },
        { WindowType.JobEvtWindow, () => new JobEvtWindow() },
        { WindowType.JobOffLineWindow, () => new JobOffLineWindow() },
        { WindowType.JobWindow, () => new JobWindows() },
        { WindowType.JoinUsWin, () => new JoinUsWin() },
        { WindowType.LevelWindow, () => new LevelWindow() },
        { WindowType.LobbyWindow, () => new LobbyWindow() },
        { WindowType.LoginUIWin, () => new LoginUIWin() },
        { WindowType.NpcCollectionWindow, () => new NpcCollectionWindow() },
        { WindowType.NpcDetailWindow, () => new NpcDetailWindow() },
        { WindowType.NpcUnlockWindow, () => new NpcUnlockWindow() },
        { WindowType.PassWindow, () => new PassWindow() },
        { WindowType.RealNameWin, () => new RealNameWin() },
        { WindowType.SettingWindow, () => new SettingWindow() },
        { WindowType.ShareImgWin, () => new ShareImgWin() },
        { WindowType.SmallFurnitureCollectionWindow, () => new SmallFurnitureCollectionWindow() },
        { WindowType.SmallFurnitureDetailWindow, () => new SmallFurnitureDetailWindow() },
        { WindowType.SpecialFurnitureCollectionWindow, () => new SpecialFurnitureCollectionWindow() },
        { WindowType.SpecialFurnitureDetailWindow, () => new SpecialFurnitureDetailWindow() },
        { WindowType.SpecialFurnitureUnlockWindow, () => new SpecialFurnitureUnlockWindow() },
        { WindowType.TipsWindow, () => new TipsWindow() },
        { WindowType.WatchAdWindow, () => new WatchAdWindow() },
    };

    /// <summary>
    /// mWindows holds the live instances, whether open or resident and closed. mOpen holds each
    /// open type at most once, in the order it was first opened.
    /// </summary>
    private readonly Dictionary<WindowType, BaseWindow> mWindows = new();
    private readonly List<WindowType> mOpen = new();

    /// <summary>The open windows, oldest first.</summary>
    public IEnumerable<BaseWindow> OpenWindows => mOpen.Select(type => mWindows[type]).ToList();

    public bool IsOpen(WindowType type)
    {
        return mOpen.Contains(type);
    }

    /// <summary>
    /// Opening a window that is already open only returns it.
    /// </summary>
    public BaseWindow OpenWindow(WindowType type)
    {
        if (!mWindows.TryGetValue(type, out var window))
        {
            window = mWindowClasses[type]();
            mWindows[type] = window;
        }
        // Reopening a window that is already open does not call Show again and does not move it to
        // the end of mOpen, so its place in the update order stays the same.
        if (!mOpen.Contains(type))
        {
            mOpen.Add(type);
            window.Show();
        }
        return window;
    }

    /// <summary>
    /// This public form always passes playAudio as true; only the overload that takes the window
    /// object lets a caller pass false.
    /// </summary>
    public void CloseWindow(WindowType type)
    {
        CloseWindow(type, true);
    }

    /// <summary>
    /// Lets a window close itself without knowing its type. The instance is matched by reference
    /// against the open windows; a window that is not open is ignored.
    /// </summary>
    internal void CloseWindow(BaseWindow window, bool playAudio)
    {
        for (var i = 0; i < mOpen.Count; i++)
        {
            if (ReferenceEquals(mWindows[mOpen[i]], window))
            {
                CloseWindow(mOpen[i], playAudio);
                return;
            }
        }
    }

    private void CloseWindow(WindowType type, bool playAudio)
    {
        // Remove returns false when the window is not open, so a second close does nothing and
        // Hide runs once per open. The window leaves mOpen, and mWindows if it is not resident,
        // before Hide, so IsOpen already reports it as closed while Hide runs.
        if (mOpen.Remove(type))
        {
            var window = mWindows[type];
            if (!window.IsResident)
            {
                mWindows.Remove(type);
            }
            window.Hide(playAudio);
        }
    }

    /// <summary>
    /// When TipsWindow is already open, OpenWindow returns that same instance without calling Show,
    /// and the new title, message and action go to it.
    /// </summary>
    public void ShowTips(string title, string msg, Action action)
    {
        ((TipsWindow)OpenWindow(WindowType.TipsWindow)).ShowTips(title, msg, action);
    }

    private void Update()
    {
        // Loops over a copy, so windows opened or closed inside an Update do not change the list
        // being walked. A window opened this way first updates on the next frame.
        foreach (var type in mOpen.ToList())
        {
            mWindows[type].Update(Time.deltaTime);
        }
    }
}
