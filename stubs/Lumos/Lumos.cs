// Stand-in for the Lumos analytics service: each Event is recorded (name and values) and logged.
using System.Collections.Generic;
using UnityEngine;

public class Lumos
{
    public static readonly List<KeyValuePair<string, object[]>> Events = new List<KeyValuePair<string, object[]>>();

    static Lumos() { World.OnReset += () => Events.Clear(); }

    public static void Event(string name, params object[] values)
    {
        Events.Add(new KeyValuePair<string, object[]>(name, values));
        Debug.Log("Lumos event: " + name + (values.Length > 0 ? " = " + string.Join(", ", values) : ""));
    }
}
