using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Talvenor;
using UnityEngine;
using Xunit;

// The title through its asset bundles (the host's TitleScene in that mode)
public class AssetBundleTests : GameTest, IDisposable
{
    private const string TITLE_ALL = "Assets/GameResource/TitleSceneResources/TitleAll.prefab";

    public AssetBundleTests()
    {
        // The flag is static, so it must be cleared again after each test.
        TitleScene.LOAD_ASSET_BUNDLE = true;
    }

    /// <summary>
    /// Re-declaring IDisposable makes this the Dispose xunit calls. It resets the flag, then runs
    /// the base cleanup.
    /// </summary>
    void IDisposable.Dispose()
    {
        TitleScene.LOAD_ASSET_BUNDLE = false;
        Dispose();
    }

    [Fact]
    public void the_title_comes_up_from_the_prefab_in_its_bundles()
    {
        startTitle();
        Assert.Equal("TitleAll(Clone)", GameObject.Find("TitleCanvas").transform.parent.name);
        press(KeyCode.K);
        // An empty slot shows dashes for its date.
        Assert.Equal("--------", shown("TitleAll(Clone)/SaveDataCanvas/Record1/Date"));
    }

    [Fact]
    public void get_asset_looks_in_the_current_group_first_then_in_the_others_and_a_missing_bundle_is_an_error()
    {
        startTitle();
        string other = StAssetBundleManager.AssetsBundlePath + "other";
        // An empty file stands at the bundle path. Its assets are the ones registered on it.
        File.WriteAllBytes(other, new byte[0]);
        GameObject mine = Engine.NewPrefab("Other");
        Engine.RegisterAsset(other, TITLE_ALL, mine);
        Engine.RegisterAsset(other, "Assets/Other.prefab", mine);
        // With "Other" current, its copy of TitleAll is found first.
        StAssetBundleManager.setCurrentGroup("Other");
        StAssetBundleManager.addLoadList(other);
        Assert.True(m_host.runUntil(StAssetBundleManager.checkFinishLoad, 10));

        Assert.Same(mine, StAssetBundleManager.getAsset<GameObject>(TITLE_ALL));
        // Back in TitleScene, the real TitleAll is found, yet Other.prefab is still found in the
        // other group.
        StAssetBundleManager.setCurrentGroup("TitleScene");
        Assert.Equal("TitleAll", StAssetBundleManager.getAsset<GameObject>(TITLE_ALL).name);
        Assert.Same(mine, StAssetBundleManager.getAsset<GameObject>("Assets/Other.prefab"));
        Assert.Null(StAssetBundleManager.getAsset<GameObject>("Assets/None.prefab"));

        // A bundle that does not exist ends in an error.
        StAssetBundleManager.addLoadList(StAssetBundleManager.AssetsBundlePath + "missing");
        Assert.True(m_host.runUntil(StAssetBundleManager.checkErrorLoad, 10));
    }

    [Fact]
    public void a_bundle_queued_after_the_groups_are_deleted_loads_and_its_asset_is_found()
    {
        startTitle();
        // A bundle queued after every group is deleted still loads.
        StAssetBundleManager.deleteGroupAll();
        string other = StAssetBundleManager.AssetsBundlePath + "other";
        File.WriteAllBytes(other, new byte[0]);
        GameObject mine = Engine.NewPrefab("Other");
        Engine.RegisterAsset(other, "Assets/Other.prefab", mine);
        StAssetBundleManager.addLoadList(other);
        Assert.True(m_host.runUntil(StAssetBundleManager.checkFinishLoad, 10));
        Assert.Same(mine, StAssetBundleManager.getAsset<GameObject>("Assets/Other.prefab"));
    }

    [Fact]
    public void a_download_that_fails_in_load_is_an_error_and_after_the_reset_the_loading_finishes()
    {
        startTitle();
        StAssetBundleManager manager = UnityEngine.Object.FindObjectsOfType<StAssetBundleManager>()[0];
        StAssetBundleManager.addLoadList(StAssetBundleManager.AssetsBundlePath + "missing");
        // Load is stepped by hand here, not by frames.
        manager.load();
        manager.load();
        Assert.True(StAssetBundleManager.checkErrorLoad());
        // After the reset, one more step reports the loading finished.
        StAssetBundleManager.resetError();
        manager.load();
        Assert.True(StAssetBundleManager.checkFinishLoad());
    }

    [Fact]
    public void leaving_the_title_unloads_its_bundles_and_coming_back_loads_them_again()
    {
        startTitle();
        // The bundle path is all lower case.
        string titleui = StAssetBundleManager.AssetsBundlePath + "titlesceneresources/titleui";
        Assert.True(StAssetBundleManager.checkAssetBundle(titleui));
        press(KeyCode.K, KeyCode.K, KeyCode.K);
        Assert.True(m_host.runUntil(() => logged("[scene] TutorialScene"), 120));
        Assert.False(StAssetBundleManager.checkAssetBundle(titleui));
        Assert.Null(StAssetBundleManager.getAsset<GameObject>(TITLE_ALL));

        int m = mark();
        CommonSystem.changeScene("TitleScene");
        // Up to 600 frames for the title to reload its bundles.
        Assert.True(m_host.runUntil(() => loggedSince(m, "[BGM] 1"), 600));
        Assert.True(StAssetBundleManager.checkAssetBundle(titleui));
        Assert.Equal("TitleAll(Clone)", GameObject.Find("TitleCanvas").transform.parent.name);
    }
}

// The pad, driven by the lines of an input script
public class PadTests : GameTest
{
    // a pad's input and the keyboard key that does the same
    private static readonly string[,] SAME = {
        { "1 Joystick1Button0", "1 K" }, { "1 Joystick1Button1", "1 J" }, { "1 Joystick1Button2", "1 I" }, { "1 Joystick1Button3", "1 U" },
        { "1 Joystick1Button4", "1 O" }, { "1 Joystick1Button5", "1 P" }, { "1 Joystick1Button6", "1 Escape" }, { "1 Joystick1Button7", "1 Space" },
        { "axis Left analog X 1", "1 D" }, { "axis Left analog Y -1", "1 S" }, { "axis Right analog X -1", "1 Keypad4" }, { "axis Right analog Y 1", "1 Keypad8" },
        { "axis Dpad X 1", "1 RightArrow" }, { "axis Dpad Y -1", "1 DownArrow" }, { "axis LR Trigger -1", "1 N" }, { "axis LR Trigger 1", "1 M" },
    };

    private void play(params string[] lines)
    {
        // A number line runs that many frames. A "1 K" line runs one frame holding K.
        foreach (string line in lines) Program.step(m_host, line);
    }

    // the keys held in a frame with that input, then one frame without
    private uint held(string input)
    {
        // An axis is set for one frame, then set back to 0: "axis Dpad X 1" ends with "axis Dpad X
        // 0".
        if (input.StartsWith("axis")) play(input, "1", input.Substring(0, input.LastIndexOf(' ')) + " 0");
        else play(input);
        uint bits = StPadController.getHoldBit();
        // One empty frame, so the next input starts with nothing held.
        play("1");
        return bits;
    }

    [Fact]
    public void pad_buttons_and_axes_hold_the_same_keys_as_the_keyboard_and_button_0_opens_the_slots()
    {
        m_host.start();
        for (int i = 0; i < SAME.GetLength(0); i++)
        {
            uint keyboard = held(SAME[i, 1]);
            // Each keyboard key must hold some bit, or the comparison proves nothing.
            Assert.NotEqual(0u, keyboard);
            Assert.Equal(keyboard, held(SAME[i, 0]));
        }
        // A stick at 0.3 is read as it is but holds no key.
        play("axis Left analog X 0.3", "1");
        Assert.Equal(0.3f, StPadController.getStickL().x);
        Assert.Equal(0u, StPadController.getHoldBit());

        Assert.True(m_host.runUntil(() => logged("[BGM] 1"), 600));
        // Button 0 acts as A on the title and opens the slots.
        play("1", "1 Joystick1Button0", "8");
        Assert.Equal("--------", shown("SaveDataCanvas/Record1/Date"));
    }

    [Fact]
    public void a_held_key_repeats_after_half_a_second_then_every_tenth()
    {
        startTitle();
        press(KeyCode.K);
        int m = mark();
        // Over 48 frames, SE 5 plays at the press, then 29, 36 and 43 frames later.
        m_host.run(48, KeyCode.DownArrow);
        // The first six characters of a log line are its frame number.
        List<int> frames = m_host.m_log.Skip(m).Where(l => l.EndsWith("[SE] 5")).Select(l => int.Parse(l.Substring(0, 6))).ToList();
        // 30 frames held (0.5 s), then 0.1 s counted down in float at 1/60 s a frame, which ends on the 7th
        Assert.Equal(new[] { 29, 7, 7 }, frames.Skip(1).Select((f, i) => f - frames[i]));
    }

    [Fact]
    public void down_held_on_its_other_key_r_repeats_as_the_arrow_does()
    {
        startTitle();
        press(KeyCode.K);
        int m = mark();
        m_host.run(48, KeyCode.R);
        // R repeats on the same frames, so 48 frames also give four.
        Assert.Equal(4, m_host.m_log.Skip(m).Count(l => l.EndsWith("[SE] 5")));
    }

    [Fact]
    public void plugging_and_unplugging_a_pad_changes_the_count_for_one_frame()
    {
        m_host.start();
        play("pads Controller", "1");
        // The change reads +1 on the plug frame, -1 on the unplug frame, and 0 on the frames
        // after.
        Assert.Equal(1, StPadController.getControllerConnectChange());
        play("1");
        Assert.Equal(0, StPadController.getControllerConnectChange());
        play("pads", "1");
        Assert.Equal(-1, StPadController.getControllerConnectChange());
        play("1");
        Assert.Equal(0, StPadController.getControllerConnectChange());
    }
}

// The task manager, with the group the ActionScene would set up
public class TaskTests : GameTest
{
    /// <summary>
    /// Static, because the engine creates the tasks. It is cleared in startGroup, so tests do not
    /// mix.
    /// </summary>
    private static readonly List<string> s_ran = new List<string>();

    private class Task : StMonoBehaviourTask
    {
        public override void execUpdate() { s_ran.Add(name); }
        public override void exit() { s_ran.Add("exit " + name); }
    }

    private void startGroup()
    {
        m_host.start();
        s_ran.Clear();
        new GameObject("StMonoBehaviourTaskManager").AddComponent<StMonoBehaviourTaskManager>();
        // Six order slots, 0 to 5. Skip bit n leaves out order n.
        StMonoBehaviourTaskManager.addGroup("GameScene", 6);
        StMonoBehaviourTaskManager.setGroup("GameScene");
    }

    private Task task(string name, int order)
    {
        Task t = new GameObject(name).AddComponent<Task>();
        StMonoBehaviourTaskManager.addTaskTail(t, order);
        return t;
    }

    private string frame()
    {
        // Cleared first, so only this frame's calls are returned.
        s_ran.Clear();
        m_host.run(1);
        return string.Join(" ", s_ran);
    }

    [Fact]
    public void tasks_run_by_order_slot_each_once_a_frame()
    {
        startGroup();
        task("a", 2);
        task("b", 0);
        task("c", 2);
        StMonoBehaviourTaskManager.addTaskHead(new GameObject("d").AddComponent<Task>(), 0);
        // addTaskHead puts d before b in order 0. Tail adds keep a before c in order 2.
        Assert.Equal("d b a c", frame());
        Assert.Equal("d b a c", frame());
    }

    [Fact]
    public void skip_bits_leave_out_their_orders_and_the_pause_all()
    {
        startGroup();
        task("a", 2);
        task("b", 0);
        task("c", 5);
        StMonoBehaviourTaskManager.setSkipUpdate("GameScene", 1 << 2);
        Assert.Equal("b c", frame());
        // PAUSE leaves out every order.
        StMonoBehaviourTaskManager.setSkipUpdate("GameScene", (int)StMonoBehaviourTaskManager.SKIP_UPDATE.PAUSE);
        Assert.Equal("", frame());
        StMonoBehaviourTaskManager.setSkipUpdate("GameScene", 0);
        Assert.Equal("b a c", frame());
    }

    [Fact]
    public void a_killed_task_leaves_its_order_destroyed_or_inactive_and_test_box_moves_until_b()
    {
        startGroup();
        Task a = task("a", 1), b = task("b", 1), c = task("c", 1);
        // A killed task runs exit in its slot on the next frame instead of its update, and is then
        // destroyed.
        b.kill();
        Assert.Equal("a exit b c", frame());
        // Unity's == reports a destroyed object as null.
        Assert.True(b == null);
        a.kill();
        // kill(false) deactivates the object instead of destroying it.
        c.kill(false);
        Assert.Equal("exit a exit c", frame());
        Assert.True(a == null);
        Assert.False(c.gameObject.activeSelf);
        Assert.Equal("", frame());

        TestBox box = new GameObject("TestBox").AddComponent<TestBox>();
        m_host.run(60);
        Assert.Equal(1.0f, box.transform.localPosition.x, 4);
        m_host.press(KeyCode.B);
        // B deactivates the box but does not destroy it.
        Assert.False(box.gameObject.activeSelf);
        Assert.True(box != null);
    }

    [Fact]
    public void removing_a_task_already_killed_leaves_the_others_of_its_order_running()
    {
        startGroup();
        task("a", 1);
        task("b", 1);
        Task c = task("c", 1);
        c.kill(false);
        Assert.Equal("a b exit c", frame());
        // Removing c, which is already killed, must not drop a or b from order 1.
        StMonoBehaviourTaskManager.removeTask(c);
        Assert.Equal("a b", frame());
    }
}

public class EncryptedCsvTests
{
    [Fact]
    public void a_table_reads_the_same_from_its_aes_encrypted_csv()
    {
        byte[] csv = File.ReadAllBytes(GameHost.dataFile("word.csv"));
        byte[] encrypted;
        using (Aes aes = Aes.Create())
        {
            // The key string's UTF-8 bytes must number 16, 24 or 32.
            aes.Key = Encoding.UTF8.GetBytes(LocalSaveEncrypt.sKy);
            // AES takes a 16-byte IV, so only the first 16 characters of sIV are used.
            aes.IV = Encoding.UTF8.GetBytes(LocalSaveEncrypt.sIV.Substring(0, 16));
            encrypted = aes.CreateEncryptor().TransformFinalBlock(csv, 0, csv.Length);
        }
        DB_Word plain = new DB_Word();
        plain.init(csv);
        DB_Word db = new DB_Word();
        // The flag decrypts the bytes before parsing. The count and row 1 must match the plain
        // read.
        db.init(encrypted, AesDecFlag: true);
        Assert.Equal(plain.getDataCount(), db.getDataCount());
        Assert.Equal(plain.getData(1).m_text, db.getData(1).m_text);
    }
}
