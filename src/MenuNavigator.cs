/*
 * Menu screen switcher that keeps exactly one of the home, shop and level picker screens active
 * and remembers the previous screen. Escape quits from home; from the other screens it goes back
 * through GoHome.
 */
using UnityEngine;

public class MenuNavigator : MonoBehaviour
{
    public enum MenuScreen
    {
        Home,
        Shop,
        LevelPicker
    }

    public GameObject HomeScreen;
    public GameObject ShopScreen;
    public GameObject LevelPickerScreen;

    /// <summary>
    /// Nullable, so the first switch in Awake starts from no screen.
    /// </summary>
    private MenuScreen? LastScreen;
    private MenuScreen? CurrentScreen;
    // Use this for initialization
    void Awake()
    {
        GoHome();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (CurrentScreen == MenuScreen.Home)
            {
                Application.Quit();
            }
            else if (CurrentScreen == MenuScreen.LevelPicker)
            {
                GoHome();
            }
            else if (CurrentScreen == MenuScreen.Shop)
            {
                GoHome();
            }
        }
    }

    public void SwitchScreen(MenuScreen screen)
    {
        LastScreen = CurrentScreen;
        CurrentScreen = screen;
        HomeScreen.SetActive(screen == MenuScreen.Home);
        ShopScreen.SetActive(screen == MenuScreen.Shop);
        LevelPickerScreen.SetActive(screen == MenuScreen.LevelPicker);
    }
    public void GoHome()
    {
        // Going back from a shop reached through the level picker returns to the picker, and any
        // other case goes home. Because that switch updates LastScreen, a second back press from
        // the picker lands on home.
        if (CurrentScreen == MenuScreen.Shop && LastScreen == MenuScreen.LevelPicker)
        {
            SwitchScreen(MenuScreen.LevelPicker);
        }
        else
        {
            SwitchScreen(MenuScreen.Home);
        }
    }
    public void GoShop()
    {
        SwitchScreen(MenuScreen.Shop);
    }
    public void GoMapPicker()
    {
        SwitchScreen(MenuScreen.LevelPicker);
    }
}
