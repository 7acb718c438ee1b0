/*
 * xUnit tests that drive the game the way a player would. Program.Start and Program.Command return
 * a text summary of the current state, and each test checks that text. Tests also inspect scene
 * objects through the MainController and ScreenController singletons and count lines in the
 * console output, which is captured per test. PlayerLoop.Run advances frames so that animations,
 * recoil and pooled shells can finish before the test checks them.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays as the player does: the scene, the frame loop and the typed taps.
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts with an empty capture.
    /// </summary>
    StringWriter output = new StringWriter();
    /// <summary>
    /// These read the singletons on every access, so they follow the scene built by the most recent
    /// Program.Start, even when a test calls Play twice.
    /// </summary>
    MainController main => MainController.instance;
    ScreenController screen => ScreenController.instance;

    public GameTests()
    {
        // Sounds, videos, ads, quits and dialog results are all written to the console, so
        // redirecting it here is what makes Count work.
        Console.SetOut(output);
        // Clears saved preferences so that each test starts with a fresh store.
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Each call restarts the game and applies the commands in order, returning the state after the
    /// last one. Console output keeps accumulating across calls.
    /// </summary>
    string Play(params string[] commands)
    {
        string state = Program.Start();
        foreach (string command in commands)
            state = Program.Command(command);
        return state;
    }

    /// <summary>
    /// Split gives one more piece than there are matches. For example, "a x b x" split on "x" gives
    /// 3 pieces, so the count is 2, and empty output gives 0. A substring also matches longer
    /// entries that contain it.
    /// </summary>
    int Count(string text) => output.ToString().Split(text).Length - 1;
    GameObject Part(string name) => SFun.getChildGameObject(screen.gameMenu, name);
    /// <summary>
    /// Skins are numbered from 1 and laid out as Content's children in order, so skin 3 is child
    /// index 2.
    /// </summary>
    Gun GunAt(int skin) => Part("Content").transform.GetChild(skin - 1).GetComponent<Gun>();

    [Fact]
    public void LaunchShowsStartScreenAndPopupTextsInSystemLanguage()
    {
        // LANG is process-wide, so its value is saved here and restored after the loop.
        string lang = Environment.GetEnvironmentVariable("LANG");
        // Each pair is a system locale and the text expected on the popup's OK button.
        foreach ((string system, string yes) in new[] { ("de_DE.UTF-8", "Yes"), ("ru_RU.UTF-8", "Да") })
        {
            Environment.SetEnvironmentVariable("LANG", system);
            Assert.Equal("start screen", Play());
            Assert.Equal(yes, SFun.getChildGameObject(screen.popup, "oktext").GetComponent<Text>().text);
        }
        Environment.SetEnvironmentVariable("LANG", lang);
    }

    [Fact]
    public void StartShowsWeaponChoice()
    {
        Assert.Equal("weapon choice", Play("start"));
        Assert.Equal(1, Count("sound: button_play_more"));
    }

    [Fact]
    public void TypeBuildsFiveSkinsAndSilencerButtonOnlyForTypesWithSilencer()
    {
        // Type 4 starts with the silencer on. For type 5, the "silencer" command changes nothing
        // in the state and the button stays hidden with alpha 0.
        Assert.Equal("game: type 4, skin 1, bullets 7/7, silencer on, shells in the air 0", Play("start", "type 4"));
        Assert.Equal(5, Part("Content").transform.childCount);
        Assert.Equal(1, Count("sound: weapon_draw"));
        Assert.True(main.silencerBtn.enabled);
        Assert.Equal("game: type 5, skin 1, bullets 30/30, shells in the air 0", Play("start", "type 5", "silencer"));
        Assert.False(main.silencerBtn.enabled);
        Assert.Equal(0, main.silencerBtn.image.color.a);
    }

    [Fact]
    public void SkinMarksButtonScrollsAndPutsSilencerBack()
    {
        Play("start", "type 4", "silencer", "skin 3");
        Assert.Same(main.skinBtnSpriteM[5], main.skinNums[2].sprite);
        Assert.Equal(-1440, Part("Content").transform.localPosition.x);
        // The silencer was turned off on skin 1 before switching skins, yet that gun reports it on
        // again.
        Assert.True(GunAt(1).isSilencer());
    }

    [Fact]
    public void LockedSkinShowsLockAndPopupAndDoesNotFire()
    {
        Assert.StartsWith("game: type 4, skin 2 (locked), bullets 7/7", Play("start", "type 4", "skin 2", "fire"));
        Assert.True(screen.popup.activeSelf);
        // "weapon_shot" also matches "weapon_shot_silencer", so zero means neither kind of shot
        // played.
        Assert.Equal(0, Count("weapon_shot"));
    }

    [Fact]
    public void DecliningGoesBackAndHidesPopupAfterItsAnimation()
    {
        Play("start", "type 4", "skin 2");
        screen.ClosePopup();
        // After 5 frames the gun has already gone back to 1, but the popup is still visible while
        // its closing animation plays. It is hidden by frame 15.
        PlayerLoop.Run(5);
        Assert.Equal(1, main.currentGun);
        Assert.True(screen.popup.activeSelf);
        PlayerLoop.Run(10);
        Assert.False(screen.popup.activeSelf);
    }

    [Fact]
    public void VideoUnlocksOnlyThatTypeAndSkin()
    {
        Assert.Equal("game: type 4, skin 2, bullets 7/7, silencer on, shells in the air 0", Play("start", "type 4", "skin 2", "yes"));
        Assert.Equal(1, Count("video played: rewardedVideo"));
        Assert.Equal(1, Count("sound: weapon_unlock"));
        // Command continues the current game without a restart, so skin 4 of type 4 is still
        // locked.
        Assert.Contains("(locked)", Program.Command("skin 4"));
        Assert.Contains("(locked)", Play("start", "type 3", "skin 2"));
        // The unlock survives a restart but applies only to type 4, skin 2.
        Assert.DoesNotContain("(locked)", Play("start", "type 4", "skin 2"));
    }

    [Fact]
    public void FireRecoilsAndThrowsShellThatGoesBackToPool()
    {
        Play("start", "type 4");
        Transform slider = SFun.getChildGameObject(GunAt(1).gameObject, "slider").transform;
        GunAt(1).Shoot();
        // A shot pushes the slider back by 34, and 60 frames later it has returned to 0 and the
        // shell has gone inactive.
        Assert.Equal(-34, slider.localPosition.x, 3);
        GameObject shell = Part("shells").transform.GetChild(0).gameObject;
        Assert.True(shell.activeSelf);
        PlayerLoop.Run(60);
        Assert.Equal(0, slider.localPosition.x);
        Assert.False(shell.activeSelf);
        Program.Command("fire");
        // The next shot reuses the same inactive shell as child 0, and the pool does not grow past
        // its 20 shells.
        Assert.True(shell.activeSelf);
        Assert.Equal(20, Part("shells").transform.childCount);
        // Both the direct Shoot and the "fire" command play the silenced sound.
        Assert.Equal(2, Count("sound: weapon_shot_silencer"));
    }

    [Fact]
    public void EmptyGunOnlyClicks()
    {
        // Seven shots empty the 7-round magazine, so the eighth only clicks.
        Play("start", "type 4", "fire", "fire", "fire", "fire", "fire", "fire", "fire");
        Assert.Contains("bullets 0/7", Program.Command("fire"));
        Assert.Equal(7, Count("weapon_shot"));
        Assert.Equal(1, Count("sound: weapon_empty"));
    }

    [Fact]
    public void ReloadFillsMagazineAndOnlyPistolsThrowIt()
    {
        Assert.EndsWith("bullets 7/7, silencer on, shells in the air 0, magazine thrown", Play("start", "type 4", "fire", "reload"));
        // "magazine thrown" shows up only in the state right after a reload.
        Assert.DoesNotContain("magazine", Program.Command("fire"));
        Assert.DoesNotContain("magazine", Play("start", "type 5", "reload"));
    }

    [Fact]
    public void SilencerOffSwapsButtonAndPlaysPlainShot()
    {
        Assert.Contains("bullets 6/7, shells", Play("start", "type 4", "silencer", "fire"));
        Assert.Same(main.silencerBtnSprite[1], main.silencerBtn.image.sprite);
        // Appending the line break counts only the plain sound, not "weapon_shot_silencer".
        Assert.Equal(1, Count("sound: weapon_shot" + Environment.NewLine));
    }

    [Fact]
    public void BackReturnsToStartDestroyingGunsAndShellsThenQuits()
    {
        Assert.Equal("start screen", Play("start", "type 4", "fire", "back"));
        Assert.Equal(0, Part("Content").transform.childCount + Part("shells").transform.childCount);
        Assert.Equal(0, Count("quit"));
        // A second back on the start screen quits the game.
        Program.Command("back");
        Assert.Equal(1, Count("quit"));
    }

    [Fact]
    public void MoreOpensStoreSearch()
    {
        Play("more");
        Assert.Equal(1, Count("open market://search?q=pub:"));
    }

    [Fact]
    public void InterstitialOnEverySecondScreenChange()
    {
        Play("start");
        Assert.Equal(0, Count("interstitial"));
        // Output accumulates across both Play calls, so this count covers every screen change in
        // the test.
        Play("start", "type 4", "back");
        Assert.Equal(1, Count("interstitial"));
    }

    [Fact]
    public void FontFitsHeightOnceLayoutGivesOneAndSetSizeRefits()
    {
        Play("start", "type 4");
        Text text = new GameObject("text", typeof(Text), typeof(FontFitter)).GetComponent<Text>();
        PlayerLoop.Run(1);
        text.GetComponent<RectTransform>().rect.height = 40;
        main.currentBullets.GetComponent<RectTransform>().rect.height = 50;
        PlayerLoop.Run(1);
        // The new text fits to its 40 height once layout reports a height. The bullet counter,
        // fitted earlier, keeps 60 until SetSize refits it to its current height of 50.
        Assert.Equal(40, text.fontSize);
        Assert.Equal(60, main.currentBullets.fontSize);
        main.currentBullets.GetComponent<FontFitter>().SetSize();
        Assert.Equal(50, main.currentBullets.fontSize);
    }

    [Fact]
    public void PoolReusesInactiveGrowsWhenAllAreOutAndResets()
    {
        Play();
        GameObject parent = new GameObject("pool");
        // The pool starts with two children. Get returns an inactive one, so the same object comes
        // back until it is activated.
        GOStack pool = new GOStack(parent, parent, 2);
        GameObject first = pool.Get();
        Assert.Same(first, pool.Get());
        first.SetActive(true);
        pool.Get().SetActive(true);
        // With both children active, Get creates a third.
        pool.Get();
        Assert.Equal(3, parent.transform.childCount);
        pool.Reset();
        // Reset makes the first object available to Get again.
        Assert.Same(first, pool.Get());
    }

    [Fact]
    public void ToastAndAlertsReachHandlersOnlyWhileEnabled()
    {
        Play("toast Saved");
        // Answers are read from standard input, one line per alert, in order.
        Console.SetIn(new StringReader("No\nOK\nOK\n"));
        Program.Command("alert Quit? Yes No");
        Program.Command("alert Done OK");
        main.GetComponent<AndroidExtras>().enabled = false;
        PlayerLoop.Run(1);
        // With AndroidExtras disabled, this alert's OK never reaches a handler, so the earlier one
        // accounts for the only "positive clicked".
        Program.Command("alert Done OK");
        Assert.Equal(1, Count("toast (long): Saved"));
        Assert.Equal(1, Count("negative clicked"));
        Assert.Equal(1, Count("positive clicked"));
    }
}
