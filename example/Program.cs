using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: loads MainMenu, runs frames and turns each typed command into what a
/// player does on the screen. What the scripts log and what changes on the screen is printed.
/// </summary>
public static class Play
{
    const string Usage =
        "commands: click <Component>.<method> [n] | speed <v> | select weather|env|train|cart|sound <n> | wait <seconds> | quit";

    public static void Main()
    {
        Scenes.Register();
        Engine.Changed += change => Console.WriteLine("  " + change);
        Application.LoadLevel(0);
        Engine.Step();
        Console.WriteLine(Usage);
        for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
            Do(line);
    }

    public static void Do(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // A press lands in a frame, after that frame's Start calls, and takes effect by the next.
        Engine.Step();
        try
        {
            switch (words[0])
            {
                case "click": Click(words[1], words.Length > 2 ? int.Parse(words[2]) : null); break;
                case "speed": Speed(Number(words[1])); break;
                case "select": Select(words[1], int.Parse(words[2])); break;
                case "wait": Engine.Run(Number(words[1])); return;
                default: Console.WriteLine(Usage); return;
            }
            // The frame that takes the press, and one more, so that a scene it loads has started.
            Engine.Step();
            Engine.Step();
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            Console.WriteLine(Usage);
        }
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    // A button or toggle on the loaded scene calls its handler, with the number as its argument.
    static void Click(string target, int? n)
    {
        var parts = target.Split('.');
        var type = typeof(GameManager).Assembly.GetType(parts[0]);
        var method = parts.Length == 2 ? type?.GetMethod(parts[1], BindingFlags.Public | BindingFlags.Instance) : null;
        var component = type == null ? null : UnityEngine.Object.FindObjectOfType(type);
        if (method == null || component == null)
        {
            Console.WriteLine("nothing in scene " + Engine.loadedScene + " answers " + target);
            return;
        }
        var parameters = method.GetParameters();
        if (parameters.Length > 0 && n == null)
        {
            Console.WriteLine(target + " needs a number");
            return;
        }
        try
        {
            method.Invoke(component, parameters.Length == 0 ? null : new[] { Convert.ChangeType(n.Value, parameters[0].ParameterType) });
        }
        catch (TargetInvocationException e)
        {
            Debug.LogError(e.InnerException.GetType().Name + " in " + target + ": " + e.InnerException.Message);
        }
    }

    static void Speed(float v)
    {
        var input = UnityEngine.Object.FindObjectOfType<TrainInput>();
        if (input == null || !input.speedSlider.gameObject.activeInHierarchy)
        {
            Console.WriteLine("the speed slider is not on the screen");
            return;
        }
        input.speedSlider.value = v;
        Console.WriteLine("  speed slider " + v);
    }

    // The menu screen that makes these choices is not among the scripts; they land where it keeps them.
    static void Select(string choice, int n)
    {
        switch (choice)
        {
            case "weather": SelectionManager.SELECTED_WEATHER = n; break;
            case "env": SelectionManager.SELECTED_ENVIRNMENT = n; break;
            case "train": SelectionManager.SELECTED_TRAIN = n; break;
            case "cart": SelectionManager.SELECTED_CART = n; break;
            case "sound": SocailManager.SOUND = n; break;
            default: Console.WriteLine(Usage); return;
        }
        Console.WriteLine("  chosen " + choice + " " + n);
    }
}
