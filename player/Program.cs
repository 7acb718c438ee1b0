// The start: builds the scene (Scene.cs) and runs its frames, turning each typed command into the tap
// that a scene button makes, or the Android back key, until the input ends or the game quits.
using System;
using UnityEngine;

public class Program
{
    public static void Main()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Console.WriteLine(Start());
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
            Console.WriteLine(Command(line));
    }

    public static string Start()
    {
        Scene.Build();
        PlayerLoop.Run(30);
        return State();
    }

    /// <summary>
    /// Taps, runs 30 frames and tells what is shown.
    /// </summary>
    public static string Command(string line)
    {
        string[] words = line.Split(' ');
        int.TryParse(words.Length > 1 ? words[1] : "", out int n);
        ScreenController screen = ScreenController.instance;
        MainController game = MainController.instance;
        AndroidExtras extras = game.GetComponent<AndroidExtras>();
        switch (words[0])
        {
            case "start":
                Tap(screen.startScreen, screen.StartGame);
                break;
            case "more":
                Tap(screen.startScreen, screen.More);
                break;
            case "type" when n >= 1 && n <= 8:
                Tap(screen.chooseMenu, () => game.SetChoose(n));
                break;
            case "skin" when n >= 1 && n <= 5:
                Tap(screen.gameMenu, () => game.SetGun(n));
                break;
            case "fire":
                Tap(screen.gameMenu, () => GunInView().Shoot());
                break;
            case "reload":
                Tap(screen.gameMenu, game.ReloadGun);
                break;
            case "silencer":
                Tap(game.silencerBtn.enabled ? screen.gameMenu : null, game.ChangeType);
                break;
            case "yes":
                Tap(screen.popup, screen.ShowVideo);
                break;
            case "no":
                Tap(screen.popup, screen.ClosePopup);
                break;
            case "back":
                PlayerLoop.Press(KeyCode.Escape);
                break;
            case "toast" when words.Length > 1:
                extras.showToast(line.Substring(6));
                break;
            case "alert" when words.Length == 3:
                extras.showAlertDialog(words[1], words[2]);
                break;
            case "alert" when words.Length == 4:
                extras.showAlertDialog(words[1], words[2], words[3]);
                break;
            default:
                return "unknown command: " + line;
        }
        PlayerLoop.Run(30);
        return State();
    }

    // A button can be tapped only while it is shown and enabled.
    static void Tap(GameObject panel, Action tap)
    {
        if (panel != null && panel.activeSelf)
            tap();
        else
            Console.WriteLine("no such button on screen");
    }

    static Gun GunInView()
    {
        return SFun.getChildGameObject(ScreenController.instance.gameMenu, "Content").transform.GetChild(MainController.instance.currentGun - 1).GetComponent<Gun>();
    }

    static string State()
    {
        ScreenController screen = ScreenController.instance;
        MainController game = MainController.instance;
        string state = screen.startScreen.activeSelf ? "start screen" : screen.chooseMenu.activeSelf ? "weapon choice" : screen.gameMenu.activeSelf ? "game" : "nothing shown";
        if (screen.gameMenu.activeSelf)
        {
            Gun gun = GunInView();
            state += ": type " + game.choose + ", skin " + game.currentGun + (SFun.getChildGameObject(gun.gameObject, "lock").activeSelf ? " (locked)" : "")
                + ", bullets " + game.currentBullets.text + "/" + game.maxBullets.text + (gun.isSilencer() ? ", silencer on" : "");
        }
        if (screen.popup.activeSelf)
            state += "; popup: " + PopupText("text") + " [" + PopupText("oktext") + "] [" + PopupText("notext") + "]";
        return state;
    }

    static string PopupText(string name)
    {
        return SFun.getChildGameObject(ScreenController.instance.popup, name).GetComponent<UnityEngine.UI.Text>().text;
    }
}
