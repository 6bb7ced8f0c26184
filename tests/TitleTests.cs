using System.IO;
using UnityEngine;
using Xunit;

public class TitleTests : GameTest
{
    [Fact]
    public void start_makes_the_system_save_then_reads_it_and_the_slots_and_opens_the_title()
    {
        startTitle();
        // The first start writes the system file with its defaults: BGM 5, vibration on and slot 1
        // empty.
        Assert.True(File.Exists("SaveData/saveSys"));
        Assert.Equal(5, StSoundManager.getVolumeIntBgm());
        Assert.Equal(1, Talvenor.StPadController.m_vibrationEnable);
        Assert.True(GameObject.Find("TitleCanvas") != null);
        press(KeyCode.K);
        Assert.Equal("--------", shown("SaveDataCanvas/Record1/Date"));

        LocalSaveManager.SAVE_DATA_SYSTEM.m_volumeBgm = 8;
        save(-1);
        // initParam and save give slot 0 a date, so the next title sees a used slot.
        LocalSaveManager.initParam();
        save(0);

        startTitle();
        Assert.Equal(8, StSoundManager.getVolumeIntBgm());
        Assert.True(logged("[Voice] 56"));
        press(KeyCode.K);
        // getDateLong is yyyyMMddHHmmss, and dropping six digits leaves the date: 20260307090504
        // gives 20260307, shown as 2026/03/07.
        Assert.Equal(LocalSaveManager.getDateLong() / 1000000, long.Parse(shown("SaveDataCanvas/Record1/Date").Replace("/", "")));
    }

    [Fact]
    public void the_slot_menu_moves_deletes_a_used_slot_refuses_an_empty_one_and_starts_a_cleared_one_in_the_menu()
    {
        startTitle();
        LocalSaveManager.initParam();
        LocalSaveManager.setFlagStageClear(1, 1, 0, 1);
        save(0);
        LocalSaveManager.initParam();
        save(1);

        startTitle();
        press(KeyCode.K);
        int m = mark();
        // Down moves to slot 2, which holds a save and can be deleted.
        press(KeyCode.DownArrow);
        Assert.True(loggedSince(m, "[SE] 5"));

        press(KeyCode.I);
        Assert.Equal(DatabaseManager.getSentence(SENTENCE_PHRASE_DATA.SAVE_DATA_WIN_DELETE_CONFIRM + 1), shown("SaveDataCanvas/ConfirmWindow/Text"));
        press(KeyCode.K);
        m_host.run(5);
        // Deleting empties both the shown row and the file, which then loads with date 0.
        Assert.Equal("--------", shown("SaveDataCanvas/Record2/Date"));
        LocalSaveManager.loadData(1);
        m_host.runUntil(LocalSaveManager.checkSaveLoadEnd, 60);
        Assert.Equal(0, LocalSaveManager.SAVE_DATA.m_saveDate);

        m = mark();
        // Slot 3 was never written, so X refuses it with SE 3 and opens no window.
        press(KeyCode.DownArrow, KeyCode.I);
        Assert.True(loggedSince(m, "[SE] 3"));
        Assert.Null(shown("SaveDataCanvas/ConfirmWindow/Text"));

        // Back on slot 1, K asks to load and the second K enters the menu, since 1-1 is cleared.
        press(KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.K);
        Assert.Equal(DatabaseManager.getSentence(SENTENCE_PHRASE_DATA.SAVE_DATA_WIN_LOAD_CONFIRM), shown("SaveDataCanvas/ConfirmWindow/Text"));
        press(KeyCode.K);
        Assert.True(m_host.runUntil(() => logged("[scene] MenuScene"), 120));
    }

    [Fact]
    public void a_new_game_on_an_empty_slot_starts_the_opening_and_b_goes_back_to_the_title()
    {
        startTitle();
        // J closes the slot list and returns to the title.
        press(KeyCode.K, KeyCode.J);
        Assert.Null(shown("SaveDataCanvas/Record1/Date"));
        Assert.True(GameObject.Find("TitleCanvas") != null);

        press(KeyCode.U, KeyCode.K, KeyCode.K);
        // The opening is tutorial event 10 and sets flag 501.
        Assert.True(m_host.runUntil(() => logged("[scene] TutorialScene"), 120));
        Assert.Equal(10, TutorialSceneManager.TUTORIAL_EVENT_ID);
        Assert.Equal(1, LocalSaveManager.getFlag(501));
    }

    [Fact]
    public void b_on_the_title_asks_to_quit_b_cancels_and_a_quits()
    {
        startTitle();
        // The first B asks to quit, the second cancels, the third asks again and K confirms.
        press(KeyCode.J);
        Assert.True(GameObject.Find("GameEndCanvas") != null);
        Assert.True(GameObject.Find("Guidance") != null);
        press(KeyCode.J);
        Assert.True(GameObject.Find("GameEndCanvas") == null);
        Assert.True(GameObject.Find("Guidance") == null);
        press(KeyCode.J);
        Assert.False(Engine.QuitRequested);
        m_host.press(KeyCode.K);
        Assert.True(Engine.QuitRequested);
    }
}

public class TitleOptionTests : GameTest
{
    [Fact]
    public void the_options_change_the_bgm_volume_vibration_and_screen_save_them_and_the_next_start_reads_them()
    {
        startTitle();
        // Each Right raises the BGM one step, from 5 to 7, which plays at 7/12 of full volume.
        press(KeyCode.K, KeyCode.U, KeyCode.RightArrow, KeyCode.RightArrow);
        Assert.Equal("7", shown("OptionCanvas/BgmValue"));
        Assert.Equal(7 / 12f, GameObject.Find("BGM").GetComponent<AudioSource>().volume, 3);

        // Three Downs reach vibration and two Lefts turn it off. The next row sets the screen to
        // 1280 wide.
        press(KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.LeftArrow);
        Assert.Equal(DatabaseManager.getWord(131), shown("OptionCanvas/VibrationValue"));
        press(KeyCode.DownArrow, KeyCode.LeftArrow);
        Assert.Equal(DatabaseManager.getWord(135), shown("OptionCanvas/ScreenValue"));
        Assert.Equal(1280, Screen.width);
        // B closes the options back to the slot list. The settings are written, since the next
        // start reads them.
        press(KeyCode.J);
        Assert.Null(shown("OptionCanvas/BgmValue"));
        Assert.Equal("--------", shown("SaveDataCanvas/Record1/Date"));

        startTitle();
        Assert.Equal(7, StSoundManager.getVolumeIntBgm());
        Assert.Equal(0, Talvenor.StPadController.m_vibrationEnable);
        Assert.Equal(0, LocalSaveManager.SAVE_DATA_SYSTEM.m_screenResolution);
    }

    [Fact]
    public void the_sound_test_picks_a_row_changes_its_number_plays_it_and_y_stops_the_bgm()
    {
        m_host.start();
        m_host.run(5);
        TitleSceneManager title = Object.FindObjectsOfType<TitleSceneManager>()[0];
        // The sound test is taken from the title's private field and switched on directly.
        DebugSoundTest test = (DebugSoundTest)typeof(TitleSceneManager).GetField("m_debugSoundTest", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(title);
        test.gameObject.SetActive(true);

        // Two Rights set BGM 2, K plays it and Y stops it.
        m_host.press(KeyCode.RightArrow);
        m_host.press(KeyCode.RightArrow);
        m_host.press(KeyCode.K);
        m_host.run(1);
        Assert.Equal("002", shown("DebugSoundTest/Bgm/Num"));
        Assert.True(logged("[BGM] 2"));
        m_host.press(KeyCode.U);
        Assert.False(GameObject.Find("BGM").GetComponent<AudioSource>().isPlaying);

        m_host.press(KeyCode.DownArrow);
        // One Left on the SE row shows 099.
        m_host.press(KeyCode.LeftArrow);
        m_host.press(KeyCode.K);
        m_host.run(1);
        Assert.Equal("099", shown("DebugSoundTest/Se/Num"));
        Assert.True(logged("[SE] 99"));

        m_host.press(KeyCode.UpArrow);
        m_host.press(KeyCode.UpArrow);
        // L held with Right in one frame sets the voice to 100.
        m_host.run(1, KeyCode.O, KeyCode.RightArrow);
        m_host.run(1);
        m_host.press(KeyCode.K);
        m_host.run(1);
        Assert.Equal("0100", shown("DebugSoundTest/Voice/Num"));
        Assert.True(logged("[Voice] 100"));
    }

    [Fact]
    public void a_bgm_stopped_with_a_four_second_fade_is_at_three_quarters_after_one_second()
    {
        startTitle();
        AudioSource bgm = GameObject.Find("BGM").GetComponent<AudioSource>();
        float volume = bgm.volume;
        StSoundManager.stopBgm(4f);
        // 60 frames is one second of a four-second fade, so 1 - 1/4 leaves three quarters of the
        // volume.
        m_host.run(60);
        Assert.Equal(volume * 0.75f, bgm.volume, 2);
        // 200 more frames pass the end of the fade, so the source has stopped.
        m_host.run(200);
        Assert.False(bgm.isPlaying);
    }
}

public class TitleRuleTests
{
    [Fact]
    public void a_slot_date_shows_as_date_and_time_or_dashes_when_empty()
    {
        Engine.Reset();
        TitleSaveDataWindow window = new GameObject("Record").AddComponent<TitleSaveDataWindow>();
        UnityEngine.UI.Text date = new GameObject("Date").AddComponent<UnityEngine.UI.Text>();
        UnityEngine.UI.Text time = new GameObject("Time").AddComponent<UnityEngine.UI.Text>();
        Loader.set(window, "m_textDate", date);
        Loader.set(window, "m_textTime", time);

        // The long value splits as yyyyMMddHHmmss into the date and time texts. 0 means no save
        // and shows dashes.
        window.setDate(20260307090504L);
        Assert.Equal("2026/03/07", date.text);
        Assert.Equal("09:05:04", time.text);
        window.setDate(0);
        Assert.Equal("--------", date.text);
        Assert.Equal("--------", time.text);
    }

    [Fact]
    public void the_title_call_is_a_voice_of_a_character_open_in_a_used_slot_and_the_all_call_needs_eleven()
    {
        Engine.Reset();
        TitleSceneManager title = new GameObject("Title").AddComponent<TitleSceneManager>();
        SaveData[] slots = { new SaveData(), new SaveData(), new SaveData() };
        Loader.set(title, "m_saveData", slots);
        Assert.Equal(0, title.getTitleCallVoiceID());

        // Flag 503 counts only in a used slot: slot 1 has date 0, while slot 3 has date 1.
        slots[0].m_flag[503] = 1;
        Assert.Equal(0, title.getTitleCallVoiceID());
        slots[2].m_saveDate = 1;
        slots[2].m_flag[503] = 1;
        Assert.Equal(225, title.getTitleCallVoiceID());

        // With all eleven flags 501 to 511 set, the all call, voice 60, can come. It isn't picked
        // every time, so the test tries up to 300 times.
        for (int i = 501; i <= 511; i++) slots[2].m_flag[i] = 1;
        bool all = false;
        for (int i = 0; i < 300 && !all; i++) all = title.getTitleCallVoiceID() == 60;
        Assert.True(all);
    }
}
