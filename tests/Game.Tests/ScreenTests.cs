/*
 * Checks the screens shown before play: the disclaimer's timing and its early-click window, the
 * splash music, fades and studio intro animation, the SplashScreen timer with its callback, and
 * the loading screen that stops time, loads the game level and fades away. Host.RegisterLevel can
 * swap level 1 or 2 for a builder that increments the test's loads field, so a test can prove a
 * level was loaded exactly once.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The disclaimer, splash, studio intro, splash timer and loading screen.
public class ScreenTests : GameTest
{
    int loads;

    void CountLevelOneLoads() { Host.RegisterLevel(1, () => { loads++; Scenes.Splash(); }); }

    [Fact]
    public void DisclaimerLoadsTheNextLevelAfterItsTimeOnce()
    {
        CountLevelOneLoads();
        Host.LoadLevel(0);
        // Nothing loads at 1.9 seconds. By 2.1 seconds level 1 is loaded, and only once.
        Run(1.9f);
        Assert.Equal(0, Application.loadedLevel);
        Run(0.2f);
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(1, loads);
    }

    [Fact]
    public void DisclaimerClickSkipsOnlyInTheFirstHalfOfTheWait()
    {
        CountLevelOneLoads();
        Host.LoadLevel(0);
        // A click at 1.2 seconds is ignored. After reloading, a click at 0.5 seconds loads level 1
        // at once, and the running timer does not load it again.
        Run(1.2f);
        Click("Disclaimer");
        Assert.Equal(0, Application.loadedLevel);
        Host.LoadLevel(0);
        Run(0.5f);
        Click("Disclaimer");
        Assert.Equal(1, Application.loadedLevel);
        Run(3);
        Assert.Equal(1, loads);
    }

    [Fact]
    public void SplashPlaysMusicFadesOutWaitsFadesInAndLoadsTheNextLevel()
    {
        Host.LoadLevel(1);
        Run(Frame);
        MeshRenderer overlay = Find<MeshRenderer>("SplashFader");
        Assert.True(Find<AudioSource>("SplashFader").isPlaying);
        // At 1.5 seconds the overlay is half faded. It is off from 2.5 seconds through 7.5 seconds
        // and on again by 8.5 seconds. A second later, level 2 or beyond is loaded.
        Run(1.5f);
        Assert.InRange(overlay.material.color.a, 0.3f, 0.7f);
        Run(1);
        Assert.False(overlay.enabled);
        Run(5);
        Assert.False(overlay.enabled);
        Run(1);
        Assert.True(overlay.enabled);
        Assert.Equal(1, Application.loadedLevel);
        Run(1);
        Assert.True(Application.loadedLevel >= 2);
    }

    [Fact]
    public void SplashStaysSilentWhenMusicIsOffAndAClickLoadsOnce()
    {
        // With music off the splash source stays silent. A click loads level 2 once, and nothing
        // loads it again a second later.
        PlayerPrefs.SetInt("MusicEnabled", 0);
        Host.RegisterLevel(2, () => { loads++; Scenes.Loading(); });
        Host.LoadLevel(1);
        Run(Frame);
        Assert.False(Find<AudioSource>("SplashFader").isPlaying);
        Click("SplashFader");
        Assert.Equal(1, loads);
        Run(1);
        Assert.Equal(1, loads);
    }

    [Fact]
    public void StudioIntroFliesTheTextInGlowsAndFliesOn()
    {
        Host.LoadLevel(1);
        Run(Frame);
        Transform text = Find("IndustryText").transform, stacks = Find("StacksText").transform;
        // The two texts start off screen on opposite sides and meet at x = 0 by 4.2 seconds with
        // the glow on. By 6.7 seconds they have passed each other.
        Assert.True(text.position.x < -1000 && stacks.position.x > 1000);
        Run(4.2f);
        Assert.Equal(0f, text.position.x, 1);
        Assert.Equal(0f, stacks.position.x, 1);
        Assert.True(Find<MeshRenderer>("IndustryTextGlow").enabled);
        Run(1);
        Assert.True(Find<MeshRenderer>("StacksGlow").material.color.a > 0.5f);
        Run(1.5f);
        Assert.True(text.position.x > 100 && stacks.position.x < -100);
    }

    [Fact]
    public void StacksFadeInAndMoveAfterTheirDelayWrappingPastTheEdge()
    {
        Host.LoadLevel(1);
        Run(Frame);
        MeshRenderer stack = Find<MeshRenderer>("Stack0");
        float x = stack.transform.position.x;
        // Stack0 stays hidden for 2.5 seconds. By 3.5 seconds it is visible and has moved left,
        // and by 4.5 seconds it is fully opaque.
        Run(2.5f);
        Assert.False(stack.enabled);
        Run(1);
        Assert.True(stack.enabled);
        Assert.True(stack.transform.position.x < x);
        Run(1);
        Assert.Equal(1f, stack.material.color.a);
        // Placed at -1023.9 near the left edge, the stack moves past it within two frames and
        // reappears beyond x = 1000.
        stack.transform.position = new Vector3(-1023.9f, 0, 0);
        Run(2 * Frame);
        Assert.True(stack.transform.position.x > 1000);
    }

    [Fact]
    public void ReticuleStaysHiddenThenFadesInAndTurns()
    {
        Host.LoadLevel(1);
        Run(1.9f);
        MeshRenderer reticule = Find<MeshRenderer>("Reticule");
        Assert.False(reticule.enabled);
        Run(0.6f);
        Assert.True(reticule.enabled);
        Quaternion before = reticule.transform.rotation;
        Run(0.25f);
        // Between 2.5 and 2.75 seconds the reticule turns 90 degrees, measured between its up
        // vectors.
        Assert.Equal(90f, Vector3.Angle(before * Vector3.up, reticule.transform.rotation * Vector3.up), 0);
    }

    SplashScreen Timer()
    {
        SplashScreen timer = null;
        // Host.Build creates the SplashScreen, and the lambda hands it out so that Init can be
        // called on it.
        Host.Build(() => timer = new GameObject("Splash").AddComponent<SplashScreen>());
        return timer;
    }

    [Fact]
    public void SplashTimerCallsBackOnceWhenItsTimeHasPassed()
    {
        int calls = 0;
        Timer().Init(() => calls++);
        // The callback fires once, between 4.9 and 5.1 seconds. A key press after that does not
        // call it again.
        Run(4.9f);
        Assert.Equal(0, calls);
        Run(0.2f);
        Assert.Equal(1, calls);
        Host.PressKey(KeyCode.Space);
        Run(1);
        Assert.Equal(1, calls);
    }

    [Fact]
    public void SplashTimerEndsAtOnceOnAKeyAndLogsAnErrorWithoutACallback()
    {
        int calls = 0;
        Timer().Init(() => calls++);
        Run(1);
        // A key press ends the timer within a frame, and the full time passing later adds no
        // second call.
        Host.PressKey(KeyCode.Space);
        Run(Frame);
        Assert.Equal(1, calls);
        Run(5);
        Assert.Equal(1, calls);

        // A timer that never got Init logs an error once its time is up.
        Timer();
        Run(5.1f);
        Assert.Contains(Host.Log, l => l.StartsWith("Error: You need to set"));
    }

    [Fact]
    public void LoadingStopsTimeLoadsTheNextLevelThenFadesAndGoes()
    {
        Host.LoadLevel(2);
        Run(Frame);
        // The loading screen stops time on its first frame. Three frames later, level 3 is loaded,
        // the loading screen is still present and time runs again.
        Assert.Equal(0f, Time.timeScale);
        Run(3 * Frame);
        Assert.Equal(3, Application.loadedLevel);
        Assert.NotNull(Find("Loading Screen"));
        Assert.Equal(1f, Time.timeScale);
        Run(0.5f);
        UILabel label = Find<UILabel>("Loading Text");
        // After 0.5 seconds the label shows one dot and is partly faded. By 1.1 seconds the screen
        // and its camera are both gone.
        Assert.Equal("Loading .", label.text);
        Assert.True(label.color.a < 0.6f);
        Run(0.6f);
        Assert.Null(Find("Loading Screen"));
        Assert.Null(Find("Loading Camera"));
    }

    [Fact]
    public void LoadingLabelWrapsAfterThreeDots()
    {
        Host.LoadLevel(2);
        Run(3 * Frame);
        UILabel label = Find<UILabel>("Loading Text");
        // Starting from three dots, the next step wraps back to none.
        label.text = "Loading ...";
        Run(0.5f);
        Assert.Equal("Loading ", label.text);
    }
}
