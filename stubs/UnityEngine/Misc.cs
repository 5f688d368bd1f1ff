// Stand-in for Unity's static services (Unity 3.5-era meaning): time, input, screen, application,
// in-memory PlayerPrefs, the debug console, attributes and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime, time, realtimeSinceStartup, timeScale = 1f, fixedDeltaTime = 0.02f;
        internal static void Reset() { deltaTime = 0; time = 0; realtimeSinceStartup = 0; timeScale = 1f; }
        internal static void Advance(float dt)
        {
            // Advances only by the time the host steps, not by the wall clock as Unity's does.
            realtimeSinceStartup += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
    }

    public enum KeyCode { None, Escape, Space, Return, Menu }

    public static class Input
    {
        static List<KeyCode> queued = new List<KeyCode>(), down = new List<KeyCode>(), up = new List<KeyCode>();
        internal static void Reset() { queued.Clear(); down.Clear(); up.Clear(); }
        internal static void Press(KeyCode key) { queued.Add(key); }
        internal static void NextFrame() { up = down; down = queued; queued = new List<KeyCode>(); }
        public static bool anyKeyDown { get { return down.Count > 0; } }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed values that code may overwrite, whereas Unity reports the real screen
        /// size.
        /// </summary>
        public static int width = 960, height = 640;
    }

    public class AsyncOperation : YieldInstruction { public bool isDone { get; internal set; } }

    public static class Application
    {
        /// <summary>
        /// Always false, unlike Unity, which gives true when running inside the editor.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static int targetFrameRate = -1;
        /// <summary>
        /// This is the system temporary folder, not Unity's per-application data folder.
        /// </summary>
        public static string persistentDataPath = System.IO.Path.GetTempPath();
        internal static List<string> urls = new List<string>();
        internal static int quits;
        internal static void Reset() { targetFrameRate = -1; urls.Clear(); quits = 0; }
        public static int loadedLevel { get { return World.loadedLevel; } }
        public static void LoadLevel(int index) { World.LoadLevel(index); }
        public static AsyncOperation LoadLevelAsync(int index) { return World.LoadLevelAsync(index); }
        /// <summary>
        /// Only records the address in Host.OpenedUrls, whereas Unity opens it in a browser.
        /// </summary>
        public static void OpenURL(string url) { urls.Add(url); }
        /// <summary>
        /// Counts the call and broadcasts OnApplicationQuit but keeps running, whereas a Unity
        /// player shuts down.
        /// </summary>
        public static void Quit()
        {
            quits++;
            World.Broadcast("OnApplicationQuit", null);
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Held in memory only, unlike Unity, which keeps preferences on disk.
        /// </summary>
        static Dictionary<string, object> values = new Dictionary<string, object>();
        internal static void Reset() { values.Clear(); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static float GetFloat(string key) { return GetFloat(key, 0); }
        public static float GetFloat(string key, float defaultValue) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
        public static void SetFloat(string key, float value) { values[key] = value; }
    }

    public static class Debug
    {
        internal static List<string> log = new List<string>();
        static void Write(string kind, object message)
        {
            string line = kind + message;
            log.Add(line);
            Console.Error.WriteLine(line);
        }
        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogException(Exception e) { Write("Exception: ", e); }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float resumeTime;
        internal int waitFrame, waitPhase, waitFixed;
        internal bool done;
    }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }
    public sealed class ExecuteInEditMode : Attribute { }
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    /// <summary>
    /// The type is ignored, so AddComponent adds no required component here, unlike Unity.
    /// </summary>
    public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    /// <summary>
    /// The host's side of the stand-in engine: it resets the world, registers and loads levels,
    /// builds objects as a scene or a prefab would hold them, steps frames and makes input.
    /// </summary>
    public static class Host
    {
        public static void Reset() { World.Reset(); Debug.log.Clear(); }
        public static void RegisterLevel(int index, Action builder) { World.levels[index] = builder; }
        public static void LoadLevel(int index) { World.LoadLevel(index); }
        // Builds objects as a scene holds them: Awake and OnEnable run once the builder is done.
        public static void Build(Action builder) { World.Build(builder); }
        // Marks a root as a prefab: it and everything under it is a template outside the scene that
        // nothing runs on.
        public static GameObject Prefab(GameObject root)
        {
            root.isPrefab = true;
            return root;
        }
        public static void Step(float deltaTime) { World.Step(deltaTime); }
        public static void Run(float seconds, float frameTime = 1f / 60f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += frameTime) World.Step(frameTime);
        }
        public static void PressKey(KeyCode key) { Input.Press(key); }
        public static void ApplicationPause(bool paused) { World.Broadcast("OnApplicationPause", paused); }
        public static IEnumerable<GameObject> Objects { get { foreach (GameObject go in World.objects.ToArray()) if (World.Live(go)) yield return go; } }
        public static IList<string> Log { get { return Debug.log; } }
        public static IList<string> OpenedUrls { get { return Application.urls; } }
        public static int Quits { get { return Application.quits; } }
    }
}
