/*
 * Drives the in-game panels and menus through the shared GameTest helpers and checks what they
 * visibly do: the pause side panel, the restart and exit confirmations, the three-state audio
 * button, the background tracks, the versus winning label, the ad and leaderboard calls recorded
 * by JavaSide, and the website link. Each test starts with StartGame or ToMainMenu. It acts with
 * Click, Touch or SendMessage, lets time pass with Run, and then asserts on Time.timeScale, on
 * found objects, on PlayerPrefs and on the recorded Java calls. Pause clicks the pause button and
 * then waits 0.6 seconds, so the panel's slide has finished before any assert runs.
 */
using System.Linq;
using System.Reflection;
using AndroidApp;
using UnityEngine;
using Xunit;

// The pause menu, sound, versus, ads, leaderboards and links.
public class PanelTests : GameTest
{
    static void Pause() { Click("PauseButton"); Run(0.6f); }

    [Fact]
    public void ThePauseButtonStopsTimeAndSlidesThePanelInAndResumeSlidesItOut()
    {
        StartGame();
        Transform panel = Find("Side Panel").transform;
        // The panel's x before pausing is the baseline. After the pause it must sit more than 150
        // units further right, which shows that it slid in and did not just appear.
        float hidden = panel.position.x;
        Pause();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(panel.position.x > hidden + 150);
        // The pause button is gone while the panel is open, and it returns only after the panel
        // has slid out.
        Assert.Null(Find("PauseButton"));
        Transform resume = Find("ResumeButton").transform, restart = Find("RestartButton").transform;
        // Resume and restart share one column, with resume 90 units above restart, compared to one
        // decimal place.
        Assert.Equal(resume.position.x, restart.position.x);
        Assert.Equal(90f, resume.position.y - restart.position.y, 1);
        Click("ResumeButton");
        // Resume restores time at once, before the slide-out. The panel is destroyed only after
        // another 0.6 seconds.
        Assert.Equal(1f, Time.timeScale);
        Run(0.6f);
        Assert.Null(Find("Side Panel"));
        Assert.NotNull(Find("PauseButton"));
    }

    [Fact]
    public void RestartAsksAndYesBuildsANewGame()
    {
        StartGame();
        // The old panel is kept so that the test can show Yes destroys it and builds a new one
        // instead of reusing it.
        GameObject panel = ZZCache.menuManager.gamePanel;
        Pause();
        Click("RestartButton");
        Run(0.6f);
        // The dialog's first child holds the question. The bracketed tag colours the word Restart,
        // and [-] ends that colour.
        Assert.Equal("[FF0000]Restart[-] the level?", Find("ConfirmationDialog").transform.GetChild(0).GetComponent<UILabel>().text);
        Click("No");
        Run(0.6f);
        // Answering No only closes the dialog, which is why Restart can be clicked again.
        Assert.Null(Find("ConfirmationDialog"));
        Click("RestartButton");
        Run(0.6f);
        Click("Yes");
        // Unity's == reports a destroyed object as null, so this check sees the destruction.
        // Assert.Null would not, because the C# reference is still set.
        Assert.True(panel == null);
        Assert.NotNull(ZZCache.menuManager.gamePanel);
        // Right after Yes the loading screen is up and time is stopped. Once 7.5 seconds have
        // passed, the new game must respond to input.
        Assert.True(ZZLoadingScreen.isLoading);
        Assert.Equal(0f, Time.timeScale);
        Run(7.5f);
        Touch(480, 320);
        Vector3 start = ZZCache.playerManager.player1.transform.position;
        // After the centre touch, a touch at (700, 400) must move player one away from where it
        // stood.
        Touch(700, 400);
        Run(1.1f);
        Assert.NotEqual(start, ZZCache.playerManager.player1.transform.position);
        // At least one asteroid off the y = 0 line shows that the new level is spawning again.
        Assert.Contains(Asteroids(), a => a.transform.position.y != 0);
        // The old ship's decal no longer hears the ship's health.
        System.Delegate health = (System.Delegate)typeof(ZZShip).GetField("OnHealthUpdate", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        // Exactly one ZZShipDecalTint must be among the handlers of the private static event read
        // above. Two would mean the old decal still listens beside the new one.
        Assert.Single(health.GetInvocationList(), d => d.Target is ZZShipDecalTint);
        // No errors may have been logged during the whole restart.
        Assert.Empty(Errors);
    }

    [Fact]
    public void ExitAsksAndYesReturnsToTheMainMenuSubmittingTheScore()
    {
        StartGame();
        // Scoring 120 before exiting lets the test follow the score into both the local
        // preferences and the Java side.
        ZZCache.playerManager.player1.UpdateScore(120);
        Pause();
        Click("ExitButton");
        Run(0.6f);
        Click("Yes");
        // One frame is enough: the game panel is gone, time runs again and the main menu is
        // active.
        Run(Frame);
        Assert.Null(ZZCache.menuManager.gamePanel);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Find("Main Menu").active);
        // The high score is stored as a float under SP_HighScore0, while SubmitScore receives it
        // as a long in its second argument.
        Assert.Equal(120f, PlayerPrefs.GetFloat("SP_HighScore0"));
        Assert.Contains(JavaSide.Calls, c => c.method == "SubmitScore" && (long)c.args[1] == 120);
    }

    [Fact]
    public void ButtonsChangeSpritesOnPressAndClickAndReturningToTheAppOpensThePanel()
    {
        StartGame();
        // Calling ApplicationPause with false, as when the app comes back to the foreground, must
        // by itself open the pause panel and stop time.
        Host.ApplicationPause(false);
        Run(0.6f);
        Assert.Equal(0f, Time.timeScale);
        GameObject audioButton = Find("AudioButton");
        // Child 0 of the audio button is its background sprite and child 1 is its icon.
        UISprite background = audioButton.transform.GetChild(0).GetComponent<UISprite>(), sprite = audioButton.transform.GetChild(1).GetComponent<UISprite>();
        // OnPress swaps the background to its pressed sprite and back, independently of clicks.
        audioButton.SendMessage("OnPress", true);
        Assert.Equal("button_bg_pressed", background.spriteName);
        audioButton.SendMessage("OnPress", false);
        Assert.Equal("button_bg", background.spriteName);
        // Each click moves the icon one step, from music_off to sound_off and back to audiobutton,
        // a cycle of three.
        Click("AudioButton");
        Assert.Equal("music_off", sprite.spriteName);
        Click("AudioButton");
        Assert.Equal("sound_off", sprite.spriteName);
        Click("AudioButton");
        Assert.Equal("audiobutton", sprite.spriteName);
    }

    [Fact]
    public void TheAudioButtonStepsAllOnMusicOffAllOffAndTheManagerFollows()
    {
        StartGame();
        AudioSource music = ZZCache.background.audio, sfx = ZZCache.gameLogic.audio;
        Assert.True(music.isPlaying);
        Pause();
        Click("AudioButton");
        // The first click writes MusicEnabled = 0 and stops the music but leaves effects on.
        // SFXEnabled may not be written yet, hence the default of 1.
        Assert.Equal(0, PlayerPrefs.GetInt("MusicEnabled"));
        Assert.Equal(1, PlayerPrefs.GetInt("SFXEnabled", 1));
        Assert.False(music.isPlaying);
        Assert.False(sfx.mute);
        Click("AudioButton");
        Assert.Equal(0, PlayerPrefs.GetInt("SFXEnabled"));
        Assert.True(sfx.mute);
        // A source registered with AddAudioSource(..., true) after effects were turned off must
        // come in already muted, so the manager applies the current setting to late sources.
        AudioSource late = new GameObject("Late").AddComponent<AudioSource>();
        ZZCache.audioManager.AddAudioSource(late, true);
        Assert.True(late.mute);
        // The third click turns both back on: music resumes and every registered source, including
        // the late one, is unmuted.
        Click("AudioButton");
        Assert.Equal(1, PlayerPrefs.GetInt("MusicEnabled"));
        Assert.Equal(1, PlayerPrefs.GetInt("SFXEnabled"));
        Assert.True(music.isPlaying);
        Assert.False(sfx.mute || late.mute);
    }

    [Fact]
    public void TheBackgroundPlaysTheNextTrackEachGameAndStopsAtGameOver()
    {
        StartGame();
        AudioSource music = ZZCache.background.audio;
        Assert.Equal("track1", music.clip.name);
        Assert.True(music.isPlaying);
        // Killing the ship ends the game and must stop the music.
        KillShip();
        Assert.False(music.isPlaying);
        // The game is left and a new single-player game is started from the menu. After 3 seconds
        // a different track must be playing.
        Touch(480, 320);
        Click("Singleplayer");
        Run(3);
        Assert.NotEqual("track1", ZZCache.background.audio.clip.name);
        Assert.True(ZZCache.background.audio.isPlaying);
    }

    [Fact]
    public void VersusFlashesWinningOnTheLeadersSideAndShowsTheWinner()
    {
        StartGame("Versus");
        Assert.NotNull(Find("Score2"));
        UILabel winning = Find<UILabel>("WinningLabel");
        ZZCache.playerManager.player2.UpdateScore(30);
        // With player two ahead, the label shows WINNING in one colour at x = -480. Once player
        // one leads, it switches colour and moves to x = 480.
        Assert.Equal("[C66223]WINNING", winning.text);
        Assert.Equal(-480f, winning.transform.position.x);
        // The label blinks, so its enabled state must have flipped within 0.2 seconds.
        bool shown = winning.enabled;
        Run(0.2f);
        Assert.NotEqual(shown, winning.enabled);
        ZZCache.playerManager.player1.UpdateScore(50);
        Assert.Equal("[3EBFDD]WINNING", winning.text);
        Assert.Equal(480f, winning.transform.position.x);
        KillShip();
        // On the ship's death the leader's label turns to WINNER! in the leader's colour.
        Assert.Equal("[3EBFDD]WINNER!", winning.text);
        // A second versus game, from the main menu, shows its winner too.
        Touch(480, 320);
        Run(1);
        StartGame("Versus", fromStart: false);
        ZZCache.playerManager.player2.UpdateScore(30);
        KillShip();
        // Player two leads this time, so the winner text carries the colour tag seen earlier for
        // player two.
        Assert.Equal("[C66223]WINNER!", Find<UILabel>("WinningLabel").text);
    }

    [Fact]
    public void SingleplayerHidesPlayerTwosScore()
    {
        StartGame();
        Assert.Null(Find("Score2"));
        Assert.Null(Find("WinningLabel"));
    }

    [Fact]
    public void AdsAreAskedForAtStartAndTheButtonGoesOnlyWhenTheAppSaysSo()
    {
        ToMainMenu();
        // On reaching the menu the activity receives exactly two calls, isAdsEnabled and then
        // InitAds, in that order.
        Assert.Equal(new[] { "isAdsEnabled", "InitAds" }, JavaSide.Calls.Where(c => c.className == JavaSide.Activity).Select(c => c.method));
        Click("DisableAds");
        Assert.Equal("DisableAds", JavaSide.Calls.Last().method);
        Run(Frame);
        // Clicking only forwards DisableAds, and the button stays until the app answers.
        Assert.NotNull(Find("DisableAds"));
        // UpdateAdState "false" removes the button. "true" brings back a newly instantiated copy,
        // which Unity names with (Clone).
        JavaSide.UnitySendMessage("GameLogic", "UpdateAdState", "false");
        Run(Frame);
        Assert.Null(Find("DisableAds"));
        JavaSide.UnitySendMessage("GameLogic", "UpdateAdState", "true");
        Assert.NotNull(Find("DisableAds(Clone)"));
    }

    [Fact]
    public void AdsBoughtOnTheAppSideRemoveTheButton()
    {
        ToMainMenu();
        // Once the app side reports ads as bought, the click removes the button, and it stays gone
        // when level 3 is loaded again.
        JavaSide.MarkAdsBought();
        Click("DisableAds");
        Run(Frame);
        Assert.Null(Find("DisableAds"));
        Host.LoadLevel(3);
        Run(Frame);
        Assert.Null(Find("DisableAds"));
    }

    [Fact]
    public void TheLeaderboardStartsOnceKeepsOneInstanceAndUnlocksEachAchievementOnce()
    {
        ToMainMenu();
        JavaCall init = JavaSide.Calls.Single(c => c.method == "Init");
        // Init is called once with these four arguments. Loading level 3 again adds neither a
        // second OpenFeintFacade object nor a second Init call.
        Assert.Equal(new object[] { "app", "key", "secret", "0" }, init.args);
        Host.LoadLevel(3);
        Run(Frame);
        Assert.Single(Host.Objects, g => g.name == "OpenFeintFacade");
        Assert.Single(JavaSide.Calls, c => c.method == "Init");
        OpenFeintFacade.UnlockAchievement(42);
        OpenFeintFacade.UnlockAchievement(42);
        // Unlocking the same achievement twice reaches Java only once.
        Assert.Single(JavaSide.Calls, c => c.method == "UnlockAchievement");
        OpenFeintFacade.UpdateAchievement(7, 12.5f);
        // UpdateAchievement forwards the id, the value and false as its three arguments.
        Assert.Equal(new object[] { 7, 12.5f, false }, JavaSide.Calls.Last().args);
    }

    [Fact]
    public void TheLeaderboardButtonDimsWhilePressedAndOpensTheDashboard()
    {
        ToMainMenu();
        GameObject button = Find("OpenFeint");
        UISprite icon = button.transform.GetChild(0).GetComponent<UISprite>();
        button.SendMessage("OnPress", true);
        // Pressing halves the icon's alpha. The click restores it to 1 and opens the dashboard.
        Assert.Equal(0.5f, icon.color.a);
        Click("OpenFeint");
        Assert.Equal(1f, icon.color.a);
        Assert.Equal("OpenDashboard", JavaSide.Calls.Last().method);
    }

    [Fact]
    public void TheUrlButtonOpensItsUrl()
    {
        StartGame();
        Pause();
        Click("WebsiteButton");
        // OpenedUrls must hold just this one URL and nothing else.
        Assert.Equal(new[] { "http://localhost/" }, Host.OpenedUrls);
    }
}
