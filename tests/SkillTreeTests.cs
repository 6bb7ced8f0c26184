using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class SkillTreeTests : GameTest
{
    // a slot that has cleared stage 1-1 and seen the how-to-play, with these spirits, continued
    // into the stage select and taken to the skill tree with Y
    private void enterSkillTree(int spirits, Action prepare = null)
    {
        startTitle();
        LocalSaveManager.initParam();
        LocalSaveManager.setFlagStageClear(1, 1, 0, 1);
        // Flag 801 marks the how-to-play as seen, so Y opens the skill tree instead of the
        // tutorial.
        LocalSaveManager.setFlag(801, 1);
        LocalSaveManager.addSpirit(spirits);
        if (prepare != null) prepare();
        save(0);
        startTitle();
        press(KeyCode.K, KeyCode.K, KeyCode.K);
        Assert.True(m_host.runUntil(() => logged("[scene] MenuScene"), 200));
        m_host.run(150);
        press(KeyCode.U);
        Assert.True(m_host.runUntil(() => logged("[scene] SkillTreeScene"), 100));
        m_host.run(60);
    }

    [Fact]
    public void opening_plays_the_unlock_of_a_newly_unlocked_skill_and_shows_the_spirits()
    {
        enterSkillTree(0, () =>
        {
            // Setting every lock flag of skill 42 unlocks it. The skill flag set next is cleared
            // to 0 once the unlock has played.
            foreach (int flag in DatabaseManager.getSkillParam(42).m_lockFlagList) LocalSaveManager.setFlag(flag, 1);
            LocalSaveManager.setFlagSkill(42, 11);
        });
        Assert.True(m_host.runUntil(() => LocalSaveManager.getFlagSkill(42) == 0, 600));
        Assert.True(m_host.runUntil(() => shown("SkillTreeCanvas/SkillWindow/Name") == DatabaseManager.getSkillDetail(42).m_name, 120));
        Assert.True(logged("[SE] 31"));
        Assert.Equal("0000000", shown("SkillTreeCanvas/SpiritCount/Num"));
        Assert.Equal(DatabaseManager.getGuidance(41), guidance());
    }

    [Fact]
    public void a_skill_levels_up_for_its_cost_until_max_and_a_locked_or_unaffordable_one_refuses()
    {
        enterSkillTree(2000);
        int m = mark();
        // Down selects skill 1, at level 1 with 500 to the next level.
        press(KeyCode.DownArrow);
        Assert.True(loggedSince(m, "[SE] 5"));
        Assert.Equal(DatabaseManager.getSkillDetail(1).m_name, shown("SkillTreeCanvas/SkillWindow/Name"));
        Assert.Equal(DatabaseManager.getWord(61) + " → " + DatabaseManager.getWord(62), shown("SkillTreeCanvas/SkillWindow/Lv"));
        Assert.Equal("500", shown("SkillTreeCanvas/SkillWindow/SpiritNum"));

        // Two levels cost 500 then 1200, so 2000 leaves 300. Level 3 is the top, so no cost shows.
        press(KeyCode.K, KeyCode.K);
        Assert.Equal(3, LocalSaveManager.getFlag(301));
        Assert.Equal(300, LocalSaveManager.getSpirit());
        Assert.True(loggedSince(m, "[Voice] 52") && loggedSince(m, "[Voice] 53") && loggedSince(m, "[SE] 31"));
        Assert.Equal(DatabaseManager.getWord(63), shown("SkillTreeCanvas/SkillWindow/Lv"));
        Assert.Null(shown("SkillTreeCanvas/SkillWindow/SpiritNum"));

        // Two Rights reach skill 3 at level 0, and its next level costs the last 300.
        press(KeyCode.RightArrow, KeyCode.RightArrow);
        Assert.Equal(DatabaseManager.getWord(60) + " → " + DatabaseManager.getWord(61), shown("SkillTreeCanvas/SkillWindow/Lv"));
        press(KeyCode.K);
        Assert.Equal(1, LocalSaveManager.getSkillLv(3));
        Assert.True(loggedSince(m, "[Voice] 51"));

        m = mark();
        // With no spirits left, both skill 3's next level and skill 9 refuse with SE 3 and change
        // nothing.
        press(KeyCode.K, KeyCode.DownArrow, KeyCode.K);
        Assert.Equal(2, m_host.m_log.Skip(m).Count(l => l.EndsWith("[SE] 3")));
        Assert.Equal(0, LocalSaveManager.getSpirit());
        Assert.Equal(0, LocalSaveManager.getSkillLv(9));

        GameObject map = GameObject.Find("MAP");
        // N (ZL) zooms the map out to half size.
        press(KeyCode.N);
        m_host.run(60);
        Assert.Equal(0.5f, map.transform.localScale.x, 3);
    }

    [Fact]
    public void x_opens_the_reset_window_minus_resets_the_levels_and_refunds_and_b_cancels()
    {
        enterSkillTree(1000);
        // Down and K buy skill 1's level 2 for 500 of the 1000. X opens the reset window.
        press(KeyCode.DownArrow, KeyCode.K, KeyCode.I);
        Assert.Equal(DatabaseManager.getSentence(15), shown("SkillTreeCanvas/ResetWindow/Text"));
        Assert.Equal(DatabaseManager.getGuidance(42), guidance());
        int m = mark();
        // Escape is minus: it resets skill 1 to level 1 and refunds the 500.
        press(KeyCode.Escape);
        Assert.True(loggedSince(m, "[SE] 67"));
        Assert.Null(shown("SkillTreeCanvas/ResetWindow/Text"));
        Assert.Equal(1, LocalSaveManager.getSkillLv(1));
        Assert.Equal(1000, LocalSaveManager.getSpirit());

        // Buying again and cancelling with B leaves level 2 and 500 spirits.
        press(KeyCode.K, KeyCode.I, KeyCode.J);
        Assert.Null(shown("SkillTreeCanvas/ResetWindow/Text"));
        Assert.Equal(2, LocalSaveManager.getSkillLv(1));
        Assert.Equal(500, LocalSaveManager.getSpirit());
    }

    [Fact]
    public void b_goes_to_the_menu_and_the_slot_file_holds_the_new_levels_and_spirits_without_new_marks()
    {
        // Skill 3 starts with a new mark, and the purchase takes 500 of the 600.
        enterSkillTree(600, () => LocalSaveManager.setFlagSkillNew(3, 1));
        press(KeyCode.DownArrow, KeyCode.K);
        int m = mark();
        press(KeyCode.J);
        Assert.True(loggedSince(m, "[SE] 2"));
        Assert.True(m_host.runUntil(() => loggedSince(m, "[scene] MenuScene"), 100));
        m_host.run(5);

        // A fresh SaveData loaded from the file shows that B wrote the slot: level 2, 100 spirits
        // and the mark cleared.
        LocalSaveManager.SAVE_DATA = new SaveData();
        LocalSaveManager.loadData(0);
        m_host.runUntil(LocalSaveManager.checkSaveLoadEnd, 60);
        Assert.Equal(2, LocalSaveManager.getSkillLv(1));
        Assert.Equal(100, LocalSaveManager.getSpirit());
        Assert.Equal(0, LocalSaveManager.getFlagSkillNew(3));
    }
}
