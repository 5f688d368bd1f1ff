// The start: registers the game's levels, loads level 0 and runs the loop at 60 frames a second,
// reading the player's input from standard input, one line each.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
    const float Frame = 1f / 60f;

    public static void Main()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-example");
        Scenes.Register();
        Host.LoadLevel(0);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            switch (w[0])
            {
                case "wait": Host.Run(float.Parse(w[1], CultureInfo.InvariantCulture), Frame); break;
                case "touch": UICamera.Touch(new Vector2(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture))); Host.Step(Frame); break;
                case "click": Click(line.Trim().Substring(6)); Host.Step(Frame); break;
                case "key": Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); Host.Step(Frame); Host.Step(Frame); break;
                case "quit": Application.Quit(); return;
                default: Console.WriteLine("? " + line); continue;
            }
            Console.WriteLine("> " + line.Trim());
            foreach (GameObject go in Host.Objects)
            {
                UILabel label = go.GetComponent<UILabel>();
                if (label != null && label.enabled && label.text.Length > 0 && go.transform.lossyScale.x != 0) Console.WriteLine("  " + go.name + ": " + label.text.Replace("\n", " / "));
            }
            if (Host.Quits > 0) return;
        }
    }

    // A touch on the centre of the active object of that name, seen by the camera of its layer.
    public static void Click(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null) { Console.WriteLine("  (no active object named " + name + ")"); return; }
        Camera cam = NGUITools.FindCameraForLayer(go.layer);
        Vector3 p = cam.WorldToScreenPoint(go.transform.position);
        UICamera.Touch(new Vector2(p.x, p.y));
    }
}
