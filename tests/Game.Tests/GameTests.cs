/*
 * Each test starts the game through the GameTest helpers, drives it with clicks, touches and Run
 * calls measured in seconds or multiples of Frame, and then checks scene objects found by name,
 * the shared instances in ZZCache, and what was recorded in Lumos.Events, JavaSide.Calls,
 * PlayerPrefs and Errors. Several tests hook static events such as ZZScore.OnStageUpdate into
 * local variables to watch values change. Hit is the common way to land the next asteroid on a
 * chosen point.
 */
using System.Linq;
using AndroidApp;
using UnityEngine;
using Xunit;

// Starting a game, moving, asteroid waves, scoring, damage and game over.
public class GameTests : GameTest
{
    // Puts the next asteroid on a target and lets the physics step see it.
    static ZZAsteroid Hit(Vector3 at)
    {
        ZZAsteroid a = NextAsteroid();
        a.transform.position = at;
        // Returns the asteroid so callers can read its size or score after the collision has taken
        // it out of play.
        Run(2 * Frame);
        return a;
    }

    [Fact]
    public void StartingAGameShowsLoadingUntilTheShipIsReadyThenZoomsInAndHandsOver()
    {
        ToMainMenu();
        Click("Singleplayer");
        // The click must leave the mode choice as the latest analytics event.
        Assert.Equal("Mode: Singleplayer", Lumos.Events.Last().Key);
        // Time stays frozen for the whole load and is back to 1 only once isLoading clears.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(ZZLoadingScreen.isLoading);
        Run(1.6f);
        Assert.Contains("Loading .", Find<UILabel>("LoadingText").text);
        Camera cam = Find<Camera>("Main Camera");
        // While loading, the camera is zoomed out to 540 × 3.375 = 1822.5, checked to one decimal
        // place; after the zoom-in it settles between 520 and 541.
        Assert.Equal(540 * 3.375f, cam.orthographicSize, 1);
        Run(1.5f);
        Assert.False(ZZLoadingScreen.isLoading);
        Assert.Equal(1f, Time.timeScale);
        Assert.NotNull(ZZCache.fakeAsteroidManager1);
        // During loading a fake asteroid manager is shown, while the real AsteroidManager1 is not
        // yet in the scene.
        Assert.Null(Find("AsteroidManager1"));
        Run(4);
        Assert.InRange(cam.orthographicSize, 520, 541);
        // This uses == rather than Assert.Null, so a destroyed fake whose reference is still held
        // in ZZCache counts as null under Unity's equality.
        Assert.True(ZZCache.fakeAsteroidManager1 == null);
        Assert.True(ZZCache.asteroidManager1.gameObject.active);
        Assert.True(ZZCache.limitedWindow.canClick);
        Assert.Equal("[FF0000]Tap[-] anywhere on the screen to move!", Find<UILabel>("Text").text);
        // The first-move tip pauses the game again, so time stays at 0 until the player taps.
        Assert.Equal(0f, Time.timeScale);
        Assert.Null(Find("Player2"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void MultiplayerRunsPlayerTwoCentresTheShipAndMovesThePauseButtonDown()
    {
        StartGame("Coop");
        // Other events may follow the mode event, so the first key starting with Mode is picked
        // instead of the last event.
        Assert.Equal("Mode: Coop", Lumos.Events.Select(e => e.Key).First(k => k.StartsWith("Mode")));
        Assert.NotNull(Find("Player2"));
        Assert.True(ZZCache.asteroidManager2.enabled && ZZCache.asteroidManager2.gameObject.active);
        Assert.Equal(0f, ZZCache.ship.transform.position.x, 1);
        Assert.Equal(UIAnchor.Side.Bottom, Find<UIAnchor>("Pause Button").side);
        Assert.Empty(Errors);
    }

    [Fact]
    public void ATouchMovesPlayerOneToThePointOverASecondWithSoundAndAnimation()
    {
        StartGame(keepTip: true);
        ZZTutorial.SetTutorialDoneOnce(true);
        ZZPlayer player = ZZCache.playerManager.player1;
        Vector3 start = player.transform.position;
        // With keepTip set, the first touch only clears the tip and restarts time; the player must
        // not have moved 0.5 s later.
        Touch(700, 400);
        Assert.Equal(1f, Time.timeScale);
        Run(0.5f);
        Assert.Equal(start, player.transform.position);
        Touch(700, 400);
        Assert.True(player.audio.isPlaying);
        Assert.StartsWith("move", player.audio.clip.name);
        Animation model = player.GetComponentInChildren<Animation>();
        Assert.True(model.IsPlaying("Moving"));
        Run(0.6f);
        Assert.True(model.IsPlaying("Idle"));
        // After 1.1 s in all, the player has reached the touched point in world space, to whole
        // units.
        Run(0.5f);
        Vector3 target = Find<Camera>("Main Camera").ScreenToWorldPoint(new Vector3(700, 400, 0));
        Assert.Equal(target.x, player.transform.position.x, 0);
        Assert.Equal(target.y, player.transform.position.y, 0);
        // A touch outside the limited touch window is clamped to it, so the player ends at the
        // window bounds' max x and max y.
        Touch(950, 630);
        Run(1.1f);
        Bounds area = Find<Collider>("TouchWindowLimited").bounds;
        Assert.Equal(area.max.x, player.transform.position.x, 0);
        Assert.Equal(area.max.y, player.transform.position.y, 0);
    }

    [Fact]
    public void InMultiplayerATouchMovesThePlayerOnItsSideOfTheShip()
    {
        StartGame("Versus");
        Vector3 p2 = ZZCache.playerManager.player2.transform.position, p1 = ZZCache.playerManager.player1.transform.position;
        // A touch at x 200, on the left of the screen, moves player two more than 100 units left,
        // while player one stays exactly where it was.
        Touch(200, 300);
        Run(1.1f);
        Assert.True(ZZCache.playerManager.player2.transform.position.x < p2.x - 100);
        Assert.Equal(p1, ZZCache.playerManager.player1.transform.position);
    }

    [Fact]
    public void AsteroidsSpawnInTheBandWithTheirTypesAndOnesLeavingTheViewAreCounted()
    {
        StartGame();
        int powerUps = 0;
        ZZAsteroidManager.TriggerPowerUp += (type, player) => powerUps++;
        var seen = new System.Collections.Generic.Dictionary<int, string>();
        for (int i = 0; i < 60 * 40; i++)
        {
            Run(Frame);
            ZZCache.ship.RepairKitHit();
            // Each asteroid is recorded once, at the first step its collider is enabled, with its
            // material name and a y that must lie within ±379.
            foreach (ZZAsteroid a in Asteroids())
                if (!seen.ContainsKey(a.ID) && a.collider.enabled)
                {
                    seen[a.ID] = a.renderer.sharedMaterial.name;
                    Assert.InRange(a.transform.position.y, -379, 379);
                }
        }
        // At least 47 distinct asteroids appear in the 2400 steps. IDs 7, 13 and 19 are silver,
        // gold and platinum, ID 20 is rock, and exactly one power-up fires.
        Assert.True(seen.Count >= 47);
        Assert.Equal("silver", seen[7]);
        Assert.Equal("gold", seen[13]);
        Assert.Equal("platinum", seen[19]);
        Assert.Equal("rock", seen[20]);
        Assert.Equal(1, powerUps);
        // Having fewer live asteroids than seen ones shows that some were removed, and the
        // off-screen counter confirms that at least one left the view.
        Assert.True(Asteroids().Length < seen.Count);
        Assert.True(ZZCache.asteroidManager1.numOfAsteroidsWentOffScreen > 0);
    }

    [Fact]
    public void AHitScoresWithAFloatingLabelAndACloudAndTheLabelCountsUp()
    {
        StartGame();
        ZZPlayer player = ZZCache.playerManager.player1;
        // With this set to false, the hit below leaves time at 0 until the touch after it.
        ZZTutorial.SetTutorialDoneOnce(false);
        ZZAsteroid a = Hit(player.transform.position);
        Assert.False(a.gameObject.active);
        Assert.Equal(a.CalculateScore(), player.score);
        UILabel floating = Find<UILabel>("FloatingScore(Clone)");
        Assert.Equal("+" + a.CalculateScore(), floating.text);
        Assert.NotNull(Find("RockCloud(Clone)"));
        Assert.Equal(0f, Time.timeScale);
        Run(0.5f);
        Touch(480, 320);
        Run(1.2f);
        // Once the floating label is gone, the score label shows the total in the blue colour tag
        // with thousands separators, e.g. 1234 as [3EBFDD]1,234.
        Assert.Equal("[3EBFDD]" + player.score.ToString("N0"), Find<UILabel>("Score").text);
        Assert.Null(Find("FloatingScore(Clone)"));
    }

    [Fact]
    public void AnAsteroidTouchedByThePlayerAndAProjectileInOneStepScoresOnce()
    {
        StartGame();
        ZZPlayer player = ZZCache.playerManager.player1;
        ZZAsteroid a = NextAsteroid();
        // Zero velocity keeps the asteroid on the spot where the player and the projectile are
        // placed.
        a.rigidbody.velocity = Vector3.zero;
        player.transform.position = a.transform.position;
        // The projectile's first step takes it 100 along its forward axis, onto the asteroid.
        Object.Instantiate(ZZCache.turretManager.rightTurrets[0].projectilePrefab, a.transform.position - new Vector3(0, 0, 100), Quaternion.identity);
        ZZAsteroidManager m = ZZCache.asteroidManager1;
        // The label count, score and both collision counters are taken before the step, so the
        // checks below can demand exactly one more hit, not two.
        int labels = Host.Objects.Count(g => g.name == "FloatingScore(Clone)"), score = player.score;
        int hits = m.numOfAsteroidsCollidedWithPlayer + m.numOfAsteroidsCollidedWithProjectile;
        Run(3 * Frame);
        Assert.False(a.gameObject.active);
        Assert.Equal(labels + 1, Host.Objects.Count(g => g.name == "FloatingScore(Clone)"));
        Assert.Equal(score + a.CalculateScore(), player.score);
        Assert.Equal(hits + 1, m.numOfAsteroidsCollidedWithPlayer + m.numOfAsteroidsCollidedWithProjectile);
    }

    [Fact]
    public void HitsWithinHalfASecondMakeACombo()
    {
        StartGame();
        ZZPlayer player = ZZCache.playerManager.player1;
        while (Asteroids().Count(x => x.collider.enabled) < 2) Run(Frame);
        // The wait above gives two asteroids with enabled colliders, so both Hit calls take live
        // ones. Each hit needs only two frames, so both land well inside the half-second combo
        // window.
        ZZAsteroid a = Hit(player.transform.position), b = Hit(player.transform.position);
        int points = a.CalculateScore() + b.CalculateScore();
        Assert.Equal(points, player.score);
        Run(0.6f);
        // The combo bonus is 20 percent of both hits, truncated: 37 points become 37 + 7 = 44.
        Assert.Equal(points + (int)(points * 0.2f), player.score);
        Assert.Equal("2X Combo!", Find<UILabel>("Multiplier(Clone)").text);
        Assert.Equal(2, player.maxMultiplierValue);
    }

    [Fact]
    public void CrossingAPlateauZoomsOutAndRaisesTheStage()
    {
        StartGame();
        int stage = 0;
        ZZScore.OnStageUpdate += s => stage = s;
        Camera cam = Find<Camera>("Main Camera");
        // 5000 points raises the stage to 2 through the event at once; 10000 raises it to 3.
        ZZCache.playerManager.player1.UpdateScore(5000);
        Assert.Equal(2, stage);
        Run(1.6f);
        // By 1.6 s the camera has zoomed out to between 780 and 811, and the achievement call has
        // gone to the Java side.
        Assert.InRange(cam.orthographicSize, 780, 811);
        Assert.Contains(JavaSide.Calls, c => c.method == "UnlockAchievement" && (int)c.args[0] == 1599092);
        ZZCache.playerManager.player1.UpdateScore(10000);
        Assert.Equal(3, stage);
    }

    [Fact]
    public void AsteroidsOnTheHullTakeHealthAndAtZeroTheGameEndsAndIsRecorded()
    {
        StartGame();
        // The local starts at 20 to match the hull's health and changes only when OnHealthUpdate
        // fires.
        int health = 20;
        ZZShip.OnHealthUpdate += h => health = h;
        Transform hull = Find("Box02").transform;
        Hit(ZZCache.playerManager.player1.transform.position);
        ZZAsteroid a = Hit(hull.position);
        // The hull loses the asteroid's size, e.g. a size 3 asteroid leaves 17.
        Assert.Equal(20 - a.size, health);
        Assert.NotNull(Find("Sparks(Clone)"));
        Assert.NotNull(ZZCache.ship.GetComponent<iTween>());
        while (health > 0) Hit(hull.position);
        // The loop above lands asteroids on the hull until the reported health reaches 0 or below.
        // 0.2 s later the ship explodes, every right turret is destroyed and player one is no
        // longer kinematic.
        Run(0.2f);
        Assert.True(Find<ParticleEmitter>("Explosion").emit);
        Assert.True(ZZCache.turretManager.rightTurrets.All(t => t.isDestroyed));
        ZZPlayer player = ZZCache.playerManager.player1;
        Assert.False(player.rigidbody.isKinematic);
        Run(2);
        // The game over is recorded with player one's score in Unity PlayerPrefs, the Lumos event,
        // the PreviewLabs prefs file and the leaderboard submit call.
        Assert.StartsWith("Game Over - New Highscore!", Find<UILabel>("GameOverMessage").text);
        Assert.Null(Find("Pause Button"));
        int score = ZZCache.playerManager.player1.score;
        Assert.Equal(score, PlayerPrefs.GetFloat("SP_HighScore0"));
        Assert.Contains(Lumos.Events, e => e.Key == "Score: Single" && (int)e.Value[0] == score);
        Assert.Equal(score, PreviewLabs.PlayerPrefs.GetInt("Score: Single", -1));
        Assert.True(System.IO.File.Exists(PreviewLabs.PlayerPrefs.FilePath));
        Assert.Contains(JavaSide.Calls, c => c.method == "SubmitScore" && (string)c.args[0] == "1106017");
        // A tap on the game-over screen returns to the main menu, and the rating popup request is
        // the latest Java call.
        Touch(480, 320);
        Run(0.1f);
        Assert.Null(ZZCache.menuManager.gamePanel);
        Assert.True(Find("Main Menu").active);
        Assert.Equal("DisplayRatingPopup", JavaSide.Calls.Last().method);
    }
}
