using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ActionBossTests : GameTest
{
    private static BossBase boss { get { return ActionBosses.m_boss; } }
    private static PSaizo saizo { get { return ActionScene.m_saizo.GetComponent<PSaizo>(); } }

    // into a boss stage (a slot that has cleared 1-1) until the fight starts: the HP bar shows
    private void startBoss(int area, int stage)
    {
        startTitle();
        LocalSaveManager.setFlagStageClear(1, 1, 0, 1);
        GameSceneManager.AREA_ID = area;
        GameSceneManager.STAGE_ID = stage;
        CommonSystem.changeScene("ActionScene");
        Assert.True(m_host.runUntil(() => boss != null && !GameSceneManager.EVENT, 600), "start");
        Assert.True(m_host.runUntil(() => GameObject.Find("GameSceneUICanvas/EnemyParam") != null, 60), "bar");
    }

    // a boss stage from the start to the result: the boss attacks Saizo; his sword, from beside
    // it whenever it is in reach (front line, near the ground), weakens it at each threshold of
    // its HP (8, 4: its damage motion) and breaks it at 0 with the finish (slow motion); then the
    // kill, its spirits and the stage event's clear
    private void defeat(int area, int stage)
    {
        startBoss(area, stage);
        List<int> weakened = new List<int>();
        bool damaged = false, slow = false;
        for (int frame = 0; frame < 60 * 120 && boss.getHpNow() > 0; frame += 20)
        {
            Vector3 p = boss.transform.position;
            if (p.z < 0.5f && p.y < 1f && boss.getState() == CharacterBase.STATE.NORMAL)
            {
                saizo.transform.position = new Vector3(p.x - 0.9f, p.y + 0.05f, 0f);
                m_host.run(1, KeyCode.D);
                m_host.press(KeyCode.U);
            }
            m_host.runUntil(() =>
            {
                bool now = boss.getState() == CharacterBase.STATE.DAMAGE;
                if (now && !damaged) weakened.Add(boss.getHpNow());
                damaged = now;
                slow |= boss.getHpNow() == 0 && StTime.checkSlow();
                return false;
            }, 11);
        }
        Assert.True(m_host.runUntil(() => boss.getState() == CharacterBase.STATE.DEATH, 300), "death " + boss.getHpNow());
        Assert.True(saizo.getHpNow() < saizo.getHpMax(), "attacks Saizo");
        Assert.Equal(3, weakened.Count);
        Assert.InRange(weakened[0], 1, 8);
        Assert.InRange(weakened[1], 1, 4);
        Assert.Equal(0, weakened[2]);
        Assert.True(slow && logged("[SE] 66") && logged("[Voice] 17"), "the finish");
        Assert.True(m_host.runUntil(() => GameSceneManager.KILL_COUNT == 1 && GameSceneManager.SPIRIT_COUNT >= 100, 60 * 40), "kill " + GameSceneManager.KILL_COUNT + " spirits " + GameSceneManager.SPIRIT_COUNT);
        Assert.True(m_host.runUntil(() => shown("GameSceneUICanvas/ResultMenu/Title") == "Results", 60 * 10), "result");
    }

    [Fact] public void juzo_at_1_4() { defeat(1, 4); }
    [Fact] public void sasuke_at_2_4() { defeat(2, 4); }
    [Fact] public void seikai_with_isa_at_3_4() { defeat(3, 4); }
    [Fact] public void saizo_at_4_3() { defeat(4, 3); }
    [Fact] public void unno_at_4_4() { defeat(4, 4); }
    [Fact] public void ieyasu_at_5_4() { defeat(5, 4); }
}
