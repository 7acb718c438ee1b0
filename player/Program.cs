// The start: builds the scene (Scene.cs) and runs its frames, turning each typed command into the tap
// that a scene button makes, or the Android back key, until the input ends or the game quits.
using System;
using System.Linq;
using UnityEngine;

public class Program
{
    public static void Main()
    {
        // Application.Quit raises quitting, so the loop stops after the command that quit.
        bool quit = false;
        Application.quitting += () => quit = true;
        Console.WriteLine(Start());
        string line;
        // The loop ends when input ends (ReadLine gives null) or once the game has quit.
        while (!quit && (line = Console.ReadLine()) != null)
            Console.WriteLine(Command(line));
    }

    public static string Start()
    {
        // The scene must exist before the frames run: the first frame's Sync sends Awake, OnEnable
        // and Start to the new components.
        Scene.Build();
        // At 0.02 s per frame, 30 frames are 0.6 seconds of game time.
        PlayerLoop.Run(30);
        return State();
    }

    // Taps the button that the command names, if it is on screen, then runs 30 frames and tells
    // what is shown.
    public static string Command(string line)
    {
        string[] words = line.Split(' ');
        // A missing or non-numeric second word leaves n at 0, so "type x" fails its guard and is
        // reported as unknown.
        int.TryParse(words.Length > 1 ? words[1] : "", out int n);
        ScreenController screen = ScreenController.instance;
        MainController game = MainController.instance;
        AndroidExtras extras = game.GetComponent<AndroidExtras>();
        // The words are split on single spaces, so alert texts can't contain spaces. A toast takes
        // everything after "toast ", so "toast hi there" shows "hi there".
        Action tap = words[0] switch
        {
            "start" => screen.StartGame,
            "more" => screen.More,
            "type" when n >= 1 && n <= 8 => () => game.SetChoose(n),
            "skin" when n >= 1 && n <= 5 => () => game.SetGun(n),
            "fire" => () => GunInView().Shoot(),
            "reload" => game.ReloadGun,
            "silencer" => game.ChangeType,
            "yes" => screen.ShowVideo,
            "no" => screen.ClosePopup,
            "back" => () => PlayerLoop.Press(KeyCode.Escape),
            "toast" when words.Length > 1 => () => extras.showToast(line.Substring(6)),
            "alert" when words.Length == 3 => () => extras.showAlertDialog(words[1], words[2]),
            "alert" when words.Length == 4 => () => extras.showAlertDialog(words[1], words[2], words[3]),
            _ => null
        };
        // This is the panel that must be active for the button to be on screen. When the silencer
        // button is disabled, the panel is null and the command is never tapped.
        GameObject panel = words[0] switch
        {
            "start" or "more" => screen.startScreen,
            "type" => screen.chooseMenu,
            "yes" or "no" => screen.popup,
            "skin" or "fire" or "reload" => screen.gameMenu,
            "silencer" => game.silencerBtn.enabled ? screen.gameMenu : null,
            _ => game.gameObject
        };
        // An unknown command returns at once, and no frames run.
        if (tap == null)
            return "unknown command: " + line;
        // A known button that is hidden is not tapped, but the 30 frames still run.
        if (panel != null && panel.activeSelf)
            tap();
        else
            Console.WriteLine("no such button on screen");
        PlayerLoop.Run(30);
        return State();
    }

    static Gun GunInView()
    {
        // currentGun counts from 1, while Content's children count from 0.
        return SFun.getChildGameObject(ScreenController.instance.gameMenu, "Content").transform.GetChild(MainController.instance.currentGun - 1).GetComponent<Gun>();
    }

    static string State()
    {
        ScreenController screen = ScreenController.instance;
        MainController game = MainController.instance;
        // The start screen wins over the weapon choice; any other state counts as the game.
        string state = screen.startScreen.activeSelf ? "start screen" : screen.chooseMenu.activeSelf ? "weapon choice" : "game";
        if (screen.gameMenu.activeSelf)
        {
            Gun gun = GunInView();
            // Only active shells of the chosen type are counted. A thrown magazine is a "mag" with
            // no parent, which only a ReloadGun copy has, and it shows until it is destroyed.
            state += ": type " + game.choose + ", skin " + game.currentGun + (SFun.getChildGameObject(gun.gameObject, "lock").activeSelf ? " (locked)" : "")
                + ", bullets " + game.currentBullets.text + "/" + game.maxBullets.text + (gun.isSilencer() ? ", silencer on" : "")
                + ", shells in the air " + PlayerLoop.objects.Count(o => o.name == "shell" + game.choose && o.activeSelf)
                + (PlayerLoop.objects.Any(o => o.name == "mag" && o.transform.parent == null) ? ", magazine thrown" : "");
        }
        if (screen.popup.activeSelf)
            state += "; popup: " + PopupText("text") + " [" + PopupText("oktext") + "] [" + PopupText("notext") + "]";
        return state;
    }

    static string PopupText(string name)
    {
        // Finds the popup's child by name and reads what its Text holds.
        return SFun.getChildGameObject(ScreenController.instance.popup, name).GetComponent<UnityEngine.UI.Text>().text;
    }
}
