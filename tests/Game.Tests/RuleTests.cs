/*
 * Checks the numeric thresholds of play: health levels against the alarm, the damage projector and
 * the decal texture; score plateaus raising ZZScore.OnStageUpdate in single, coop and versus
 * games; and the pause panel's tips toggle. Stage and health changes are observed through static
 * events the tests subscribe to. A private asteroid manager field is read by reflection.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The rules the game rests on: health and alarm bands, plateaus per mode, and the tips flag.
public class RuleTests : GameTest
{
    [Fact]
    public void HealthBandsDriveTheAlarmTheProjectorAndTheDecal()
    {
        StartGame();
        AudioSource alarm = Find<AudioSource>("Health");
        Projector projector = Find<Projector>("DamageProjector");
        Material decal = Find<Renderer>("Decal").sharedMaterial;
        Texture[] damage = Find<ZZShipDecalTint>("Decal").damageTextures;
        ZZAsteroid a = NextAsteroid();
        a.size = 1;
        // With size-1 asteroids each hit costs one point. Twelve hits leave the alarm silent.
        for (int i = 0; i < 12; i++) ZZCache.ship.AsteroidHit(a);
        Assert.False(alarm.isPlaying);
        // The thirteenth hit starts the danger clip, and two more raise its pitch to 1.8 once 1.6
        // seconds have passed.
        ZZCache.ship.AsteroidHit(a);
        Assert.Equal("danger", alarm.clip.name);
        Assert.True(alarm.isPlaying);
        ZZCache.ship.AsteroidHit(a);
        ZZCache.ship.AsteroidHit(a);
        Run(1.6f);
        Assert.Equal(1.8f, alarm.pitch, 3);
        // At this damage the projector's far clip lies between 1120 and 1150, and the decal shows
        // the fourth damage texture.
        Assert.InRange(projector.farClipPlane, 1120, 1150);
        Assert.Same(damage[3], decal.GetTexture("_DecalTex"));
        // Two repair kits lift health out of the alarm band, which stops the alarm and resets its
        // pitch to 1.
        ZZCache.ship.RepairKitHit();
        ZZCache.ship.RepairKitHit();
        Assert.False(alarm.isPlaying);
        Assert.Equal(1f, alarm.pitch);
    }

    [Fact]
    public void TheSinglePlayerPlateausAre5000Then15000Then35000()
    {
        StartGame();
        int stage = 1;
        ZZScore.OnStageUpdate += s => stage = s;
        ZZPlayer player = ZZCache.playerManager.player1;
        // Stage 2 begins at exactly 5000 and stage 3 at 15000 (5000 + 9999 + 1). 35000 brings
        // stage 4, the last, and 100000 more does not pass it.
        player.UpdateScore(4999);
        Assert.Equal(1, stage);
        player.UpdateScore(1);
        Assert.Equal(2, stage);
        player.UpdateScore(9999);
        Assert.Equal(2, stage);
        player.UpdateScore(1);
        Assert.Equal(3, stage);
        player.UpdateScore(20000);
        Assert.Equal(4, stage);
        player.UpdateScore(100000);
        Assert.Equal(4, stage);
        // In the last stage the private finalStageFactor grows above 1.002 within a second.
        FieldInfo factor = typeof(ZZAsteroidManager).GetField("finalStageFactor", BindingFlags.Instance | BindingFlags.NonPublic);
        Run(1);
        Assert.True((float)factor.GetValue(ZZCache.asteroidManager1) > 1.002f);
    }

    [Fact]
    public void CoopDoublesTheFirstPlateauOnTheSumAndVersusUsesTheAverage()
    {
        StartGame("Coop");
        int stage = 0;
        ZZScore.OnStageUpdate += s => stage = s;
        // Coop counts the sum of both scores. 5000 alone raises no stage, while 10000 together
        // goes straight to stage 3.
        ZZCache.playerManager.player1.UpdateScore(5000);
        Assert.Equal(0, stage);
        ZZCache.playerManager.player2.UpdateScore(5000);
        Assert.Equal(3, stage);
        // A disabled score label hears neither player.
        Find("Score").active = false;
        ZZCache.playerManager.player2.UpdateScore(30000);
        Assert.Equal(3, stage);

        StartGame("Versus");
        stage = 0;
        // Versus uses the average: 9000 and 1000 make 5000, which reaches stage 3 in one step.
        ZZCache.playerManager.player2.UpdateScore(9000);
        Assert.Equal(0, stage);
        ZZCache.playerManager.player1.UpdateScore(1000);
        Assert.Equal(3, stage);
    }

    [Fact]
    public void TheTipsButtonTurnsTipsOnAndOff()
    {
        StartGame(keepTip: true);
        // The start tip is closed after half a second before the pause panel is opened.
        Run(0.5f);
        Touch(480, 320);
        Click("PauseButton");
        Run(0.6f);
        UISprite sprite = Find("TipsButton").transform.GetChild(1).GetComponent<UISprite>();
        // Each click flips ZZTutorial.isTutorialDone, the TipsEnabled preference and the icon
        // between tips_off and tipsbutton.
        Click("TipsButton");
        Assert.True(ZZTutorial.isTutorialDone);
        Assert.Equal(0, PlayerPrefs.GetInt("TipsEnabled", 1));
        Assert.Equal("tips_off", sprite.spriteName);
        Click("TipsButton");
        Assert.False(ZZTutorial.isTutorialDone);
        Assert.Equal(1, PlayerPrefs.GetInt("TipsEnabled"));
        Assert.Equal("tipsbutton", sprite.spriteName);
    }
}
