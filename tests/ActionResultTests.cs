/*
 * Checks the result screen and what the save keeps: a full stage clear from title to stage select,
 * a stage started from asset bundles, and direct calls of saveResult for missions, rewards, a
 * retire and best records. result writes a run's figures into GameSceneManager statics, calls
 * saveResult and waits for the save to end. missions reads back the three mission flags of stage
 * 1-n.
 */
using UnityEngine;
using Xunit;

public class ActionResultTests : GameTest
{
    // the result of a run of stage 1-n (easy) with these figures, written to the slot
    private void result(int stage, bool clear, float time = 600, int combo = 0, int kills = 0, int spirits = 0, int continues = 0, int summons = 0)
    {
        GameSceneManager.AREA_ID = 1;
        GameSceneManager.STAGE_ID = stage;
        // DIFFICULT 0 is the easy level the records and flags below are read at.
        GameSceneManager.DIFFICULT = 0;
        GameSceneManager.CLEAR = clear;
        GameSceneManager.PLAY_TIME = time;
        GameSceneManager.COMBO_MAX_COUNT = combo;
        GameSceneManager.KILL_COUNT = kills;
        GameSceneManager.SPIRIT_COUNT = spirits;
        GameSceneManager.CONTINUE_COUNT = continues;
        GameSceneManager.SUMMON_COUNT = summons;
        GameSceneUIManager.saveResult();
        // Up to 60 frames for the save to finish before the checks read it.
        Assert.True(m_host.runUntil(LocalSaveManager.checkSaveLoadEnd, 60));
    }

    private static int[] missions(int stage)
    {
        return new[] { LocalSaveManager.getFlagMission(1, stage, 0, 0), LocalSaveManager.getFlagMission(1, stage, 0, 1), LocalSaveManager.getFlagMission(1, stage, 0, 2) };
    }

    private const string RESULT = "GameSceneUICanvas/ResultMenu/";

    [Fact]
    public void a_clear_shows_the_run_on_the_result_saves_it_and_a_leaves_for_the_stage_select_with_the_next_stage_open()
    {
        startTitle();
        // Slot 0 is set active, with a starting purse of 1000 spirits.
        LocalSaveManager.SAVE_FILE_ACTIVE_NUM = 0;
        LocalSaveManager.setSpirit(1000);
        CommonSystem.changeScene("ActionScene");
        Assert.True(m_host.runUntil(() => logged("[scene] ActionScene"), 120));
        // Each round waits up to 60 frames for EVENT to fall, and presses K when it has not. There
        // are at most 20 rounds.
        for (int i = 0; i < 20 && !m_host.runUntil(() => !GameSceneManager.EVENT, 60); i++) m_host.press(KeyCode.K);
        // Saizo walks to the stage's goal: its line, then END_STAGE_CLEAR clears the stage
        for (int i = 0; i < 900 && !GameSceneManager.EVENT; i++) m_host.run(1, KeyCode.D);
        // These figures are added while the goal event runs, so the result shows them.
        GameSceneManager.spiritAdd(300);
        GameSceneManager.comboAdd(30);
        GameSceneManager.killCountAdd(5);
        Assert.True(m_host.runUntil(() => shown("TalkWindow/Window/Text") == "The way ahead is clear. On to the castle!", 300));
        m_host.run(10);
        press(KeyCode.K);
        Assert.True(m_host.runUntil(() => shown("GameSceneUICanvas/AnnounceClear/Title") == "Stage Clear", 200));
        Assert.True(m_host.runUntil(() => shown(RESULT + "Title") == "Results", 300));
        Assert.Equal(new[] { "0:08", "5", "30", "300" }, new[] { shown(RESULT + "Time/Value"), shown(RESULT + "Kill/Value"), shown(RESULT + "Combo/Value"), shown(RESULT + "Spirit/Value") });
        m_host.run(120);
        press(KeyCode.K);
        Assert.True(m_host.runUntil(() => logged("[scene] MenuScene"), 200));

        // A fresh SaveData, then a load of slot 0, so the checks read what was written to storage.
        LocalSaveManager.SAVE_DATA = new SaveData();
        LocalSaveManager.loadData(0);
        Assert.True(m_host.runUntil(LocalSaveManager.checkSaveLoadEnd, 60));
        Assert.Equal(1, LocalSaveManager.getFlagStageClear(1, 1, 0));
        Assert.Equal(new[] { 8, 30, 5, 300 }, new[] { LocalSaveManager.getRacordTime(1, 1, 0), LocalSaveManager.getRacordCombo(1, 1, 0), LocalSaveManager.getRacordKill(1, 1, 0), LocalSaveManager.getRacordSpirit(1, 1, 0) });
        Assert.Equal(new[] { 1, 1, 1 }, missions(1));
        // The 1000 at start, plus the run's 300 spirits, plus the three mission rewards 500, 600
        // and 800.
        Assert.Equal(1000 + 300 + 500 + 600 + 800, LocalSaveManager.getSpirit());
        m_host.run(150);
        press(KeyCode.RightArrow);
        // One step right moves the stage select to stage 2, opened by this clear.
        Assert.Equal("Ueda Stage 2", shown("SSelectCanvas/StageName"));
    }

    [Fact]
    public void the_stage_started_through_the_asset_bundles_plays_its_talk_and_hands_saizo_the_attack_params()
    {
        // The flag is reset in finally, so a failed assertion leaves later tests loading without
        // bundles.
        ActionBundles.LOAD_ASSET_BUNDLE = true;
        try
        {
            startTitle();
            CommonSystem.changeScene("ActionScene");
            Assert.True(m_host.runUntil(() => shown("ActionSceneUICamera(Clone)/GameSceneUICanvas2/TalkWindow/Window/Text") == "The castle town is overrun with beasts.", 600));
            Assert.True(logged("[BGM] 2"));
            Assert.Equal(ActionScene.m_paramManager, GameSceneManager.m_paramManager);
            for (int i = 0; i < 20 && !m_host.runUntil(() => !GameSceneManager.EVENT, 60); i++) m_host.press(KeyCode.K);
            Assert.Equal("Stage01_01_Placement(Clone)", GameSceneManager.m_player.transform.parent.name);
            press(KeyCode.U);
            m_host.run(20);
            // The attack collision's private m_param is read by reflection, and the search
            // includes inactive children.
            AttackParam param = (AttackParam)typeof(AttackCollision).GetField("m_param", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(GameSceneManager.m_player.GetComponentInChildren<PSaizoAttackCollision>(true));
            Assert.Equal(ActionScene.m_paramManager.m_listAttackParam[0].m_pow, param.m_damage);
        }
        finally
        {
            ActionBundles.LOAD_ASSET_BUNDLE = false;
        }
    }

    [Fact]
    public void a_mission_is_met_by_the_rule_its_text_states_and_its_reward_is_paid_the_first_time_only()
    {
        startTitle();
        LocalSaveManager.initParam();
        // The spirit total saved with the result.
        GameSceneManager.SPIRIT_COUNT_TOTAL = 1000;
        // 1-1: within 5:00 (500), a combo of 30 (600), 300 spirits (800)
        result(1, true, time: 301, combo: 30, spirits: 299);
        Assert.Equal(new[] { 0, 1, 0 }, missions(1));
        Assert.Equal(1600, LocalSaveManager.getSpirit());
        // 300.9 s counts as within 5:00. 2900 is 1000 + 500 + 600 + 800: the combo's 600 is not
        // paid again.
        result(1, true, time: 300.9f, combo: 30, spirits: 300);
        Assert.Equal(new[] { 1, 1, 1 }, missions(1));
        Assert.Equal(2900, LocalSaveManager.getSpirit());

        // 1-2: 20 kills, no continue; 1-3: no summon; 1-4: at least 2 summons
        result(2, true, kills: 20, continues: 1);
        Assert.Equal(new[] { 0, 1, 0 }, missions(2));
        result(3, true, summons: 1);
        Assert.Equal(0, missions(3)[2]);
        result(4, true, summons: 2);
        Assert.Equal(1, missions(4)[2]);

        // a retire keeps the spirits and nothing else
        GameSceneManager.SPIRIT_COUNT_TOTAL = 50;
        GameSceneManager.ITEM_FLAG_LIST.Add(851);
        result(1, false, kills: 99);
        Assert.Equal(50, LocalSaveManager.getSpirit());
        Assert.Equal(0, LocalSaveManager.getRacordKill(1, 1, 0));
        Assert.Equal(0, LocalSaveManager.getFlag(851));
    }

    [Fact]
    public void only_records_better_than_the_saved_ones_are_kept()
    {
        startTitle();
        LocalSaveManager.initParam();
        result(2, true, time: 200, combo: 10, kills: 10, spirits: 500);
        // A slower time and fewer kills and spirits leave those best records as they were. Only
        // the combo of 12 beats the saved 10.
        result(2, true, time: 250, combo: 12, kills: 5, spirits: 400);
        Assert.Equal(new[] { 200, 12, 10, 500 }, new[] { LocalSaveManager.getRacordTime(1, 2, 0), LocalSaveManager.getRacordCombo(1, 2, 0), LocalSaveManager.getRacordKill(1, 2, 0), LocalSaveManager.getRacordSpirit(1, 2, 0) });
        // A faster time alone replaces the time record.
        result(2, true, time: 150);
        Assert.Equal(150, LocalSaveManager.getRacordTime(1, 2, 0));
    }
}
