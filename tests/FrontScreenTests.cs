/*
 * Checks the scenes around a battle: splash, menu with its help, credits and settings panels, the
 * battle-count choice, tutorial and win screen. Each test loads a scene with Game.Start, sends
 * key, button and stick commands, and reads back texts, sprite names, PlayerPrefs values, and
 * which manager or floor object exists to tell which scene is showing. PlayerPrefs is one file for
 * the whole run, so tests set the keys they read and restore some when done.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FrontScreenTests
{
    [Fact]
    public void SplashTogglesDemoModeOncePerPressAndLeadsToTheMenu()
    {
        PlayerPrefs.SetInt("Demo Mode", 0);
        Game.Start("splash");
        Assert.False(SplashManager.demoMode);
        Assert.Equal("", Game.Get<Text>("warning").text);

        // Holding Ctrl, Shift and D for half a second toggles demo mode once; D must be released
        // and pressed again to toggle back.
        Game.Run("down LeftControl\ndown LeftShift\ndown D\nwait 0.5");
        Assert.True(SplashManager.demoMode);
        Assert.Equal("Running in Demo Mode", Game.Get<Text>("warning").text);
        Game.Run("up D\nwait 0.1\ndown D\nwait 0.1");
        Assert.False(SplashManager.demoMode);
        Assert.Equal(0, PlayerPrefs.GetInt("Demo Mode", 1));
        // Worked number: the splash is still up at 0.05 + 0.5 + 0.2 + 4 = 4.75 s and gone by 5.75
        // s.
        Game.Run("up D\nup LeftShift\nup LeftControl\nwait 4");
        Assert.NotNull(Game.Find("SplashManager"));
        Game.Run("wait 1");
        Assert.NotNull(Game.Find("MenuManager"));

        Game.Start("splash");
        Assert.Null(Game.Find("MenuManager"));
        // Escape skips the splash's wait at once.
        Game.Tap("Escape");
        Assert.NotNull(Game.Find("MenuManager"));
    }

    [Fact]
    public void MenuCyclesItsEntriesAndWarnsAboutPads()
    {
        Game.Start("menu", true);
        Game.Run("wait 0.1");
        Assert.Equal("Please connect two game controllers to play this game.", Game.Get<Text>("warning").text);
        // The prompt counts the pads still missing, then names the select button; with the DS4
        // listed second it says X instead of A.
        Game.Run("pad Sony DS4\nwait 0.1");
        Assert.Equal("Please connect one more game controller to play this game.", Game.Get<Text>("warning").text);
        Game.Run("pad Microsoft Xbox\nwait 0.1");
        Assert.Equal("Press \"A\" to select", Game.Get<Text>("warning").text);
        Game.Run("pads\npad Microsoft Xbox\npad Sony DS4\nwait 0.1");
        Assert.Equal("Press \"X\" to select", Game.Get<Text>("warning").text);

        // Menu cycle: down goes play, help, settings, credits and back to play, and up goes the
        // other way, which is why one up from play reaches credits here and two ups reach settings
        // in the settings test. Either pad moves the selection.
        Game.Push("GP2 Vertical", -1);
        Assert.Equal("m_helpHiSprite", Game.Sprite("help"));
        Assert.Equal("m_playSprite", Game.Sprite("play"));
        Assert.NotNull(Game.Find("help panel"));
        Assert.Null(Game.Find("battles"));
        Assert.Equal("m_helpBackground", Game.Get<Image>("background").sprite.name);
        Assert.Equal(" ", Game.Get<Text>("warning").text);
        Game.Push("GP1 Vertical", -1);
        Game.Push("GP1 Vertical", -1);
        Assert.Equal("m_creditsHiSprite", Game.Sprite("credits"));
        Assert.NotNull(Game.Find("credits panel"));
        Game.Push("GP1 Vertical", -1);
        Assert.Equal("m_playHiSprite", Game.Sprite("play"));
        Game.Push("GP1 Vertical", 1);
        Assert.Equal("m_creditsBackground", Game.Get<Image>("background").sprite.name);
    }

    [Fact]
    public void BattleCountIsChosenAndSavedBeforeTheBattle()
    {
        PlayerPrefs.SetInt("Number Battles", 3);
        Game.Start("menu", false, "Windows pad", "Windows pad");
        // Right on play opens the battle-count choice at the saved count of three; down then steps
        // three, five, one, wrapping round.
        Game.Push("GP1 Horizontal", 1);
        Assert.Equal("m_playSelSprite", Game.Sprite("play"));
        Assert.Equal("m_hiThreeBattleSprite", Game.Sprite("three"));
        Game.Push("GP1 Vertical", -1);
        Assert.Equal("m_hiFiveBattleSprite", Game.Sprite("five"));
        Game.Push("GP1 Vertical", -1);
        Assert.Equal("m_hiOneBattleSprite", Game.Sprite("one"));
        Assert.Equal("m_fiveBattleSprite", Game.Sprite("five"));
        Game.Push("GP1 Horizontal", -1);
        Assert.Equal("m_selOneBattleSprite", Game.Sprite("one"));
        Game.Push("GP1 Horizontal", 1);
        // Pad 2's A starts the battle and saves the count.
        Game.Tap("Joystick2Button0");
        Assert.Equal(1, PlayerPrefs.GetInt("Number Battles"));
        Assert.NotNull(Game.Find("floor"));

        // Demo mode stays at three, with one and five dimmed, and goes to the tutorial.
        Game.Start("menu", true, "Windows pad", "Windows pad");
        // In demo mode one and five are drawn at 0.35 alpha and the choice cannot leave three.
        Assert.Equal(0.35f, Game.Get<SpriteRenderer>("one").color.a);
        Assert.Equal(1f, Game.Get<SpriteRenderer>("three").color.a);
        Game.Push("GP1 Horizontal", 1);
        Game.Push("GP1 Vertical", 1);
        Assert.Equal("m_hiThreeBattleSprite", Game.Sprite("three"));
        Game.Tap("Joystick1Button0");
        Assert.Equal(3, PlayerPrefs.GetInt("Number Battles"));
        Assert.NotNull(Game.Find("TutorialManager"));
    }

    [Fact]
    public void SettingsSwitchesSaveAndShowOnTheNextVisit()
    {
        PlayerPrefs.SetInt("Sound On", 0);
        PlayerPrefs.SetInt("SFX On", 1);
        PlayerPrefs.SetInt("JoystickSwap", 0);
        Game.Start("menu", false, "Sony DS4", "Sony DS4");
        // Sound starts off, so no MusicManager exists; switching it on in settings creates one at
        // once.
        Assert.Null(Game.Find("MusicManager"));
        Game.Push("GP1 Vertical", 1);
        Game.Push("GP1 Vertical", 1);
        Assert.NotNull(Game.Find("settings panel"));
        Game.Push("GP1 Horizontal", 1);
        Assert.Equal("m_musicHiSprite", Game.Sprite("music"));
        // Button 1 on either pad flips the highlighted switch and saves it immediately.
        Game.Tap("Joystick1Button1");
        Assert.Equal(1, PlayerPrefs.GetInt("Sound On"));
        Assert.NotNull(Game.Find("MusicManager"));
        Game.Push("GP1 Vertical", -1);
        Assert.Equal("m_sfxHiSprite", Game.Sprite("sfx"));
        Game.Tap("Joystick2Button1");
        Assert.Equal(0, PlayerPrefs.GetInt("SFX On"));
        // Up twice from sfx wraps round the three switches, music, sfx, swap, to reach swap.
        Game.Push("GP1 Vertical", 1);
        Game.Push("GP1 Vertical", 1);
        Assert.Equal("m_swapHiSprite", Game.Sprite("swap"));
        Game.Tap("Joystick1Button1");
        Assert.Equal(1, PlayerPrefs.GetInt("JoystickSwap"));
        Game.Push("GP1 Horizontal", -1);
        Assert.Equal("m_swapSprite", Game.Sprite("swap"));

        // A fresh menu load shows the saved music setting and music is still there.
        Game.Start("menu");
        Game.Push("GP1 Vertical", 1);
        Game.Push("GP1 Vertical", 1);
        RadioButton[] radios = Game.Find("settings panel").GetComponentsInChildren<RadioButton>();
        Assert.True(radios[0].IsOn());
        Assert.False(radios[1].IsOn());
        Assert.False(radios[2].IsOn());
        Assert.Equal(radios[0].transform.position.x + 0.75f, radios[1].transform.GetChild(0).position.x, 3);
        Assert.NotNull(Game.Find("MusicManager"));
        PlayerPrefs.SetInt("SFX On", 1);
        PlayerPrefs.SetInt("JoystickSwap", 0);
    }

    [Fact]
    public void EscapeOnTheMenuQuits()
    {
        Game.Start("menu");
        Game.Run("wait 0.5");
        Assert.False(Engine.m_quit);
        Game.Tap("Escape");
        Assert.True(Engine.m_quit);
    }

    [Fact]
    public void OneMusicObjectLivesThroughLoadsAndSoundManagerFollowsSfx()
    {
        PlayerPrefs.SetInt("Sound On", 1);
        PlayerPrefs.SetInt("SFX On", 0);
        Game.Start("menu", true, "Microsoft Xbox", "Microsoft Xbox");
        // In demo mode A on the menu goes to the tutorial rather than a battle.
        Game.Tap("Joystick1Button0");
        Assert.NotNull(Game.Find("TutorialManager"));
        Assert.NotNull(Game.Find("MusicManager"));
        // With SFX off the tutorial's audio source is muted.
        Assert.True(Game.Get<AudioSource>("TutorialManager").mute);
        Game.Tap("Escape");
        Game.Tap("Joystick1Button0");
        Game.Tap("Escape");
        Assert.NotNull(Game.Find("MenuManager"));
        // After two trips between menu and tutorial exactly one MusicManagerSingleton exists, so
        // repeat loads do not add copies.
        Assert.Single(Object.FindObjectsOfType<MusicManagerSingleton>());

        PlayerPrefs.SetInt("SFX On", 1);
        Game.Start("tutorial");
        Game.Run("wait 0.1");
        Assert.False(Game.Get<AudioSource>("TutorialManager").mute);
    }

    [Fact]
    public void TutorialPromptsForThePadAndContinues()
    {
        // A pad of neither brand keeps the prompt and cannot continue.
        Game.Start("tutorial", false, "Logitech");
        Game.Tap("Joystick1Button0");
        Assert.Equal("Press \"A\" to Continue", Game.Get<Text>("txtController").text);
        Game.Start("tutorial", false, "Sony DS4");
        Assert.Equal("Press \"X\" to Continue", Game.Get<Text>("txtController").text);
        // On a DS4 button 0 does not continue and the tutorial stays; button 1, the X the prompt
        // names, goes on to the battle.
        Game.Tap("Joystick1Button0");
        Assert.NotNull(Game.Find("TutorialManager"));
        Game.Tap("Joystick1Button1");
        Assert.NotNull(Game.Find("floor"));

        Game.Start("tutorial");
        Game.Tap("Escape");
        Assert.NotNull(Game.Find("MenuManager"));
    }

    [Fact]
    public void WinScreenTalliesAndLeadsOn()
    {
        PlayerPrefs.SetInt("Number Battles", 3);
        PlayerPrefs.SetInt("blue wins", 0);
        PlayerPrefs.SetInt("red wins", 1);
        PlayerPrefs.SetString("Winner", "Blue");
        Game.Start("win");
        // The headline puts a hair space, U+200A, between its characters; the win is added to
        // Blue's tally.
        Assert.Equal("B\u200Al\u200Au\u200Ae\u200A  \u200Aw\u200Ai\u200An\u200As", Game.Get<Text>("headline").text);
        Assert.Equal(1, PlayerPrefs.GetInt("blue wins"));
        // Worked number: still here at 3.95 s and in the next battle by 4.15 s, since a tally of 1
        // to 1 is only two of three battles.
        Game.Run("wait 3.9");
        Assert.NotNull(Game.Find("WinSceneManager"));
        Game.Run("wait 0.2");
        Assert.NotNull(Game.Find("floor"));

        // The third win of three battles shows the result, then the menu.
        PlayerPrefs.SetString("Winner", "Red");
        Game.Start("win");
        Game.Run("wait 3.1");
        // Red's tally reaches 2, so 1 + 2 makes three wins of three and the match ends.
        Assert.Equal("R\u200Ae\u200Ad\u200A \u200Aw\u200Ai\u200An\u200As", Game.Get<Text>("headline").text);
        Assert.Equal("m_backgroundSprite2", Game.Get<Image>("background").sprite.name);
        Game.Run("wait 3");
        Assert.NotNull(Game.Find("MenuManager"));

        PlayerPrefs.SetInt("Number Battles", 1);
        Game.Start("win");
        Assert.Equal("m_backgroundSprite2", Game.Get<Image>("background").sprite.name);
        Game.Tap("Escape");
        Assert.NotNull(Game.Find("MenuManager"));
    }
}
