// The scene that Unity would load from its file, built in code: the objects, the values that the
// public fields get in the editor, and the prefabs. The art is missing: blank placeholders.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Scene
{
    /// <summary>
    /// Each name becomes an AudioSource on the main object with a clip of that name, and
    /// SoundManager.Play matches sounds by clip name.
    /// </summary>
    static string[] sounds = { "button_play_more", "button_skin", "weapon_draw", "weapon_unlock", "weapon_empty", "weapon_shot", "weapon_shot_silencer", "weapon_reload" };

    public static void Build()
    {
        // Clearing first keeps a rebuild from mixing in objects and prefabs from an earlier scene.
        PlayerLoop.Clear();
        // All four controllers share one object, so each can reach the others through
        // GetComponent.
        GameObject main = new GameObject("main", typeof(ScreenController), typeof(MainController), typeof(SoundManager), typeof(AndroidExtras));
        ScreenController screen = main.GetComponent<ScreenController>();
        MainController game = main.GetComponent<MainController>();
        main.GetComponent<SoundManager>().sounds = sounds.Select(name => Sound(main, name)).ToArray();
        game.ads = new GameObject("ads", typeof(AdmobController), typeof(ShowUnityAd));

        GameObject canvas = new GameObject("Canvas");
        // The panels are wired by field name, as the editor saves them.
        foreach (string panel in new[] { "startScreen", "chooseMenu", "gameScreen", "gameMenu", "tutorMenu", "shareMenu", "popup" })
        {
            GameObject hidden = Child(panel, canvas);
            hidden.SetActive(false);
            // Each panel goes into the ScreenController field of the same name. A name with no
            // such field makes GetField return null, and SetValue then throws.
            typeof(ScreenController).GetField(panel).SetValue(screen, hidden);
        }
        screen.popup.AddComponent<Animator>();
        foreach (string text in new[] { "oktext", "notext", "text" })
            Child(text, screen.popup, typeof(Text));

        GameObject guns = Child("guns", screen.gameMenu, typeof(HorizontalScrollSnap_Guns));
        // 720 is the spacing HorizontalScrollSnap_Guns uses between guns, so gun 3 sits at x 1440
        // and the content moves to -1440.
        guns.GetComponent<RectTransform>().rect = new Rect { width = 720 };
        Child("Content", guns);
        Child("shells", screen.gameMenu);
        game.silencerButton = Child("silencerButton", screen.gameMenu, typeof(Button), typeof(Image));
        game.silencerBtn = game.silencerButton.GetComponent<Button>();
        game.silencerBtnSprite = new[] { Resources.Load<Sprite>("UI/silencer_on"), Resources.Load<Sprite>("UI/silencer_off") };
        game.skinNums = Enumerable.Range(1, 5).Select(i => Child("skin" + i, screen.gameMenu, typeof(Image)).GetComponent<Image>()).ToArray();
        // There are two sprites per skin, plain and selected: i 0 gives skin1, i 1 gives
        // skin1_selected, and i 9 gives skin5_selected.
        game.skinBtnSpriteM = Enumerable.Range(0, 10).Select(i => Resources.Load<Sprite>("UI/skin" + (i / 2 + 1) + (i % 2 == 0 ? "" : "_selected"))).ToArray();
        game.skinSelected = Child("skinSelected", screen.gameMenu);
        game.currentBullets = Child("currentBullets", screen.gameMenu, typeof(Text), typeof(FontFitter)).GetComponent<Text>();
        game.maxBullets = Child("maxBullets", screen.gameMenu, typeof(Text), typeof(FontFitter)).GetComponent<Text>();
        // Rect is a struct, so each text gets its own copy of the height-60 rect.
        game.currentBullets.GetComponent<RectTransform>().rect = game.maxBullets.GetComponent<RectTransform>().rect = new Rect { height = 60 };

        // Types 1 to 4 carry a silencer. A shell is thrown up from y 300 and falls below y 0 in
        // about a second.
        for (int type = 1; type <= 8; type++)
        {
            GameObject gun = new GameObject("gun" + type, typeof(Image), typeof(Gun));
            Child("shellPos", gun).transform.localPosition = new Vector3(100, 300, 0);
            Child("slider", gun).GetComponent<RectTransform>().rect = new Rect { width = 200 };
            Child("mag", gun);
            // The lock starts off; Shoot returns early while it is active.
            Child("lock", gun).SetActive(false);
            if (type <= 4)
                Child("silencer", gun);
            // Registering takes the gun and all its children out of the scene's objects. A copy
            // made from the prefab joins the scene.
            PlayerLoop.Register("Prefabs/gun" + type, gun);
            GameObject shell = new GameObject("shell" + type, typeof(Image), typeof(Rigidbody2D));
            // Each frame, the fall speeds up by 9.81 × 150 × 0.02, about 29.4 units a second.
            shell.GetComponent<Rigidbody2D>().gravityScale = 150;
            PlayerLoop.Register("Prefabs/shell" + type, shell);
        }
    }

    static GameObject Child(string name, GameObject parent, params Type[] types)
    {
        GameObject child = new GameObject(name, types);
        // SetParent keeps the world position by default; every object is built at the origin.
        child.transform.SetParent(parent.transform);
        return child;
    }

    static AudioSource Sound(GameObject owner, string name)
    {
        AudioSource source = owner.AddComponent<AudioSource>();
        // The clip is blank and carries only the name that SoundManager looks for.
        source.clip = new AudioClip { name = name };
        return source;
    }
}
