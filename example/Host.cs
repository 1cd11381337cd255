/*
 * Turns one text command at a time into player input for the game running on Engine, and prints
 * what the scene shows. Do reflects into the active scene for tap handlers, raises EventManager
 * delegates and sets static fields, with Call and Arg converting text to each parameter's type.
 * Those commands are followed by one frame, while wait runs many frames and show runs none.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Passes the player's input on, one command a line: a tap on a button, a key, an event that a level
/// raises, a static set, a wait, or show.
/// </summary>
public static class Host
{
    public static void Do(string line)
    {
        // The line splits into three pieces at most, so the rest keeps its spaces for Call to
        // divide.
        string[] words = line.Trim().Split(' ', 3);
        string rest = words.Length > 2 ? words[2] : null;
        switch (words[0])
        {
            case "tap":
                // The first public method of that name on an active object wins, with objects
                // taken in creation order. With no rest the method must take no parameter,
                // otherwise exactly one, and that parameter gets the whole rest.
                var tap = (from g in Engine.objects.Where(g => g.activeInHierarchy).ToList()
                           from c in g.GetComponents<MonoBehaviour>()
                           from m in c.GetType().GetMethods()
                           where m.Name == words[1] && m.GetParameters().Length == (rest == null ? 0 : 1)
                           select (c, m)).FirstOrDefault();
                if (tap.m == null) throw new ArgumentException("no handler " + words[1] + " in the open scene");
                Call(tap.c, tap.m, rest);
                break;
            case "key":
                // Every frame clears pressed keys at its end, so the key is seen only in the frame
                // run below.
                Input.Press(Enum.Parse<KeyCode>(words[1]));
                break;
            case "event":
                var e = (Delegate)typeof(EventManager).GetField(words[1]).GetValue(null);
                Call(e, e.GetType().GetMethod("Invoke"), rest);
                break;
            case "set":
                // The last dot splits 'ExcavatorDiging.hitPoint' into type and field name. The
                // field is set with no instance, so it must be static.
                int dot = words[1].LastIndexOf('.');
                FieldInfo f = typeof(AdsManager).Assembly.GetType(words[1].Substring(0, dot)).GetField(words[1].Substring(dot + 1));
                f.SetValue(null, Arg(rest, f.FieldType));
                break;
            case "wait":
                // Run already steps round(seconds × 60) frames, at least one, so 'wait 0.1' is 6
                // frames and no extra frame is needed.
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                return;
            case "show":
                Show();
                return;
            default:
                throw new ArgumentException("unknown command: " + words[0]);
        }
        // This frame lets Start and Update react, and carries out any scene load the command asked
        // for.
        Engine.Frame();
    }

    // The last argument takes the rest of the line, so a text may hold spaces; a missing one is empty.
    static void Call(object target, MethodInfo m, string rest)
    {
        ParameterInfo[] ps = m.GetParameters();
        // Two parameters and rest 'true Dig the sand' give 'true' and 'Dig the sand'. Math.Max
        // keeps the count positive for parameterless methods.
        string[] args = (rest ?? "").Split(' ', Math.Max(1, ps.Length));
        m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, ps.Select((p, i) => Arg(i < args.Length ? args[i] : "", p.ParameterType)).ToArray(), null);
    }

    static object Arg(string s, Type t)
    {
        if (t == typeof(GameObject)) return Engine.objects.First(g => g.name == s);
        if (t.IsEnum) return Enum.Parse(t, s);
        if (t == typeof(Vector3))
        {
            float[] v = s.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(v[0], v[1], v[2]);
        }
        // An empty text fails to parse here for numbers and bools, but stays an empty string.
        return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
    }

    // The open scene, its active objects with what they show, and the saved PlayerPrefs.
    static void Show()
    {
        Console.WriteLine("scene " + Engine.scene + ", time scale " + Time.timeScale);
        foreach (GameObject g in Engine.objects.Where(g => g.activeInHierarchy))
        {
            string info = string.Concat(g.GetComponents<Component>().Select(c => c switch
            {
                Text t => " \"" + t.text + "\"",
                Image i => " filled " + i.fillAmount.ToString("0.00"),
                AudioSource a => a.mute ? " muted" : a.isPlaying ? " playing" : "",
                Button b => b.enabled ? " clickable" : " not clickable",
                Animator a => a.enabled ? " animating" : "",
                Rigidbody r => " " + r.constraints,
                WaterMovement w => " offset " + w.water.mainTextureOffset.x.ToString("0.00"),
                Terrain t => " crater " + Crater(t.terrainData).ToString("0.00"),
                _ => ""
            }));
            string pressed = g.transform.localScale.x < 1 ? " pressed" : "";
            string tag = g.tag == "Untagged" ? "" : " tag " + g.tag;
            Console.WriteLine("  " + g.name + info + pressed + tag);
        }
        Console.WriteLine("PlayerPrefs:");
        Console.WriteLine(File.Exists(PlayerPrefs.file) ? File.ReadAllText(PlayerPrefs.file).TrimEnd() : "");
    }

    // How much of the terrain is painted with the crater layer.
    public static float Crater(TerrainData d)
    {
        float[,,] maps = d.GetAlphamaps(0, 0, d.alphamapWidth, d.alphamapHeight);
        // The map flattens as [y, x, layer], so with two layers every odd position is a layer-1
        // weight. A one-layer map always gives 0.
        return maps.Cast<float>().Where((v, i) => i % d.alphamapLayers == 1).Sum();
    }
}
