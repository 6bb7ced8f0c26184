using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Does the engine's part for this game: registers the scene builders, starts TitleScene, runs
// frames holding the given keys, and writes what a person would see and hear: each scene loaded,
// each sound played, the texts of active UI Text objects when they change.
public class GameHost
{
    public const int FPS = 60;
    public const int STILL_FRAMES = 6;

    private readonly TextWriter m_out;
    private readonly Dictionary<Text, string> m_shown = new Dictionary<Text, string>();
    private readonly Dictionary<Text, KeyValuePair<string, int>> m_seen = new Dictionary<Text, KeyValuePair<string, int>>();

    // every line written, for the tests
    public readonly List<string> m_log = new List<string>();

    // MenuScene holds the first stage select (StageSelectUI) instead of the release one
    public bool m_firstStageSelect;

    public GameHost(TextWriter output)
    {
        m_out = output;
    }

    // a file of data/, found from where the host's assembly lies
    public static string dataFile(string name)
    {
        string dir = Path.GetDirectoryName(new Uri(typeof(GameHost).Assembly.CodeBase).LocalPath);
        for (; dir != null; dir = Path.GetDirectoryName(dir))
        {
            string path = Path.Combine(Path.Combine(dir, "data"), name);
            if (File.Exists(path)) return path;
        }
        throw new FileNotFoundException("data/" + name);
    }

    // a new start of the game, as a new process would be
    public void start()
    {
        Engine.Reset();
        resetStatics(typeof(CommonSystem).Assembly);
        m_shown.Clear();
        m_seen.Clear();
        m_log.Clear();
        Engine.SceneLoaded += (name, built) => write("scene", name + (built ? "" : " (requested; no builder yet)"));
        Engine.SoundPlayed += (source, clip) => write(source.gameObject.name, clip.name);
        Engine.RegisterScene("TitleScene", TitleScene.build);
        Engine.RegisterScene("LoadingScene", () => { });
        Engine.RegisterScene("MenuScene", () => MenuScene.build(m_firstStageSelect));
        Engine.RegisterScene("SkillTreeScene", SkillTreeScene.build);
        Engine.RegisterScene("RoomScene", RoomScene.build);
        Engine.RegisterScene("TutorialScene", RoomScene.buildTutorial);
        Engine.RegisterScene("GalleryScene", GalleryScene.build);
        Engine.RegisterScene("LetterScene", LetterScene.build);
        Engine.RegisterScene("ActionScene", ActionScene.build);
        SceneManager.LoadScene("TitleScene");
    }

    // the game's static fields back to their first values
    private static void resetStatics(Assembly assembly)
    {
        foreach (Type t in assembly.GetTypes())
        {
            if (t.ContainsGenericParameters) continue;
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            }
            if (t.TypeInitializer != null) t.TypeInitializer.Invoke(null, null);
        }
    }

    // runs frames holding the keys; false once the game has quit
    public bool run(int frames, params KeyCode[] keys)
    {
        for (int i = 0; i < frames; i++)
        {
            if (Engine.QuitRequested) return false;
            Engine.SetKeys(keys);
            Engine.RunFrame();
            report();
            if (Engine.QuitRequested) write("quit", "Application.Quit");
        }
        return !Engine.QuitRequested;
    }

    // one frame with the key down, one with it up
    public void press(KeyCode key)
    {
        run(1, key);
        run(1);
    }

    // runs frames until the condition holds; false when it did not within the frames
    public bool runUntil(Func<bool> done, int maxFrames)
    {
        for (int i = 0; i < maxFrames && !done(); i++)
        {
            if (!run(1)) return done();
        }
        return done();
    }

    // a text is written once it has held still for STILL_FRAMES, so that a text typed out
    // character by character is written once, whole
    private void report()
    {
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled))
        {
            KeyValuePair<string, int> seen;
            m_seen.TryGetValue(text, out seen);
            int still = seen.Key == text.text ? seen.Value + 1 : 0;
            m_seen[text] = new KeyValuePair<string, int>(text.text, still);
            if (still != STILL_FRAMES) continue;
            string last;
            if (m_shown.TryGetValue(text, out last) && last == text.text) continue;
            m_shown[text] = text.text;
            if (text.text.Trim().Length > 0) write("text", path(text.transform) + ": " + text.text);
        }
        foreach (Text text in m_seen.Keys.Where(t => t == null || !t.isActiveAndEnabled).ToList())
        {
            m_seen.Remove(text);
            m_shown.Remove(text);
        }
    }

    // the texts on screen now, as "path: text"
    public List<string> visibleTexts()
    {
        return UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled && t.text.Trim().Length > 0).Select(t => path(t.transform) + ": " + t.text).ToList();
    }

    public static string path(Transform t)
    {
        return t.parent == null ? t.name : path(t.parent) + "/" + t.name;
    }

    public void printEnd()
    {
        write("end", "visible texts:");
        foreach (string line in visibleTexts()) write("end", "  " + line);
        write("end", "save files:");
        if (Directory.Exists("SaveData"))
        {
            foreach (string file in Directory.GetFiles("SaveData").OrderBy(f => f)) write("end", "  " + file.Replace('\\', '/') + " (" + new FileInfo(file).Length + " bytes)");
        }
    }

    private void write(string tag, string text)
    {
        string line = Time.frameCount.ToString().PadLeft(6) + " [" + tag + "] " + text;
        m_log.Add(line);
        m_out.WriteLine(line);
    }
}
