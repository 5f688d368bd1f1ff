using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

// Each test starts from a fresh world: the engine stand-in is reset, the game's static state is
// cleared as a new run of the app would have it, and the levels are registered again.
public abstract class GameTest
{
    protected const float Frame = 1f / 60f;

    protected GameTest()
    {
        Host.Reset();
        foreach (Type t in typeof(ZZCache).Assembly.GetTypes())
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Scenes.Register();
    }

    protected static void Run(float seconds) { Host.Run(seconds, Frame); }
    protected static GameObject Find(string name) { return GameObject.Find(name); }
    protected static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
    protected static void Click(string name) { Program.Click(name); Host.Step(Frame); }
    protected static void Touch(float x, float y) { UICamera.Touch(new Vector2(x, y)); Host.Step(Frame); }
    protected static string[] Errors { get { return Host.Log.Where(l => l.StartsWith("Exception")).ToArray(); } }

    protected static ZZAsteroid[] Asteroids()
    {
        return Host.Objects.Select(g => g.GetComponent<ZZAsteroid>()).Where(a => a != null && a.name == "Asteroid(Clone)").ToArray();
    }

    // The next live asteroid on the field (right of centre), waiting for one to come.
    protected static ZZAsteroid NextAsteroid()
    {
        for (int i = 0; i < 120; i++)
        {
            ZZAsteroid a = Asteroids().FirstOrDefault(x => x.collider.enabled && x.transform.position.x > 0);
            if (a != null) return a;
            Run(Frame);
        }
        throw new Xunit.Sdk.XunitException("no asteroid came");
    }

    // Asteroids hit the hull until the ship is destroyed, then the game-over message shows.
    protected static void KillShip()
    {
        int health = 20;
        ZZShip.OnHealthUpdate += h => health = h;
        while (health > 0) ZZCache.ship.AsteroidHit(NextAsteroid());
        Run(2.2f);
    }

    // From the start of the app to the main menu: the disclaimer, splash and loading levels.
    protected static void ToMainMenu()
    {
        Host.LoadLevel(0);
        Run(13);
    }

    // From the main menu (reached from the start of the app unless already there) into a running
    // game, past the intro zoom; unless asked to keep it, the first tip is closed and no more tips show.
    protected static void StartGame(string option = "Singleplayer", bool keepTip = false, bool fromStart = true)
    {
        if (fromStart) ToMainMenu();
        if (option != "Singleplayer") { Click("Multiplayer"); Run(1.2f); }
        Click(option);
        Run(7.5f);
        if (keepTip) return;
        ZZTutorial.SetTutorialDoneOnce(true);
        Touch(480, 320);
    }
}
