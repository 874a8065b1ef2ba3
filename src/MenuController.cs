using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Raised every time a menu screen is shown.
/// </summary>
public static class MenuSystem
{
    public delegate void OnScreenEvent();
    public static event OnScreenEvent OnShowedScreen;

    public static void ShowedScreen()
    {
        OnShowedScreen?.Invoke();
    }
}

/// <summary>
/// Opens and closes the menu screens as a stack: a screen hides the one below it, a sub screen opens over it,
/// and going back shows the one below again.
/// </summary>
public class MenuController : MonoBehaviour
{
    public static MenuController instance;

    public List<MenuScreen> screens = new List<MenuScreen>();

    private List<MenuScreen> openScreens = new List<MenuScreen>();
    private List<MenuScreen> coveredScreens = new List<MenuScreen>();

    private void Awake()
    {
        instance = this;
    }

    public MenuScreen ShowScreen(MenuScreenId screenId, float time = 0.1f)
    {
        return ShowScreen(screens.Find(x => x.ScreenId == screenId), time);
    }

    public MenuScreen ShowScreen(MenuScreen screen, float time = 0.1f)
    {
        MenuScreen currentScreen = CurrentScreen;
        if (currentScreen != null && currentScreen != screen)
        {
            currentScreen.Hide(time);
            coveredScreens.Add(currentScreen);
        }
        return OpenScreen(screen, time);
    }

    public MenuScreen ShowSubScreen(MenuScreenId screenId, float time = 0.1f)
    {
        return OpenScreen(screens.Find(x => x.ScreenId == screenId), time);
    }

    /// <summary>
    /// Hides the top screen and shows again the one it covered, if any.
    /// </summary>
    public void GoBack(float time = 0.1f)
    {
        MenuScreen currentScreen = CurrentScreen;
        if (currentScreen == null) return;

        openScreens.RemoveAt(openScreens.Count - 1);
        currentScreen.Hide(time);

        MenuScreen previousScreen = CurrentScreen;
        if (previousScreen != null && coveredScreens.Remove(previousScreen))
        {
            previousScreen.Show(time, MenuScreen.TransitionDirection.Back);
        }
    }

    private MenuScreen CurrentScreen
    {
        get { return openScreens.Count > 0 ? openScreens[openScreens.Count - 1] : null; }
    }

    private MenuScreen OpenScreen(MenuScreen screen, float time)
    {
        if (CurrentScreen != screen)
        {
            openScreens.Add(screen);
        }
        screen.Show(time);
        MenuSystem.ShowedScreen();
        return screen;
    }
}
