/*
 * Tests reach the main menu through ToMainMenu or Host.LoadLevel, then click buttons, press Escape
 * and run time. They check menu positions and activity, the background camera's state and the
 * high-score table. Scores are seeded in PlayerPrefs before the menu loads, because the table and
 * the HighScores menu read them back from there.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Menu navigation, the back key, high scores and the menu background.
public class MenuTests : GameTest
{
    /// <summary>
    /// Each row gives the button to click, the menu object it opens and the camera state that goes
    /// with it.
    /// </summary>
    [Theory]
    [InlineData("Multiplayer", "Multiplayer Menu", ZZMenuBackgroundCamera.MenuState.MULTIPLAYER)]
    [InlineData("Instructions", "Instructions Menu", ZZMenuBackgroundCamera.MenuState.INSTRUCTIONS)]
    [InlineData("HighScores", "HighScores Menu", ZZMenuBackgroundCamera.MenuState.HIGHSCORES)]
    [InlineData("Credits", "Credits Menu", ZZMenuBackgroundCamera.MenuState.CREDITS)]
    public void AMenuSlidesInWithTheCameraAndBackReturns(string option, string menu, ZZMenuBackgroundCamera.MenuState state)
    {
        ToMainMenu();
        Assert.Null(Find("Exit"));
        GameObject main = Find("Main Menu");
        ZZMenuBackgroundCamera camera = Find<ZZMenuBackgroundCamera>("Background Camera");
        Click(option);
        // At 0.5 s the main menu is still active mid-slide; by 1.1 s it is hidden at x -2000 and
        // the chosen menu sits at x 0.
        Run(0.5f);
        Assert.True(main.active);
        Run(0.6f);
        Assert.False(main.active);
        Assert.Equal(-2000f, main.transform.localPosition.x, 1);
        GameObject shown = Find(menu);
        Assert.Equal(0f, shown.transform.localPosition.x, 1);
        Assert.Equal(state, camera.currState);
        Vector3 at = camera.transform.position;
        // The camera keeps moving in y after it has switched state.
        Run(0.5f);
        Assert.NotEqual(at.y, camera.transform.position.y);
        Click("Back");
        // Back reverses the slide within 1.1 s and returns the camera to its MAINMENU state.
        Run(1.1f);
        Assert.False(shown.active);
        Assert.Equal(0f, main.transform.localPosition.x, 1);
        Assert.Equal(ZZMenuBackgroundCamera.MenuState.MAINMENU, camera.currState);
    }

    [Fact]
    public void BackKeyLeavesASubmenuThenAsksToExitAndYesQuits()
    {
        ToMainMenu();
        Click("Credits");
        Run(1.1f);
        // The first Escape closes the submenu, which is then gone from the scene; the second asks
        // to exit, and Yes counts one quit.
        Host.PressKey(KeyCode.Escape);
        Run(1.1f);
        Assert.True(Find("Main Menu").active);
        Assert.Null(Find("Credits Menu"));
        Host.PressKey(KeyCode.Escape);
        Run(0.6f);
        Assert.Equal("[FF0000]Exit[-] the game?", Find<UILabel>("Text").text);
        Click("Yes");
        Assert.Equal(1, Host.Quits);
    }

    [Fact]
    public void BackKeyInAGameOpensThePausePanelAskingToExitAndIsIgnoredWhileLoading()
    {
        ToMainMenu();
        Click("Singleplayer");
        // Escape during loading opens no dialog; after the load and the tip, it pauses the game
        // and offers to exit to the main menu.
        Host.PressKey(KeyCode.Escape);
        Run(0.2f);
        Assert.Null(Find("ConfirmationDialog"));
        Run(7);
        Touch(700, 400);
        Run(0.5f);
        Host.PressKey(KeyCode.Escape);
        Run(0.6f);
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(Find("ResumeButton"));
        Assert.Equal("[FF0000]Exit[-] to main menu?", Find("ConfirmationDialog").transform.GetChild(0).GetComponent<UILabel>().text);
    }

    /// <summary>
    /// Writes the keys prefix + index from 0, e.g. SP_HighScore0 to SP_HighScore2 for three scores,
    /// and leaves later slots unset.
    /// </summary>
    static void SetScores(string prefix, params float[] scores)
    {
        for (int i = 0; i < scores.Length; i++) PlayerPrefs.SetFloat(prefix + i, scores[i]);
    }

    static string[] Column(string name)
    {
        // Finds the named column among the menu's direct children and returns its labels' texts in
        // child order.
        Transform column = Find("HighScores Menu").transform.Cast<Transform>().First(t => t.name == name);
        return column.Cast<Transform>().Select(t => t.GetComponent<UILabel>().text).ToArray();
    }

    [Fact]
    public void HighScoresShowEachModesSevenScoresHighestFirstAndRefresh()
    {
        SetScores("SP_HighScore", 100, 12345.6f, 300);
        SetScores("VS_HighScore", 7);
        SetScores("COOP_HighScore", 1, 2, 3, 4, 5, 6, 7);
        ToMainMenu();
        Click("HighScores");
        Run(1.1f);
        // Scores are sorted highest first and rounded to whole numbers with separators (12345.6
        // shows as 12,346); unset slots show as 0.
        Assert.Equal(new[] { "12,346", "300", "100", "0", "0", "0", "0" }, Column("Singleplayer"));
        Assert.Equal("7", Column("Versus")[0]);
        Assert.Equal(new[] { "7", "6", "5", "4", "3", "2", "1" }, Column("Coop"));
        Click("Back");
        Run(1.1f);
        // A score of 20000 added through the table under the SP prefix must show at the top when
        // the menu opens again.
        ZZHighScore.Initialize("SP_HighScore", 7);
        ZZHighScore.AddHighScore(20000);
        Click("HighScores");
        Run(1.1f);
        Assert.Equal("20,000", Column("Singleplayer")[0]);
    }

    [Fact]
    public void HighScoreTableKeepsTheBestReplacingTheLowestAndPrints()
    {
        ZZHighScore.Initialize("T_", 3);
        Assert.True(ZZHighScore.IsNewHighScore(1));
        ZZHighScore.AddHighScore(50);
        ZZHighScore.AddHighScore(10);
        ZZHighScore.AddHighScore(30);
        // Once 50, 10 and 30 fill the three slots, a score equal to the lowest is not new, but one
        // above it is.
        Assert.False(ZZHighScore.IsNewHighScore(10));
        Assert.True(ZZHighScore.IsNewHighScore(11));
        // 40 pushes out 10, leaving 50, 40 and 30, and slot 1 is written back to PlayerPrefs.
        ZZHighScore.AddHighScore(40);
        Assert.Equal(new[] { 50f, 40f, 30f }, ZZHighScore.GetHighScores());
        Assert.Equal(40f, PlayerPrefs.GetFloat("T_1"));
        // A fresh prefix starts at zeros, and initialising with T_ again reads the stored scores
        // back for Print.
        ZZHighScore.Initialize("U_", 3);
        Assert.Equal(new[] { 0f, 0f, 0f }, ZZHighScore.GetHighScores());
        ZZHighScore.Initialize("T_", 3);
        ZZHighScore.Print();
        Assert.Contains("HighScore 0: 50", Host.Log);
    }

    [Fact]
    public void MenuAsteroidsDriftAndSpinAndTheBeltSendsThemBack()
    {
        ToMainMenu();
        ZZAsteroidMenu[] asteroids = Host.Objects.Select(g => g.GetComponent<ZZAsteroidMenu>()).Where(a => a != null).ToArray();
        Assert.Equal(8, asteroids.Length);
        ZZAsteroidMenu a0 = asteroids[0];
        Assert.Contains(a0.renderer.sharedMaterial.name, new[] { "rock", "silver", "gold", "platinum" });
        Assert.InRange(a0.size, 1, 5);
        Vector3 at = a0.transform.position;
        Quaternion turn = a0.transform.rotation;
        Run(0.5f);
        // The asteroid drifts 200 units left in 0.5 s, checked to whole units, while its rotation
        // changes.
        Assert.Equal(at.x - 200, a0.transform.position.x, 0);
        Assert.NotEqual(turn.w, a0.transform.rotation.w);
        // Placed at x -7400, the asteroid is sent back to between 6500 and 7100 within 0.1 s.
        a0.transform.position = new Vector3(-7400, 0, 0);
        Run(0.1f);
        Assert.InRange(a0.transform.position.x, 6500, 7100);
    }

    [Fact]
    public void StarsSpawnTwinkleAndMoveAndABadSpawnMovesOne()
    {
        ToMainMenu();
        ZZBackgroundStar[] stars = Host.Objects.Select(g => g.GetComponent<ZZBackgroundStar>()).Where(s => s != null).ToArray();
        // 200 stars spawn within x -1000 to 999, some already more than half visible and some
        // fully transparent.
        Assert.Equal(200, stars.Length);
        Assert.All(stars, s => Assert.InRange(s.transform.localPosition.x, -1000, 999));
        Assert.Contains(stars, s => s.transform.GetChild(0).GetComponent<UISprite>().color.a > 0.5f);
        ZZBackgroundStar star = stars.First(s => s.transform.GetChild(0).GetComponent<UISprite>().color.a == 0);
        Vector3 at = star.transform.localPosition;
        // BadSpawn moves the chosen star within two frames.
        star.BadSpawn();
        Run(2 * Frame);
        Assert.NotEqual(at, star.transform.localPosition);
    }

    [Fact]
    public void MainMenuButtonsTurnTheirAnchorsOffAfterFiveFrames()
    {
        // With level 3 loaded directly, the anchors are still enabled after four frames and off
        // after seven.
        Host.LoadLevel(3);
        Run(4 * Frame);
        Assert.True(Find<UIAnchor>("Leaderboards").enabled);
        Run(3 * Frame);
        Assert.False(Find<UIAnchor>("Leaderboards").enabled);
        Assert.False(Find<UIAnchor>("Ads").enabled);
    }
}
