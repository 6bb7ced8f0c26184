using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// Starts the game and plays an input script. Each line: a number of frames (60 a second), then
// the keys held during them (Unity KeyCode names: K = A, J = B, UpArrow = D-pad up, ...).
// '#' starts a comment. --first-select: MenuScene holds the first stage select (StageSelectUI).
public static class Program
{
    public static int Main(string[] args)
    {
        bool first = args.Length == 2 && args[0] == "--first-select";
        if (args.Length != 1 && !first)
        {
            Console.Error.WriteLine("usage: Host [--first-select] <input script | ->");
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
            string[] words = line.Split('#')[0].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            List<KeyCode> keys = new List<KeyCode>();
            for (int i = 1; i < words.Length; i++) keys.Add((KeyCode)Enum.Parse(typeof(KeyCode), words[i], true));
            if (!host.run(int.Parse(words[0]), keys.ToArray())) break;
        }
        host.printEnd();
        return 0;
    }
}
