using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A test starts the game through the host, in a temporary working directory of its own
// (the save files are written relative to it).
public abstract class GameTest : IDisposable
{
    protected readonly GameHost m_host = new GameHost(TextWriter.Null);
    private readonly string m_oldDir = Directory.GetCurrentDirectory();
    /// <summary>
    /// A new directory for each test, so no test reads another's save files.
    /// </summary>
    private readonly string m_dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(m_dir);
        // The current directory is process-wide, which is why the assembly runs tests one at a
        // time.
        Directory.SetCurrentDirectory(m_dir);
    }

    public void Dispose()
    {
        // Leaves the directory before deleting it.
        Directory.SetCurrentDirectory(m_oldDir);
        Directory.Delete(m_dir, true);
        // Any exception the engine caught during the test fails it here, after cleanup.
        Assert.Empty(Engine.Exceptions);
    }

    // starts the game and waits until the title takes keys (BGM 1 starts then)
    protected void startTitle()
    {
        m_host.start();
        Assert.True(m_host.runUntil(() => logged("[BGM] 1"), 600), "the title did not open");
        m_host.run(1);
    }

    protected bool logged(string line)
    {
        // Each log line starts with a frame number, hence EndsWith.
        return m_host.m_log.Any(l => l.EndsWith(line));
    }

    // lines logged from now on
    protected int mark()
    {
        // A mark is the log's length, which loggedSince then skips.
        return m_host.m_log.Count;
    }

    protected bool loggedSince(int mark, string line)
    {
        return m_host.m_log.Skip(mark).Any(l => l.EndsWith(line));
    }

    protected void press(params KeyCode[] keys)
    {
        foreach (KeyCode key in keys)
        {
            m_host.press(key);
            // 8 frames after each key, enough for the game to act on it.
            m_host.run(8);
        }
    }

    protected string shown(string path)
    {
        // Texts come as "path: text". Returns the first match, or null if nothing at that path is
        // visible.
        return m_host.visibleTexts().Where(t => t.StartsWith(path + ": ")).Select(t => t.Substring(path.Length + 2)).FirstOrDefault();
    }

    // the guidance line the game set, with its button tokens
    protected string guidance()
    {
        CommonGuidance line = CommonSystem.m_instance.getGuidance();
        // Returns the raw string with its button tokens, or null while the line is hidden.
        return line.gameObject.activeInHierarchy ? (string)typeof(CommonGuidance).GetField("m_originalStr", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(line) : null;
    }

    // writes a save slot (or the system file, slot -1) through the game's own save code
    protected void save(int slot)
    {
        LocalSaveManager.saveData(slot, true);
        // Saving finishes over several frames, so this waits up to 60.
        Assert.True(m_host.runUntil(LocalSaveManager.checkSaveLoadEnd, 60));
    }
}
