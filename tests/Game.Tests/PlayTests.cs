/*
 * Plays through turret targeting, impacts on turrets and the dish, the choice and drift of
 * power-ups, each power-up's effect, and the in-game tips, asserting on the state the game objects
 * expose. SpawnPowerUp invokes ZZPowerUpManager's private TriggerPowerUp through reflection and
 * returns the last entry of listOfPowerups. Collect then places that power-up on a player. Health
 * is read by subscribing to the static ZZShip.OnHealthUpdate event. Asteroids are steered by
 * setting their position and velocity directly before time is run.
 */
using System.Linq;
using System.Reflection;
using AndroidApp;
using UnityEngine;
using Xunit;

// Turrets, power-ups and tips.
public class PlayTests : GameTest
{
    // What ZZAsteroidManager.TriggerPowerUp hands each power-up manager.
    static ZZPowerUp SpawnPowerUp(int type, int player = 1)
    {
        // Player 1 uses powerUpManager1, and any other number uses powerUpManager2.
        ZZPowerUpManager manager = player == 1 ? ZZCache.powerUpManager1 : ZZCache.powerUpManager2;
        typeof(ZZPowerUpManager).GetMethod("TriggerPowerUp", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(manager, new object[] { type, player });
        // The new power-up is taken as the last list entry, which relies on TriggerPowerUp
        // appending it.
        return (ZZPowerUp)manager.listOfPowerups[manager.listOfPowerups.Count - 1];
    }

    static void Collect(ZZPowerUp powerUp, ZZPlayer player)
    {
        // One frame lets the spawn settle before the move. Two more frames let the contact with
        // the player be handled.
        Run(Frame);
        powerUp.transform.position = player.transform.position;
        Run(2 * Frame);
    }

    [Fact]
    public void AnAsteroidInTheSideTriggerGetsTheNearestTurretWhichFiresUntilItIsGone()
    {
        StartGame();
        ZZAsteroid a = NextAsteroid();
        // Held still at (-300, 150), the asteroid lies in the side trigger nearest right turret 0,
        // so only that turret takes it.
        a.transform.position = new Vector3(-300, 150, 0);
        a.rigidbody.velocity = Vector3.zero;
        Run(0.1f);
        ZZTurret[] right = ZZCache.turretManager.rightTurrets;
        Assert.Equal(a.gameObject, right[0].targetAsteroid);
        Assert.Null(right[1].targetAsteroid);
        // The asteroid is still there after 0.8 seconds. By 1.1 seconds the turret has fired
        // exactly once and the asteroid is gone, counted as hit by a projectile.
        Run(0.7f);
        Assert.True(a.gameObject.active);
        Run(0.3f);
        Assert.Single(ZZCache.gameLogic.audio.oneShots, c => c.name == "turret_fire");
        Assert.False(a.gameObject.active);
        Assert.True(ZZCache.asteroidManager1.numOfAsteroidsCollidedWithProjectile > 0);
        // A target that leaves the cone while the turret still aims leaves it ready for the next.
        a = NextAsteroid();
        a.transform.position = new Vector3(-300, -150, 0);
        a.rigidbody.velocity = Vector3.zero;
        // This waits at most 30 frames for turret 1 to take the lower asteroid, then moves the
        // asteroid to y = -900.
        for (int i = 0; i < 30 && right[1].targetAsteroid == null; i++) Run(Frame);
        a.transform.position = new Vector3(-300, -900, 0);
        Run(0.1f);
        Assert.Null(right[1].targetAsteroid);
        Assert.True(right[1].readyToFire);
    }

    [Fact]
    public void AnAsteroidFlyingIntoATurretOrTheDishKnocksItLooseAndTurretsCanBeSwitched()
    {
        StartGame();
        int health = 20, lost = 0;
        // The handler copies every health update into health, which starts at 20.
        ZZShip.OnHealthUpdate += h => health = h;
        ZZTurret turret = ZZCache.turretManager.rightTurrets[0];
        GameObject dish = Find("Dish");
        // The first asteroid aims at the turret and the second at 30 units above the dish. Each
        // starts 300 units to the right at -500 units per second, so 0.6 seconds covers the
        // distance.
        foreach (Vector3 target in new[] { turret.transform.position, dish.transform.position + new Vector3(0, 30, 0) })
        {
            ZZAsteroid a = NextAsteroid();
            a.transform.position = target + new Vector3(300, 0, 0);
            a.rigidbody.velocity = new Vector3(-500, 0, 0);
            // Each impact costs the ship the asteroid's size in health, so the summed sizes are
            // checked against 20 at the end.
            lost += a.size;
            Run(0.6f);
        }
        Assert.True(turret.isDestroyed);
        // A knocked-loose turret or dish gains a Rigidbody on its parent, and the turret's
        // collider is turned off.
        Assert.NotNull(turret.transform.parent.GetComponent<Rigidbody>());
        Assert.False(turret.collider.enabled);
        Assert.NotNull(dish.transform.parent.GetComponent<Rigidbody>());
        Assert.Equal(20 - lost, health);
        // EnableAllTurrets repairs the destroyed turret. DestroyAllTurrets then marks every left
        // turret destroyed.
        ZZCache.turretManager.EnableAllTurrets();
        Assert.False(turret.isDestroyed);
        ZZCache.turretManager.DestroyAllTurrets();
        Assert.True(ZZCache.turretManager.leftTurrets.All(t => t.isDestroyed));
    }

    [Fact]
    public void StageThreeWidensTheTurretTriggersInMultiplayer()
    {
        StartGame("Coop");
        Transform right = Find("Right").transform;
        // In coop, the trigger named Right starts at x scale 1.1 and doubles to 2.2 once a score
        // of 10000 is added.
        Assert.Equal(1.1f, right.localScale.x, 3);
        ZZCache.playerManager.player1.UpdateScore(10000);
        Assert.Equal(2.2f, right.localScale.x, 3);
    }

    [Fact]
    public void ThePowerUpTypeIsNeverOneOfTheLastTwo()
    {
        StartGame();
        int[] types = Enumerable.Range(0, 30).Select(i => SpawnPowerUp(0) is ZZShieldPowerUp ? 1 : 0).ToArray();
        ZZPowerUpManager m = ZZCache.powerUpManager1;
        // Each power-up is mapped to a kind from 1 to 4 by its class. From the third onward, no
        // kind may equal either of the two before it.
        int[] kinds = m.listOfPowerups.Cast<ZZPowerUp>().Select(p => p is ZZShieldPowerUp ? 1 : p is ZZRepairKit ? 2 : p is ZZStasis ? 3 : 4).ToArray();
        for (int i = 2; i < kinds.Length; i++) Assert.True(kinds[i] != kinds[i - 1] && kinds[i] != kinds[i - 2]);
    }

    [Fact]
    public void APowerUpDriftsOutAndIsRemovedOncePastTheShip()
    {
        StartGame();
        ZZPowerUp p = SpawnPowerUp(1);
        Run(0.2f);
        // After 0.2 seconds it drifts left. Once placed 10 units left of the ship, it must be
        // destroyed within two frames, which Unity's == null detects.
        Assert.True(p.rigidbody.velocity.x < 0);
        p.transform.position = new Vector3(ZZCache.ship.transform.position.x - 10, 0, 0);
        Run(2 * Frame);
        Assert.True(p == null);
    }

    [Fact]
    public void TheShieldGrowsThreefoldForTenSecondsAndTheFirstPickupPopsUpATip()
    {
        StartGame();
        // Clearing the tutorial flag makes the first pickup show its tip. Setting the flag again,
        // waiting and touching then closes that tip.
        ZZTutorial.SetTutorialDoneOnce(false);
        ZZPlayer player = ZZCache.playerManager.player1;
        SphereCollider body = player.GetComponent<SphereCollider>();
        Collect(SpawnPowerUp(1), player);
        Assert.Equal(1, ZZCache.powerUpManager1.numOfPowerupsCollected);
        Assert.StartsWith("This is the [FF0000]Shield Boost", Find<UILabel>("Text").text);
        ZZTutorial.SetTutorialDoneOnce(true);
        Run(0.6f);
        Touch(480, 320);
        Run(1.2f);
        // The radius grows from 90 to about 270 (three times), and the shield's scale to about
        // 600. After 10 more seconds the radius is back to 90.
        Assert.InRange(body.radius, 260, 280);
        Assert.InRange(player.shield.transform.localScale.x, 590, 610);
        Run(10);
        Assert.Equal(90f, body.radius, 0);
    }

    [Fact]
    public void TheRepairKitFliesToTheShipAndHealsSevenUpToTwenty()
    {
        StartGame();
        int health = 20;
        ZZShip.OnHealthUpdate += h => health = h;
        ZZCache.ship.AsteroidHit(NextAsteroid());
        ZZCache.ship.AsteroidHit(NextAsteroid());
        int hurt = health;
        Collect(SpawnPowerUp(2), ZZCache.playerManager.player1);
        Run(2);
        // The kit heals 7 but never above 20. At 14 health the result is 20, and at 10 it is 17.
        Assert.Equal(System.Math.Min(20, hurt + 7), health);
        // The heal particles emit while healing and have stopped a second later.
        Assert.True(Find<ParticleEmitter>("HealParticles").emit);
        Run(1);
        Assert.False(Find<ParticleEmitter>("HealParticles").emit);
    }

    static ZZAsteroid Newest()
    {
        // The ID of the next asteroid is the baseline. The loop waits frame by frame until an
        // Asteroid(Clone) with a larger ID exists, then waits 0.3 seconds more before returning
        // it.
        int id = NextAsteroid().ID;
        while (Host.Objects.All(g => g.name != "Asteroid(Clone)" || g.GetComponent<ZZAsteroid>().ID <= id)) Run(Frame);
        Run(0.3f);
        return Host.Objects.Select(g => g.GetComponent<ZZAsteroid>()).First(x => x != null && x.name == "Asteroid(Clone)" && x.ID > id);
    }

    [Fact]
    public void StasisHalvesAsteroidSpeedAndSpawningForTenSeconds()
    {
        StartGame();
        ZZAsteroid a = NextAsteroid();
        float speed = a.rigidbody.velocity.magnitude;
        Collect(SpawnPowerUp(3), ZZCache.playerManager.player1);
        Assert.NotNull(Find("StasisCloud(Clone)"));
        // An asteroid already in flight drops to half its speed, compared with no decimals.
        Assert.Equal(speed / 2, a.rigidbody.velocity.magnitude, 0);
        Run(1);
        // An asteroid spawned under stasis moves slower than -260 in x. Once the 10-second effect
        // has ended, new ones move faster than -290 again.
        Assert.True(Newest().rigidbody.velocity.x > -260);
        Run(10);
        Assert.True(Newest().rigidbody.velocity.x < -290);
    }

    [Fact]
    public void TheBombBlastDestroysAsteroidsInReachAsACombo()
    {
        StartGame();
        ZZPlayer player = ZZCache.playerManager.player1;
        ZZPowerUp bomb = SpawnPowerUp(4);
        while (Host.Objects.Count(g => g.name == "Asteroid(Clone)" && g.collider.enabled) < 2) Run(Frame);
        ZZAsteroid[] near = Host.Objects.Where(g => g.name == "Asteroid(Clone)" && g.collider.enabled).Take(2).Select(g => g.GetComponent<ZZAsteroid>()).ToArray();
        Run(Frame);
        bomb.transform.position = player.transform.position;
        foreach (ZZAsteroid a in near) { a.transform.position = player.transform.position + new Vector3(330, 0, 0); a.rigidbody.velocity = Vector3.zero; }
        Run(0.5f);
        Assert.Equal(2, ZZCache.asteroidManager1.numOfAsteroidsCollidedWithBomb);
        Run(0.6f);
        // The two blast kills count as one combo, leaving the player's highest multiplier at 2.
        Assert.Equal(2, player.maxMultiplierValue);
    }

    [Fact]
    public void ATipPausesAndATouchAfterHalfASecondClosesIt()
    {
        StartGame(keepTip: true);
        // The kept tip stops time. After Hide(false) and a touch, time runs and the tip reports
        // hidden, and 1.1 seconds later the Popup object is gone.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(ZZCache.disableTips.isShown);
        ZZCache.disableTips.Hide(false);
        Touch(480, 320);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(ZZCache.disableTips.isShown);
        Run(1.1f);
        Assert.Null(Find("Popup"));
    }

    [Fact]
    public void TheDisableTipsButtonClosesTheTipAndTurnsTipsOffForTheNextStart()
    {
        StartGame(keepTip: true);
        Click("DisableTips");
        Assert.Equal(1f, Time.timeScale);
        // DisableTips writes TipsEnabled = 0, so a later ship hit shows no tip and leaves time
        // running.
        Assert.Equal(0, PlayerPrefs.GetInt("TipsEnabled", 1));
        ZZCache.ship.AsteroidHit(NextAsteroid());
        Assert.Equal(1f, Time.timeScale);
        ZZTutorial.SetTutorialDoneOnce(false);
        // Loading level 3 with the tutorial flag cleared sets the flag again from the stored
        // setting.
        Host.LoadLevel(3);
        Assert.True(ZZTutorial.isTutorialDone);
    }
}
