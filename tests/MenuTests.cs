/*
 * Checks the menu reached from the title. This covers the stage select with its stage, area and
 * difficulty changes, the keys that leave it for other scenes, and, with the host's
 * m_firstStageSelect set, a different select screen and its option panel. openMenu saves slot 0
 * with 1-1 cleared plus whatever prepare adds, restarts the title and continues into MenuScene, so
 * each test begins from a known save. reaches waits for a scene log line, because most keys end by
 * changing scene.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    // continues slot 1, which cleared 1-1 (easy) and what prepare adds, from the title into MenuScene
    private void openMenu(Action prepare = null)
    {
        startTitle();
        // initParam resets the data before the clear flag and prepare are applied. save(0) writes
        // it, and the second startTitle restarts so that continuing loads it.
        LocalSaveManager.initParam();
        LocalSaveManager.setFlagStageClear(1, 1, 0, 1);
        prepare?.Invoke();
        save(0);
        startTitle();
        press(KeyCode.K, KeyCode.K, KeyCode.K);
        Assert.True(m_host.runUntil(() => logged("[scene] MenuScene"), 120));
        m_host.run(150);
    }

    private bool reaches(string scene)
    {
        // Waits up to 200 frames, matching the scene name anywhere in a log line.
        return m_host.runUntil(() => m_host.m_log.Any(l => l.Contains("[scene] " + scene)), 200);
    }

    private const string WINDOW = "SSelectCanvas/RecordWindow";

    [Fact]
    public void a_cleared_slot_opens_the_stage_select_on_its_stage_with_spirits_items_and_guidance()
    {
        openMenu(() => LocalSaveManager.setSpirit(1234));
        // 1234 spirits are shown padded to seven digits.
        Assert.Equal("0001234", shown("SSelectCanvas/Spirit"));
        Assert.Equal("Ueda Stage 1", shown("SSelectCanvas/StageName"));
        Assert.Contains("Difficulty", shown("CommonSystem/CommonCanvas/Guidance"));
        // No area's last stage is cleared, so the guidance has no Area entry.
        Assert.DoesNotContain("Area", shown("CommonSystem/CommonCanvas/Guidance"));
        Assert.Equal("1/1", shown("SSelectCanvas/ItemWindow/Scrolls"));
        Assert.Equal("Clear within 5 min", shown(WINDOW + "0/Scroll/Mission1"));
        Assert.Equal("500 spirits", shown(WINDOW + "0/Scroll/Reward1"));
    }

    [Fact]
    public void left_right_move_among_the_stages_a_clear_on_any_difficulty_unlocked_and_r_needs_a_later_area()
    {
        // Clearing 1-2 on difficulty 2 is enough to open 1-3. Left from stage 1 wraps to it.
        openMenu(() => LocalSaveManager.setFlagStageClear(1, 2, 2, 1));
        int m = mark();
        press(KeyCode.RightArrow);
        Assert.True(loggedSince(m, "[SE] 5"));
        Assert.Equal("Ueda Stage 2", shown("SSelectCanvas/StageName"));
        press(KeyCode.LeftArrow, KeyCode.LeftArrow);
        Assert.Equal("Ueda Stage 3", shown("SSelectCanvas/StageName"));
        // R changes nothing, because no later area is open.
        press(KeyCode.P);
        m_host.run(120);
        Assert.Equal("Ueda Stage 3", shown("SSelectCanvas/StageName"));
    }

    [Fact]
    public void l_r_change_the_area_once_its_last_stage_is_cleared_and_the_guidance_shows_them()
    {
        // Clearing 1-4 opens area 2. While R moves there, no stage name is shown until the
        // 120-frame change ends.
        openMenu(() => LocalSaveManager.setFlagStageClear(1, 4, 1, 1));
        Assert.Contains("Area", shown("CommonSystem/CommonCanvas/Guidance"));
        press(KeyCode.RightArrow, KeyCode.P);
        Assert.Null(shown("SSelectCanvas/StageName"));
        m_host.run(120);
        Assert.Equal("Kiso Valley Stage 1", shown("SSelectCanvas/StageName"));
        Assert.Equal("2/2", shown("SSelectCanvas/ItemWindow/Letters"));
        press(KeyCode.O);
        m_host.run(120);
        Assert.Equal("Ueda Stage 1", shown("SSelectCanvas/StageName"));
    }

    [Fact]
    public void zl_zr_change_the_difficulty_and_show_its_record_window_and_the_harder_ones()
    {
        openMenu(() =>
        {
            LocalSaveManager.setRacordTime(1, 1, 1, 125);
            LocalSaveManager.setRacordCombo(1, 1, 1, 42);
            LocalSaveManager.setFlagMission(1, 1, 1, 2, 1);
        });
        Assert.Equal("Easy", shown(WINDOW + "0/Scroll/Difficulty"));
        // 125 seconds are shown as 2:05.
        Assert.Equal("2:05", shown(WINDOW + "1/Scroll/Time"));
        Assert.Equal("42", shown(WINDOW + "1/Scroll/Combo"));
        Assert.True(GameObject.Find(WINDOW + "1/Scroll/Clear3").GetComponent<UnityEngine.UI.Image>().enabled);
        // Mission index 2 lights Clear3, not Clear2.
        Assert.False(GameObject.Find(WINDOW + "1/Scroll/Clear2").GetComponent<UnityEngine.UI.Image>().enabled);

        // ZR steps Easy to Normal to Hard, and a third ZR wraps to Easy. ZL from Easy goes back to
        // Hard.
        press(KeyCode.M);
        m_host.run(60);
        Assert.Null(shown(WINDOW + "0/Scroll/Difficulty"));
        Assert.Equal("Normal", shown(WINDOW + "1/Scroll/Difficulty"));
        press(KeyCode.M);
        m_host.run(60);
        Assert.Null(shown(WINDOW + "1/Scroll/Difficulty"));
        Assert.Equal("Clear within 3:30", shown(WINDOW + "2/Scroll/Mission1"));
        press(KeyCode.M);
        Assert.Equal("Easy", shown(WINDOW + "0/Scroll/Difficulty"));
        press(KeyCode.N);
        m_host.run(60);
        Assert.Null(shown(WINDOW + "0/Scroll/Difficulty"));
        Assert.Equal("Hard", shown(WINDOW + "2/Scroll/Difficulty"));
    }

    [Fact]
    public void a_keeps_the_stage_and_difficulty_in_the_save_and_starts_the_action_scene()
    {
        openMenu();
        // Right picks stage 2, ZR picks difficulty 1 and A starts. Both the scene statics and the
        // save's select fields hold 1, 2, 1.
        press(KeyCode.RightArrow, KeyCode.M, KeyCode.K);
        Assert.True(reaches("ActionScene"));
        Assert.Equal(new[] { 1, 2, 1 }, new[] { GameSceneManager.AREA_ID, GameSceneManager.STAGE_ID, GameSceneManager.DIFFICULT });
        Assert.Equal(new[] { 1, 2, 1 }, new[] { LocalSaveManager.SAVE_DATA.m_selectAreaID, LocalSaveManager.SAVE_DATA.m_selectStageID, LocalSaveManager.SAVE_DATA.m_selectDiffcultID });
    }

    [Fact]
    public void b_goes_back_to_the_title()
    {
        openMenu();
        int m = mark();
        press(KeyCode.J);
        Assert.True(loggedSince(m, "[SE] 2"));
        Assert.True(reaches("TitleScene"));
    }

    [Fact]
    public void y_opens_the_tutorial_the_first_time_and_the_skill_tree_after()
    {
        openMenu();
        press(KeyCode.U);
        Assert.True(reaches("TutorialScene"));
        Assert.Equal(11, TutorialSceneManager.TUTORIAL_EVENT_ID);
        Assert.Equal(1, LocalSaveManager.getFlag(801));

        // The first visit set flag 801. Setting it before the menu opens sends Y to the skill tree
        // instead.
        openMenu(() => LocalSaveManager.setFlag(801, 1));
        press(KeyCode.U);
        Assert.True(reaches("SkillTreeScene"));
    }

    [Fact]
    public void the_first_select_moves_stage_and_area_and_a_starts_only_a_stage_it_has()
    {
        // m_firstStageSelect makes the host open the other stage select, whose area names are
        // shown in Japanese.
        m_host.m_firstStageSelect = true;
        openMenu();
        Assert.Equal("エリア1", shown("StageSelectCanvas/StageView/AreaName"));
        press(KeyCode.O);
        m_host.run(120);
        Assert.Equal("エリア5", shown("StageSelectCanvas/StageView/AreaName"));
        // In area 5, A starts nothing at first. One Left picks stage 4, which A then starts.
        press(KeyCode.K);
        m_host.run(60);
        Assert.False(m_host.m_log.Any(l => l.Contains("[scene] ActionScene")));
        press(KeyCode.LeftArrow, KeyCode.K);
        Assert.True(reaches("ActionScene"));
        Assert.Equal(new[] { 5, 4 }, new[] { GameSceneManager.AREA_ID, GameSceneManager.STAGE_ID });
    }

    [Fact]
    public void the_first_select_y_opens_the_skill_tree_and_b_the_title()
    {
        m_host.m_firstStageSelect = true;
        openMenu();
        press(KeyCode.U);
        Assert.True(reaches("SkillTreeScene"));

        openMenu();
        press(KeyCode.J);
        Assert.True(reaches("TitleScene"));
    }

    [Fact]
    public void x_opens_the_option_panel_of_screen_size_quality_and_se_test_and_b_or_its_last_row_leave_it()
    {
        m_host.m_firstStageSelect = true;
        openMenu();
        // Before the panel opens the width is 1920. Left on the first row sets 1280, Down then
        // Right sets quality 0, and Right on the SE row shows SE:001, which A plays.
        Assert.Equal(1920, Screen.width);
        press(KeyCode.I);
        m_host.run(180);
        Assert.True(GameObject.Find("StageSelectCanvas") == null);
        press(KeyCode.LeftArrow);
        Assert.Equal(1280, Screen.width);
        press(KeyCode.DownArrow, KeyCode.RightArrow);
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        press(KeyCode.DownArrow, KeyCode.RightArrow);
        Assert.Equal("SE:001", shown("MenuOptionCanvas/SE"));
        int m = mark();
        press(KeyCode.K);
        Assert.True(loggedSince(m, "[SE] 1"));

        // B closes the panel back to the stage select. After reopening, Up wraps to the last row,
        // where A also closes it.
        press(KeyCode.J);
        m_host.run(60);
        Assert.True(GameObject.Find("MenuOptionCanvas") == null);
        Assert.Equal("エリア1", shown("StageSelectCanvas/StageView/AreaName"));
        press(KeyCode.I);
        m_host.run(180);
        press(KeyCode.UpArrow, KeyCode.K);
        m_host.run(60);
        Assert.True(GameObject.Find("MenuOptionCanvas") == null);
    }
}
