// The start: registers the game's scenes, loads scene 0, runs the frame loop and answers the
// commands read from standard input, one a line (see README).
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using TordeRel;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Every simulated frame advances the engine by this fixed step, so seconds convert to frames
    /// by dividing by it.
    /// </summary>
    const float FrameTime = 1f / 60f;

    static void Main()
    {
        // The game reads its numbers in the invariant culture, as in Unity; the system's language
        // stays in the UI culture, where the game looks for it.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // After scene 0 loads, 120 frames (two seconds of game time) run before the first command
        // is read.
        Scenes.Register();
        Engine.LoadFirstScene(0);
        Frames(120);
        string line;
        // The loop ends at end of input or once the engine reports a quit request; Engine.Quit
        // then runs once either way.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // The line splits into at most two parts, the command word and the rest as its
            // argument, so 'set Volume 0.5' gives 'set' and 'Volume 0.5'; a blank line gives no
            // words and is skipped.
            var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            var arg = words.Length > 1 ? words[1] : string.Empty;
            switch (words[0])
            {
                case "frames": Frames(int.Parse(arg, CultureInfo.InvariantCulture)); break;
                // Ceiling rounds a partial frame up: 'wait 0.02' is 1.2 frames, so 2 run.
                case "wait": Frames((int)Math.Ceiling(float.Parse(arg, CultureInfo.InvariantCulture) / FrameTime)); break;
                case "click": Click(arg); break;
                case "set": Set(arg); break;
                case "show": Show(); break;
                case "tap": Engine.Tap(); Frames(1); break;
                // KeyCode names match ignoring case, so 'key space' presses KeyCode.Space.
                case "key": Engine.Press((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); Frames(1); break;
                case "touch": Touch(arg.Split(' ')); break;
                case "hold": Hold(arg.Split(' ')); break;
                case "where": Where(arg); break;
                case "look": Look(arg); break;
                case "gui": Gui(arg); break;
                case "quit": Application.Quit(); break;
                default: Console.WriteLine("Unknown command: " + words[0]); break;
            }
        }
        Engine.Quit();
    }

    static void Frames(int count)
    {
        // Stops early once a quit is requested, so no frame runs after it.
        for (var i = 0; i < count && !Engine.QuitRequested; i++) Engine.Frame(FrameTime);
    }

    static T Active<T>(string name) where T : Component
    {
        // FindObjectsOfType returns only active objects, so an inactive control counts as missing;
        // among duplicate names the first found wins.
        return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name);
    }

    static void Click(string name)
    {
        var button = Active<Button>(name);
        if (button == null) Console.WriteLine("No active button " + name);
        else if (button.IsInteractable()) Handle(button.onClick.Invoke);
        Frames(1);
    }

    static void Set(string arg)
    {
        var parts = arg.Split(' ');
        // Both lookups use the first word and a slider wins over a same-named toggle; 'set Music
        // false' sets toggle Music only when no active slider is named Music.
        var slider = Active<Slider>(parts[0]);
        var toggle = Active<Toggle>(parts[0]);
        if (slider != null) Handle(() => slider.value = float.Parse(parts[1], CultureInfo.InvariantCulture));
        else if (toggle != null) Handle(() => toggle.isOn = bool.Parse(parts[1]));
        else Console.WriteLine("No active slider or toggle " + parts[0]);
        Frames(1);
    }

    static void Where(string name)
    {
        // Position prints with at most two decimals, so (1.5, -2) shows as 'Player at 1.5, -2'.
        var go = GameObject.Find(name);
        if (go == null) Console.WriteLine("No active object " + name);
        else Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} at {1:0.##}, {2:0.##}", name, go.transform.position.x, go.transform.position.y));
    }

    static void Look(string name)
    {
        var go = GameObject.Find(name);
        if (go == null) Console.WriteLine("No active object " + name);
        else
        {
            foreach (var line in Engine.Look(go)) Console.WriteLine(line);
            // Each binding's type name and its Data property, read by reflection on the runtime
            // type, follow the engine's own lines.
            foreach (var binding in go.GetComponents<IBinding>())
                Console.WriteLine("  " + binding.GetType().Name + " " + binding.GetType().GetProperty("Data").GetValue(binding));
        }
    }

    static void Touch(string[] names)
    {
        var a = Touchable(names[0]);
        var b = Touchable(names[1]);
        // The message names the first of the two names that found no touchable object.
        if (a == null || b == null) Console.WriteLine("No active object " + (a == null ? names[0] : names[1]));
        else Engine.Touch(a, b);
        Frames(1);
    }

    /// <summary>The first active object of the name with an enabled collider at or beneath it.</summary>
    static GameObject Touchable(string name)
    {
        // Same-named objects without a contact collider are skipped, so the name can still find
        // the collidable one.
        return UnityEngine.Object.FindObjectsOfType<GameObject>().FirstOrDefault(g => g.name == name && Engine.ContactCollider(g) != null);
    }

    /// <summary>
    /// Without an argument lists what the GUI draws in the next pass; else presses the button or toggle
    /// LABEL, or types VALUE into the text field NAME (NAME=VALUE), in the next pass.
    /// </summary>
    static void Gui(string arg)
    {
        if (arg.Length == 0)
        {
            // One frame runs first so GUI.drawn holds what that pass drew.
            Frames(1);
            foreach (var control in GUI.drawn) Console.WriteLine("gui: " + control);
            return;
        }
        var equals = arg.IndexOf('=');
        // An '=' after the first character makes a text entry, so 'Name=Bob' types Bob into field
        // Name; a leading '=' is treated as a button label.
        if (equals > 0) GUI.typed[arg.Substring(0, equals)] = arg.Substring(equals + 1);
        else GUI.pressed = arg;
        Frames(1);
        // A label still pending after the frame counts as unmatched; it is reported and cleared so
        // it cannot press a control in a later pass.
        if (GUI.pressed == null) return;
        Console.WriteLine("No GUI button " + arg);
        GUI.pressed = null;
    }

    /// <summary>Holds N fingers still on the screen for S seconds, then lifts them.</summary>
    static void Hold(string[] args)
    {
        var fingers = int.Parse(args[0], CultureInfo.InvariantCulture);
        var frames = (int)Math.Ceiling(float.Parse(args[1], CultureInfo.InvariantCulture) / FrameTime);
        for (var i = 0; i < frames && !Engine.QuitRequested; i++)
        {
            var phase = i == 0 ? TouchPhase.Began : TouchPhase.Stationary;
            // Fingers sit at (100,100), (200,100) and so on; only the first frame reports Began,
            // later ones Stationary. Example: 'hold 2 0.02' runs 2 frames.
            Engine.SetTouches(Enumerable.Range(0, fingers).Select(f => new UnityEngine.Touch { position = new Vector2(100f * (f + 1), 100f), phase = phase }).ToArray());
            Engine.Frame(FrameTime);
        }
        Frames(1);
    }

    /// <summary>An exception of a UI event is logged, as Unity's event system does.</summary>
    static void Handle(Action input)
    {
        try
        {
            input();
        }
        catch (Exception e)
        {
            // The exception is logged and the command loop carries on.
            Debug.LogException(e);
        }
    }

    static void Show()
    {
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        var layers = LayerManager.instance;
        // Layer states print only when the scene has a layer manager.
        if (layers != null)
            foreach (var layer in Scenes.Layers)
                Console.WriteLine("layer " + layer + ": " + layers.GetLayerState(layer));
        foreach (var text in UnityEngine.Object.FindObjectsOfType<TMP_Text>())
            Console.WriteLine(text.name + ": " + text.text);
        // IsVisible is non-public, so it is read by reflection; a false or null value leaves the
        // object out of the list, which names each as parent/name.
        var isVisible = typeof(Visibility).GetProperty("IsVisible", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        var visible = UnityEngine.Object.FindObjectsOfType<Visibility>().Where(v => (bool?)isVisible.GetValue(v) == true)
            .Select(v => (v.transform.parent == null ? "" : v.transform.parent.name + "/") + v.name);
        Console.WriteLine("visible: " + string.Join(", ", visible));
    }
}
