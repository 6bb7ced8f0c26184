using UnityEngine;
using Xunit;

public class ActionResultTests : GameTest
{
    // a fresh slot and the result of a run of stage 1-n (easy) with these figures
    private void result(int stage, bool clear, float time = 600, int combo = 0, int kills = 0, int spirits = 0, int continues = 0, int summons = 0)
    {
        GameSceneManager.AREA_ID = 1;
        GameSceneManager.STAGE_ID = stage;
        GameSceneManager.DIFFICULT = 0;
        GameSceneManager.CLEAR = clear;
        GameSceneManager.PLAY_TIME = time;
        GameSceneManager.COMBO_MAX_COUNT = combo;
        GameSceneManager.KILL_COUNT = kills;
        GameSceneManager.SPIRIT_COUNT = spirits;
        GameSceneManager.CONTINUE_COUNT = continues;
        GameSceneManager.SUMMON_COUNT = summons;
        GameSceneUIManager.saveResult();
        Assert.True(m_host.runUntil(LocalSaveManager.checkSaveLoadEnd, 60));
    }

    private static int[] missions(int stage)
    {
        return new[] { LocalSaveManager.getFlagMission(1, stage, 0, 0), LocalSaveManager.getFlagMission(1, stage, 0, 1), LocalSaveManager.getFlagMission(1, stage, 0, 2) };
    }

    [Fact]
    public void a_mission_is_met_by_the_rule_its_text_states_and_its_reward_is_paid_the_first_time_only()
    {
        startTitle();
        LocalSaveManager.initParam();
        GameSceneManager.SPIRIT_COUNT_TOTAL = 1000;
        // 1-1: within 5:00 (500), a combo of 30 (600), 300 spirits (800)
        result(1, true, time: 301, combo: 30, spirits: 299);
        Assert.Equal(new[] { 0, 1, 0 }, missions(1));
        Assert.Equal(1600, LocalSaveManager.getSpirit());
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
        result(2, true, time: 250, combo: 12, kills: 5, spirits: 400);
        Assert.Equal(new[] { 200, 12, 10, 500 }, new[] { LocalSaveManager.getRacordTime(1, 2, 0), LocalSaveManager.getRacordCombo(1, 2, 0), LocalSaveManager.getRacordKill(1, 2, 0), LocalSaveManager.getRacordSpirit(1, 2, 0) });
        result(2, true, time: 150);
        Assert.Equal(150, LocalSaveManager.getRacordTime(1, 2, 0));
    }
}
