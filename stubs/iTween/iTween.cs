// Replacement for iTween (written from what this project's scripts pass): MoveTo, ScaleTo,
// ShakePosition, Stop, StopByName and Hash. A tween is a component on its object that advances each
// frame (by real time with ignoretimescale); a new tween of the same kind replaces the running one;
// at its end it sends oncomplete and removes itself.
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Each call adds its own iTween component to the target, which reads its end values only once any
/// delay has passed and sends oncomplete after destroying itself.
/// </summary>
public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only three of iTween's ease types exist here, unlike iTween, which defines many more, so any
    /// other name given as a string makes Enum.Parse throw.
    /// </summary>
    public enum EaseType { linear, easeInOutQuad, easeOutExpo }

    string kind, tweenName;
    Hashtable args;
    float duration, delay, elapsed, lastRealTime;
    bool ignoreTimeScale, isLocal, begun, stopped;
    EaseType ease = EaseType.easeOutExpo;
    Vector3 from, to;

    public static Hashtable Hash(params object[] args)
    {
        if (args.Length % 2 != 0) { Debug.LogError("Tween Error: Hash requires an even number of arguments!"); return null; }
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }
    public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, "shake", args); }

    public static void Stop(GameObject target)
    {
        foreach (Component c in target.components.ToArray()) if (c is iTween) ((iTween)c).Halt();
    }
    public static void StopByName(string name)
    {
        foreach (GameObject go in Host.Objects)
            foreach (Component c in go.components.ToArray())
                if (c is iTween && ((iTween)c).tweenName == name) ((iTween)c).Halt();
    }

    static void Launch(GameObject target, string kind, Hashtable args)
    {
        if (target == null || args == null) return;
        foreach (Component c in target.components.ToArray()) if (c is iTween && ((iTween)c).kind == kind) ((iTween)c).Halt();
        iTween t = target.AddComponent<iTween>();
        t.kind = kind;
        t.args = new Hashtable(args);
        t.duration = Number(args, "time", 1f);
        t.delay = Number(args, "delay", 0f);
        t.ignoreTimeScale = args["ignoretimescale"] is bool && (bool)args["ignoretimescale"];
        t.isLocal = args["islocal"] is bool && (bool)args["islocal"];
        t.tweenName = args["name"] as string;
        object e = args["easetype"];
        if (e is EaseType) t.ease = (EaseType)e;
        else if (e is string) t.ease = (EaseType)Enum.Parse(typeof(EaseType), (string)e);
        t.lastRealTime = Time.realtimeSinceStartup;
    }

    static float Number(Hashtable args, string key, float fallback) { return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback; }

    void Halt() { stopped = true; enabled = false; Destroy(this); }

    Vector3 Current
    {
        get { return kind == "scale" ? transform.localScale : isLocal ? transform.localPosition : transform.position; }
        set { if (kind == "scale") transform.localScale = value; else if (isLocal) transform.localPosition = value; else transform.position = value; }
    }

    void Begin()
    {
        begun = true;
        from = Current;
        to = from;
        string whole = kind == "scale" ? "scale" : kind == "shake" ? "amount" : "position";
        if (args[whole] is Vector3) to = (Vector3)args[whole];
        if (args.ContainsKey("x")) to.x = Number(args, "x", 0);
        if (args.ContainsKey("y")) to.y = Number(args, "y", 0);
        if (args.ContainsKey("z")) to.z = Number(args, "z", 0);
    }

    void Update()
    {
        if (stopped) return;
        float now = Time.realtimeSinceStartup;
        float dt = ignoreTimeScale ? now - lastRealTime : Time.deltaTime;
        lastRealTime = now;
        if (delay > 0) { delay -= dt; if (delay > 0) return; dt = -delay; }
        if (!begun) Begin();
        elapsed += dt;
        float t = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1f;
        if (kind == "shake")
        {
            float fade = 1f - t;
            Current = t < 1f ? from + new Vector3(Random.Range(-to.x, to.x), Random.Range(-to.y, to.y), Random.Range(-to.z, to.z)) * fade : from;
        }
        else Current = from + (to - from) * Ease(t);
        if (t < 1f) return;
        stopped = true;
        GameObject receiver = args["oncompletetarget"] as GameObject ?? gameObject;
        string message = args["oncomplete"] as string;
        Destroy(this);
        if (!string.IsNullOrEmpty(message))
        {
            if (args.ContainsKey("oncompleteparams")) receiver.SendMessage(message, args["oncompleteparams"]);
            else receiver.SendMessage(message);
        }
    }

    float Ease(float t)
    {
        switch (ease)
        {
            case EaseType.linear: return t;
            case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
            default: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
        }
    }
}
