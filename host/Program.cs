using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

// Starts the game and plays an input script. Each line: a number of frames (60 a second), then
// the keys held during them (Unity KeyCode names: K = A, J = B, UpArrow = D-pad up, ...).
// '#' starts a comment. --first-select: MenuScene holds the first stage select (StageSelectUI).
public static class Program
{
    public static int Main(string[] args)
    {
        bool first = args.Contains("--first-select");
        // --bundles: TitleScene and ActionScene are built for their asset-bundle route
        TitleScene.LOAD_ASSET_BUNDLE = ActionBundles.LOAD_ASSET_BUNDLE = args.Contains("--bundles");
        if (args.Length != 1 + (first ? 1 : 0) + (ActionBundles.LOAD_ASSET_BUNDLE ? 1 : 0))
        {
            Console.Error.WriteLine("usage: Host [--first-select] [--bundles] <input script | ->");
            return 2;
        }
        string script = args[args.Length - 1];
        TextReader reader = script == "-" ? Console.In : new StreamReader(script);
        GameHost host = new GameHost(Console.Out);
        host.m_firstStageSelect = first;
        host.start();
        string line;
        while ((line = reader.ReadLine()) != null)
        {
            if (!step(host, line)) break;
        }
        host.printEnd();
        return 0;
    }

    // "call Type.method args..." calls a static method of the game's, as a developer would from
    // the editor (e.g. to give a save slot progress that no scene here can make)
    private static void call(string name, string[] args)
    {
        int dot = name.LastIndexOf('.');
        Type type = typeof(CommonSystem).Assembly.GetType(name.Substring(0, dot), true);
        MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Static).First(m => m.Name == name.Substring(dot + 1)
            && m.GetParameters().Length >= args.Length && m.GetParameters().Count(p => !p.IsOptional) <= args.Length);
        method.Invoke(null, method.GetParameters().Select((p, i) => i < args.Length ? Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture) : Type.Missing).ToArray());
    }

    // one line of the script; false once the game has quit. Besides frames and keys (pad buttons:
    // Joystick1Button0..7), "axis <name> <value>" sets a pad axis from then on, and
    // "pads <name>..." says which pads are plugged in ("pads" alone: none).
    public static bool step(GameHost host, string line)
    {
        string[] words = line.Split('#')[0].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        if (words[0] == "axis")
        {
            Engine.SetAxis(string.Join(" ", words, 1, words.Length - 2), float.Parse(words[words.Length - 1], System.Globalization.CultureInfo.InvariantCulture));
            return true;
        }
        if (words[0] == "pads")
        {
            Engine.SetJoysticks(words.Skip(1).ToArray());
            return true;
        }
        if (words[0] == "call")
        {
            call(words[1], words.Skip(2).ToArray());
            return true;
        }
        List<KeyCode> keys = new List<KeyCode>();
        for (int i = 1; i < words.Length; i++) keys.Add((KeyCode)Enum.Parse(typeof(KeyCode), words[i], true));
        return host.run(int.Parse(words[0]), keys.ToArray());
    }
}
