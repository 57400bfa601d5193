/*
 * Runs the game's scripts from a console with no editor. Main fixes the culture, registers the
 * scenes built in code, loads the menu and then feeds each typed line to Execute until input ends
 * or the game quits. Execute first turns a line into a deferred Action through Parse, Find, Call
 * and Convert, so bad input is reported before anything runs. It then always advances at least one
 * frame. Commands that print use Format, which expands lists and public fields.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The host: plays the engine's part for the game's scripts. It builds the scenes in code (see
/// SceneBuilder), runs frames and takes typed commands, one a line.
/// </summary>
public static class Host
{
    /// <summary>
    /// Each frame advances game time by 1/30 s, and Wait turns seconds into frames at this rate, so
    /// 1 s is 30 frames.
    /// </summary>
    public const float FrameTime = 1f / 30;

    public static void Main()
    {
        // Setting both the current and the default thread culture makes float.Parse of typed
        // numbers and the game's number formatting use "." decimals on any machine.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.UsePlayerPrefsFile("PlayerPrefs.txt");
        SceneBuilder.RegisterScenes();
        // The menu goes through the same load command as typed input, so it is already started
        // when the prompt below prints its name.
        Execute("load " + Scenes.MenuScene, Console.Out);
        Console.WriteLine("Scene " + Engine.SceneName + ". Commands: call, key, wait, load, show, inspect.");
        string line;
        // The loop ends when ReadLine gives null at the end of input, or once the game has quit.
        // The PlayerPrefs save runs in both cases.
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
        {
            Execute(line, Console.Out);
        }
        // As Unity does on quit.
        PlayerPrefs.Save();
    }

    /// <summary>Runs one command, then at least one frame. A mistyped command only prints why.</summary>
    public static void Execute(string line, TextWriter output)
    {
        // Empty entries are dropped, so "key  Space 2" gives three words, and a blank line gives
        // none and only advances a frame.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        Action command = null;
        try
        {
            // Only these three exception types count as mistyped input, for example a missing word
            // (IndexOutOfRange) or a bad number (Format). An exception raised while the command
            // runs is not caught here.
            if (words.Length > 0) command = Parse(words, output);
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
        {
            output.WriteLine("? " + e.Message);
        }
        if (command != null) command();
        // The frame runs even after a failed parse, so every line advances at least 1/30 s.
        Engine.Frame(FrameTime);
    }

    static Action Parse(string[] words, TextWriter output)
    {
        switch (words[0])
        {
            case "call":
                // For example, "call Store.UseMedicKit" gives the spec "Store.UseMedicKit" and no
                // arguments.
                return Call(words[1], words.Skip(2).ToArray(), output);
            case "key":
                KeyCode key = Enum.Parse<KeyCode>(words[1]);
                // With no duration, Wait(0) runs no frames, so only Execute's own frame follows.
                float seconds = words.Length > 2 ? float.Parse(words[2]) : 0;
                return () =>
                {
                    Engine.HoldKey(key, seconds);
                    Wait(seconds);
                };
            case "wait":
                float time = float.Parse(words[1]);
                return () => Wait(time);
            case "load":
                // The scene is replaced at the end of this frame and started in the next.
                return () =>
                {
                    Application.LoadLevel(words[1]);
                    // This extra frame together with Execute's gives the scene its replace frame
                    // and its start frame before the next command.
                    Engine.Frame(FrameTime);
                };
            case "show":
                return () => Show(output);
            case "inspect":
                // The target is resolved at parse time, but its fields are read only when the
                // action runs, after the command's frame.
                object target = Find(words[1]);
                return () =>
                {
                    // DeclaredOnly lists just the fields of the object's own class and leaves out
                    // inherited public fields, unlike Format's deep expansion.
                    foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    {
                        output.WriteLine(f.Name + ": " + Format(f.GetValue(target), true));
                    }
                };
            default:
                throw new ArgumentException("unknown command " + words[0]);
        }
    }

    static void Wait(float seconds)
    {
        // The time is rounded to whole frames: 0.02 s gives 0.6, which rounds to 1 frame. Zero or
        // negative seconds run none.
        for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Engine.Frame(FrameTime);
    }

    /// <summary>Type[#n]: Store.Manager, GameController.Instance, or the n-th active component of Type.</summary>
    static object Find(string spec)
    {
        // "EnemyView#2" splits into the type name and 2, which selects the second match. With no
        // "#", n is 1.
        string[] parts = spec.Split('#');
        if (parts[0] == "Store") return Store.Manager;
        // The two singletons are matched by name alone, so any "#n" is ignored for them.
        if (parts[0] == "GameController") return GameController.Instance;
        int n = parts.Length > 1 ? int.Parse(parts[1]) : 1;
        // Only the exact runtime class name matches, not base classes. "#0", a negative n or an n
        // past the count gives null and so the error below.
        Component found = Object.FindObjectsOfType<Component>().Where(c => c.GetType().Name == parts[0]).ElementAtOrDefault(n - 1);
        if (found == null) throw new ArgumentException("no active " + spec);
        return found;
    }

    static Action Call(string spec, string[] args, TextWriter output)
    {
        // A spec without a dot gives -1 here, and Substring then throws an
        // ArgumentOutOfRangeException, which Execute reports as an ArgumentException.
        int dot = spec.LastIndexOf('.');
        object target = Find(spec.Substring(0, dot));
        // This takes the first public method, static or instance, with that name and argument
        // count, so overloads with equal counts are not told apart.
        MethodInfo method = target.GetType().GetMethods().FirstOrDefault(m => m.Name == spec.Substring(dot + 1) && m.GetParameters().Length == args.Length);
        if (method == null) throw new ArgumentException("no method " + spec + " with " + args.Length + " arguments");
        // Arguments are converted now, so a bad value is reported before the method runs.
        object[] values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
        return () =>
        {
            object result = null;
            try
            {
                result = method.Invoke(target, values);
            }
            catch (TargetInvocationException e)
            {
                // This rethrows the game method's own exception with its stack instead of
                // reflection's wrapper. It is not caught in Execute.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            if (method.ReturnType != typeof(void)) output.WriteLine(Format(result, true));
        };
    }

    static object Convert(string text, Type type)
    {
        // An enum argument is parsed by member name, for example "Armor1".
        if (type.IsEnum) return Enum.Parse(type, text);
        if (type == typeof(Vector3))
        {
            // A vector is typed as "x,y,z" with no spaces, for example "0,1.5,0". Fewer than three
            // numbers throws IndexOutOfRange.
            float[] v = text.Split(',').Select(float.Parse).ToArray();
            return new Vector3(v[0], v[1], v[2]);
        }
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    /// <summary>Objects by name, lists by their items, and plain classes by their public fields.</summary>
    static string Format(object value, bool deep)
    {
        // The second test catches destroyed engine objects, which compare equal to null through
        // Unity's == although the reference is still set.
        if (value == null || value is Object o && o == null) return "null";
        if (value is Component component) return component.gameObject.name;
        if (value is Object unityObject) return unityObject.name;
        if (value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return System.Convert.ToString(value, CultureInfo.InvariantCulture);
        // Strings are handled above this line because a string is IEnumerable and would otherwise
        // print as a list of characters. Items are formatted shallow.
        if (value is IEnumerable items) return "[" + string.Join(", ", items.Cast<object>().Select(i => Format(i, false))) + "]";
        // A type that overrides ToString, or any value below the top level, prints its own text.
        // Only a top-level plain object is expanded, for example "{Kind=Armor1, MaxDurability=…}",
        // and that expansion includes inherited fields.
        if (!deep || value.GetType().GetMethod("ToString", Type.EmptyTypes).DeclaringType != typeof(object)) return value.ToString();
        return "{" + string.Join(", ", value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Select(f => f.Name + "=" + Format(f.GetValue(value), false))) + "}";
    }

    static void Show(TextWriter output)
    {
        output.WriteLine("Scene " + Engine.SceneName);
        foreach (MonoBehaviour c in Object.FindObjectsOfType<MonoBehaviour>())
        {
            string path = c.gameObject.name;
            // The path is built by walking up to the root, for example
            // "Canvas/GameView/CrossHairZoom".
            for (Transform t = c.transform.parent; t != null; t = t.parent) path = t.gameObject.name + "/" + path;
            if (c is Text text) output.WriteLine(path + ": \"" + text.text + "\"");
            if (c is Slider slider) output.WriteLine(path + ": " + Format(slider.value, false) + " in " + slider.minValue + ".." + slider.maxValue);
            if (c is Button) output.WriteLine(path + ": button");
            // A sprite name is printed only when a sprite is set, and alpha only below 1, so the
            // blood overlay prints "image alpha 0".
            if (c is Image image) output.WriteLine(path + ": image" + (image.sprite == null ? "" : " " + image.sprite.name) + (image.color.a < 1 ? " alpha " + image.color.a.ToString("0.##") : ""));
        }
    }
}
