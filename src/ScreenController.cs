/*
 * Drives the menu flow: Awake localizes the popup labels and, one frame later, opens the start
 * screen. Every later switch goes through showScreen, which may show an ad, records the screen in
 * the static history and toggles the panels at frame end. Button handlers rely on
 * MainController.instance and SoundManager.instance being set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScreenController : MonoBehaviour
{

    public GameObject startScreen, chooseMenu, gameScreen, gameMenu, tutorMenu, shareMenu, popup;
    /// <summary>
    /// History of screens shown since the last start screen; static, so every instance shares it.
    /// </summary>
    public static List<Enums.ScreenState> screens = new List<Enums.ScreenState>();

    public static ScreenController instance;

    /// <summary>
    /// Keeps the first showScreen call, made from waitStart, from counting toward ads.
    /// </summary>
    bool firstStart = true;

    int countGames = 0;

    private void Awake()
    {
        instance = this;
        setText();
        StartCoroutine(waitStart());
    }

    private IEnumerator waitStart()
    {
        // Waiting one frame lets other components initialize before the first screen switch.
        yield return null;
       showScreen(Enums.ScreenState.StartScreen);

    }

    void setSizes()
    {
    }

    void setText()
    {
        // Labels are found by child name under popup, so renaming those children breaks this
        // lookup.
        SFun.getChildGameObject(popup, "oktext").GetComponent<Text>().text = LanguageController.GetString("yes");
        SFun.getChildGameObject(popup, "notext").GetComponent<Text>().text = LanguageController.GetString("no");
        SFun.getChildGameObject(popup, "text").GetComponent<Text>().text = LanguageController.GetString("video");
    }

    public void showScreen(Enums.ScreenState currentScreen)
    {
        if (!firstStart)
        {
            showAd();
        }

        switch (currentScreen)
        {
            case Enums.ScreenState.StartScreen:
                screens.Clear();
                break;
            case Enums.ScreenState.ChooseScreen:
                break;
            case Enums.ScreenState.GameScreen:
                break;
        }

        // The history is updated at once while the panels change only at frame end, so screens can
        // list a screen not yet visible.
        StartCoroutine(waitShow(currentScreen));
        screens.Add(currentScreen);
        firstStart = false;
    }

    private IEnumerator waitShow(Enums.ScreenState currentScreen)
    {
        yield return new WaitForEndOfFrame();
        switch (currentScreen)
        {
            case Enums.ScreenState.StartScreen:
                startScreen.SetActive(true);
                chooseMenu.SetActive(false);
                gameMenu.SetActive(false);
                tutorMenu.SetActive(false);
                break;
            case Enums.ScreenState.ChooseScreen:
                startScreen.SetActive(false);
                chooseMenu.SetActive(true);
                break;
            case Enums.ScreenState.GameScreen:
                chooseMenu.SetActive(false);
                gameMenu.SetActive(true);
                popup.SetActive(false);
                MainController.instance.SetChooseGuns();
                break;
        }
    }

    void showAd()
    {
        // With countGames at 0, 1, 2, 3 the ad plays on the second and fourth calls, so every
        // other switch gets an ad, starting with the third showScreen call.
        if (countGames % 2 != 0)
        {
            MainController.instance.adMob.Show(0);
        }
        countGames++;
    }

    public void More()
    {
        Application.OpenURL("market://search?q=pub:BelroDor");
        SoundManager.instance.Play("button_play_more");
    }

    public void StartGame()
    {
        GetComponent<MainController>().Reset();
        showScreen(Enums.ScreenState.ChooseScreen);

        SoundManager.instance.Play("button_play_more");
    }

    public void Back() {
        // Stopping coroutines first drops a pending waitShow or WaitAnim that would otherwise
        // toggle panels after the start screen appears.
        StopAllCoroutines();
        GetComponent<MainController>().Reset();
        showScreen(Enums.ScreenState.StartScreen);
        popup.SetActive(false);
        SoundManager.instance.Play("button_play_more");
    }

    public void ShowPopup()
    {
        popup.SetActive(true);
    }

    public void ClosePopup()
    {
        MainController.instance.SetGun(MainController.instance.lastGun);
        popup.GetComponent<Animator>().StopPlayback();
        // Rebind resets the animator so PopupAnimOut starts from its first frame.
        popup.GetComponent<Animator>().Rebind();
        popup.GetComponent<Animator>().Play("PopupAnimOut");
        StartCoroutine(WaitAnim());
    }

    public IEnumerator WaitAnim()
    {
        yield return new WaitForSeconds(0.2f);
        // Runs 0.2 s after ClosePopup, leaving time for the out animation before the popup is
        // hidden.
        popup.SetActive(false);
    }

    public void ShowVideo()
    {
        MainController.instance.ads.GetComponent<ShowUnityAd>().WatchVideo();
    }

    public void UpdateLock()
    {
        popup.SetActive(false);
        // For example, choose 2 and currentGun 3 give the key choose_2_gun_3, set to 1 to mark
        // that gun unlocked for that choice.
        PlayerPrefs.SetInt("choose_" + MainController.instance.choose + "_gun_" + MainController.instance.currentGun, 1);
        MainController.instance.SetGun(MainController.instance.currentGun);
        SoundManager.instance.Play("weapon_unlock");
    }
}
