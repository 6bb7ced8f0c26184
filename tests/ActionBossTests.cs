using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ActionBossTests : GameTest
{
    private static BossBase boss { get { return ActionBosses.m_boss; } }
    private static PSaizo saizo { get { return ActionScene.m_saizo.GetComponent<PSaizo>(); } }

    // into a boss stage (a slot that has cleared 1-1), through the start talk, then Saizo (set
    // near the corridor's end) walks into the arena until the fight starts: the HP bar shows
    private void startBoss(int area, int stage)
    {
        startTitle();
        LocalSaveManager.setFlagStageClear(1, 1, 0, 1);
        GameSceneManager.AREA_ID = area;
        GameSceneManager.STAGE_ID = stage;
        CommonSystem.changeScene("ActionScene");
        Assert.True(m_host.runUntil(() => boss != null, 120), "start");
        for (int i = 0; i < 20 && !m_host.runUntil(() => !GameSceneManager.EVENT, 60); i++) m_host.press(KeyCode.K);
        saizo.transform.position = new Vector3(-16f, 0.05f, 0f);
        for (int i = 0; i < 300 && !GameSceneManager.EVENT; i++) m_host.run(1, KeyCode.D);
        Assert.True(GameSceneManager.EVENT && m_host.runUntil(() => !GameSceneManager.EVENT, 120), "fight");
        Assert.True(m_host.runUntil(() => GameObject.Find("GameSceneUICanvas/EnemyParam") != null, 60), "bar");
    }

    // a boss stage from the start to the result: the boss attacks Saizo (who walks up to it);
    // his sword, from its inner side whenever it stands still in the front line (in the air too),
    // weakens it at each threshold of its HP (8, 4: its damage motion) and breaks it at 0 with
    // the finish (slow motion); then its kill, its spirits and the fight event's clear (A through
    // its talk on 5-4). Saizo has HP for a long fight.
    private void defeat(int area, int stage)
    {
        startBoss(area, stage);
        saizo.m_param.m_hpMax = 999;
        saizo.revival();
        for (int frame = 0; frame < 60 * 60 && saizo.getHpNow() == saizo.getHpMax(); frame += 10)
        {
            m_host.run(10, saizo.transform.position.x < boss.transform.position.x - 2f ? KeyCode.D : KeyCode.None);
        }
        Assert.True(saizo.getHpNow() < saizo.getHpMax(), "attacks Saizo");
        List<int> weakened = new List<int>();
        bool damaged = false, slow = false;
        int kills = -1;
        Vector3 last = Vector3.zero;
        System.Func<bool> watch = () =>
        {
            bool now = boss.getState() == CharacterBase.STATE.DAMAGE;
            if (now && !damaged) weakened.Add(boss.getHpNow());
            damaged = now;
            slow |= boss.getHpNow() == 0 && StTime.checkSlow();
            if (boss.getHpNow() == 0 && kills < 0) kills = GameSceneManager.KILL_COUNT;
            return false;
        };
        for (int frame = 0; frame < 60 * 120 && boss.getHpNow() > 0; frame += 14)
        {
            Vector3 p = boss.transform.position;
            bool still = (p - last).magnitude < 0.01f;
            last = p;
            if (still && p.z < 0.5f && boss.getState() == CharacterBase.STATE.NORMAL && saizo.getState() == CharacterBase.STATE.NORMAL)
            {
                float side = p.x < 0f ? 1f : -1f;
                saizo.transform.position = new Vector3(p.x + side * 0.9f, p.y + 0.05f, 0f);
                m_host.run(1, side > 0f ? KeyCode.A : KeyCode.D);
                m_host.press(KeyCode.U);
            }
            m_host.runUntil(watch, 5);
        }
        Assert.True(m_host.runUntil(() => watch() || boss.getState() == CharacterBase.STATE.DEATH, 900), "death " + boss.getHpNow());
        Assert.True(3 == weakened.Count, string.Join(",", weakened));
        Assert.InRange(weakened[0], 1, 8);
        Assert.InRange(weakened[1], 1, 4);
        Assert.Equal(0, weakened[2]);
        Assert.True(slow && logged("[SE] 66") && logged("[Voice] 17"), "the finish");
        Assert.True(m_host.runUntil(() => GameSceneManager.KILL_COUNT == kills + 1 && GameSceneManager.SPIRIT_COUNT >= 100, 60 * 40), "kill " + GameSceneManager.KILL_COUNT + " spirits " + GameSceneManager.SPIRIT_COUNT);
        for (int i = 0; i < 20 && !m_host.runUntil(() => shown("GameSceneUICanvas/ResultMenu/Title") == "Results", 60); i++) m_host.press(KeyCode.K);
        Assert.True(shown("GameSceneUICanvas/ResultMenu/Title") == "Results", "result");
    }

    // one blow past both thresholds (12 -> 3): two weakenings in turn, the first moving to the
    // script after it, the second (none after it) restarting that; the break pays its 100 spirits
    // by the combo before the blow (99: x1.495) though the combo is gone by the time they come
    [Fact]
    public void thresholds_passed_at_once_weaken_in_turn_and_the_break_time_combo_pays()
    {
        startBoss(1, 4);
        FieldInfo ea = typeof(EnemyBaseEa).GetField("m_ea", BindingFlags.NonPublic | BindingFlags.Instance);
        EnemyAction next = ((List<EnemyAction>)typeof(BossBase).GetField("m_weakenEaList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(boss))[0];
        boss.damage(new AttackParam { m_damage = 9 });
        for (int i = 0; i < 2; i++)
        {
            Assert.True(m_host.runUntil(() => boss.getState() == CharacterBase.STATE.DAMAGE, 600));
            Assert.True(m_host.runUntil(() => boss.getState() == CharacterBase.STATE.NORMAL, 600));
            Assert.Same(next, ea.GetValue(boss));
        }
        GameSceneManager.COMBO_COUNT = 99;
        boss.damage(new AttackParam { m_damage = 3 });
        GameSceneManager.COMBO_COUNT = 0;
        Assert.True(m_host.runUntil(() => GameSceneManager.SPIRIT_COUNT == 149, 60 * 20), "spirits " + GameSceneManager.SPIRIT_COUNT);
    }

    // Seikai's staff set to a time of its state goes there, not back to its start
    [Fact]
    public void seikais_staff_forced_to_a_normalized_time_is_at_that_time()
    {
        startBoss(3, 4);
        BossSeikaiIsa isa = ((BossSeikai)boss).getIsa();
        isa.setForceStateNormalizedTime(0.5f);
        Assert.Equal(0.5f, isa.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime);
    }

    [Fact] public void juzo_at_1_4() { defeat(1, 4); }
    [Fact] public void sasuke_at_2_4() { defeat(2, 4); }
    [Fact] public void seikai_with_isa_at_3_4() { defeat(3, 4); }
    [Fact] public void saizo_at_4_3() { defeat(4, 3); }
    [Fact] public void unno_at_4_4() { defeat(4, 4); }
    [Fact] public void ieyasu_at_5_4() { defeat(5, 4); }
}
