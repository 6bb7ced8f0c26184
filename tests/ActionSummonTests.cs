/*
 * Drives stage 1-1 through the game host to check the summon ring and the allies it calls. Each
 * test writes summon skill levels into the save, enters the action scene, then presses keys frame
 * by frame. It asserts on ring icons, GameSceneManager counters, live SummonCharacterBase objects
 * and dog hit points. Dogs are instantiated beside Saizo by hand, so a test decides where and when
 * a target exists. The helpers read static game state, so they assume startStage has already run.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ActionSummonTests : GameTest
{
    // into stage 1-1 with the summons' skill levels (skills 42-50, summon ids 0-8) and three
    // stocks from the start (skill 33), through the start talk (B held)
    private void startStage(params int[] levels)
    {
        startTitle();
        // Position i of levels becomes skill 42+i, so a value at position 7 makes summon id 7
        // learnt; skills past the array's length are left untouched.
        for (int i = 0; i < levels.Length; i++) LocalSaveManager.setSkillLv(42 + i, levels[i]);
        LocalSaveManager.setSkillLv(33, 3);
        CommonSystem.changeScene("ActionScene");
        Assert.True(m_host.runUntil(() => logged("[scene] ActionScene"), 120));
        // Holding J (B) in 10-frame steps skips the start talk. It stops after 100 rounds (1000
        // frames) without asserting, and 60 more frames let play settle.
        for (int i = 0; i < 100 && !GameSceneManager.checkGamePlay(); i++) m_host.run(10, KeyCode.J);
        m_host.run(60);
    }

    private static string icon(int i)
    {
        // Transform.Find under the canvas also reaches inactive children, which GameObject.Find by
        // full path would not.
        return GameObject.Find("GameSceneUICanvas").transform.Find("SkillRing/Ring/Icon" + i).GetComponent<Image>().sprite.name;
    }

    private static float saizoX { get { return ActionScene.m_saizo.transform.position.x; } }

    private static SummonCharacterBase[] allies() { return Object.FindObjectsOfType<SummonCharacterBase>(); }

    // the host's dog, made dx ahead of Saizo as a stage marker makes it (its migawari off)
    private static EnemyBaseEa enemy(float dx)
    {
        // This changes the shared status entry, so every dog made after this call has the value at
        // 0, not only this one.
        ActionScene.m_enemyStatus["EnemyDog"].m_valueI_1 = 0;
        GameObject dog = Object.Instantiate(GameSceneManager.m_enemyManager.getEnemyPrefab("EnemyDog"));
        dog.transform.position = new Vector3(saizoX + dx, 0f, 0f);
        dog.GetComponent<EnemyBaseEa>().setEnemyData(ActionScene.m_enemyStatus["EnemyDog"], ActionScene.m_enemyAction["EnemyDog"]);
        return dog.GetComponent<EnemyBaseEa>();
    }

    // turns the ring to the summon id (ZR), then A
    private void summon(int id)
    {
        // There are at most nine presses, one per ring slot. An id that is not learnt therefore
        // stops the loop after a full turn, and A then calls whatever is selected.
        for (int i = 0; i < 9 && GameSceneManager.SKILL_INDEX != id; i++)
        {
            m_host.press(KeyCode.M);
            m_host.run(30);
        }
        m_host.press(KeyCode.K);
        m_host.run(40);
    }

    [Fact]
    public void zl_and_zr_turn_the_ring_among_the_summons_learnt_and_the_icons_follow()
    {
        startStage(1, 0, 0, 0, 0, 0, 2, 3);
        // Only ids 0, 6 and 7 are learnt, so five slots cycle three summons. Slots 1 and 2 are the
        // next two ahead (6 Juzo, 7 Sasuke), and slots 3 and 4 are the ones behind (7, then 6).
        Assert.Equal(new[] { "Seikai", "Juzo", "Sasuke", "Sasuke", "Juzo" }, Enumerable.Range(0, 5).Select(icon));
        Assert.Equal(0, GameSceneManager.SKILL_INDEX);
        int start = mark();
        m_host.press(KeyCode.M);
        m_host.run(30);
        Assert.True(loggedSince(start, "[SE] 5"));
        Assert.Equal(new[] { "Juzo", "Sasuke", "Seikai", "Seikai", "Sasuke" }, Enumerable.Range(0, 5).Select(icon));
        // ZR moves to the next learnt id, 0 to 6, skipping 1 to 5. SKILL_LV takes id 6's level, 2.
        Assert.Equal(6, GameSceneManager.SKILL_INDEX);
        Assert.Equal(2, GameSceneManager.SKILL_LV);
        m_host.press(KeyCode.N);
        m_host.run(30);
        m_host.press(KeyCode.N);
        m_host.run(30);
        // Two ZL presses from 6 go back to 0 and then wrap to 7, the last learnt id.
        Assert.Equal(7, GameSceneManager.SKILL_INDEX);
        Assert.Equal(3, GameSceneManager.SKILL_LV);
    }

    [Fact]
    public void a_with_a_stock_calls_the_ally_with_its_cut_in_who_fights_follows_and_leaves_in_time()
    {
        // Only id 7 is learnt, so it is already selected and A needs no ring turn.
        startStage(0, 0, 0, 0, 0, 0, 0, 1);
        EnemyBaseEa target = enemy(3f);
        int start = mark();
        m_host.press(KeyCode.K);
        m_host.run(10);
        Image portrait = GameObject.Find("GameSceneUICanvas/SummonCutIn/Chara0").GetComponent<Image>();
        Assert.Equal("Sasuke", portrait.sprite.name);
        Assert.True(m_host.runUntil(() => allies().Length == 1, 60));
        // Two more frames let the ally take its spawn position before it is measured.
        m_host.run(2);
        Assert.True(Mathf.Abs(allies()[0].transform.position.x - saizoX) <= 1.5f);
        Assert.Equal(2, GameSceneManager.SKILL_STOCK);
        Assert.Equal(1, GameSceneManager.SUMMON_COUNT);
        // Hit points falling below 6 are taken as the ally's hit.
        Assert.True(m_host.runUntil(() => target.getHpNow() < 6, 300));
        Assert.True(new[] { "901", "902", "903" }.Any(v => loggedSince(start, "[Voice] " + v)));
        // With the dog registered out and destroyed, the ally has no target. Saizo walking right
        // for 120 frames then shows that it keeps within 3 of him.
        GameSceneManager.registOutEnemy(true, target);
        Object.Destroy(target.gameObject);
        m_host.run(120, KeyCode.D);
        m_host.run(120);
        Assert.True(Mathf.Abs(allies()[0].transform.position.x - saizoX) < 3f);
        // The ally leaves on its own within 1800 frames, after which the summon id list must be
        // empty.
        Assert.True(m_host.runUntil(() => allies().Length == 0, 30 * 60));
        Assert.Empty(GameSceneManager.m_summonIDLst);
    }

    [Fact]
    public void each_ally_strikes_the_enemy_with_its_own_attack_and_juzo_comes_by_his_level()
    {
        // Every id from 0 to 8 is learnt except 2, and id 6 is at level 2.
        startStage(1, 1, 0, 1, 1, 1, 2, 1, 1);
        foreach (int id in new[] { 0, 1, 3, 4, 5, 6, 7, 8 })
        {
            // Each round refills one stock so that summon can fire.
            GameSceneManager.SKILL_STOCK = 1;
            summon(id);
            EnemyBaseEa target = enemy(id == 4 ? 1f : 3f);          // after the summon, lest it strike Saizo first
            Assert.True(m_host.runUntil(() => target.getHpNow() < 6, 600), ActionScene.ALLIES[id]);
            // Exactly one ally exists. Its name is Summon plus ALLIES[id], except id 6 at level 2,
            // which spawns SummonJuzo2.
            Assert.Equal(id == 6 ? "SummonJuzo2(Clone)" : "Summon" + ActionScene.ALLIES[id] + "(Clone)", allies().Single().name);
            GameSceneManager.registOutEnemy(true, target);
            Object.Destroy(target.gameObject);
            // forcedReturnSummonID sends the ally away, so the next round starts with none.
            GameSceneManager.forcedReturnSummonID();
            Assert.True(m_host.runUntil(() => allies().Length == 0, 600));
        }
    }

    // Mochizuki's bomb bursts on the dog it meets; the burst strikes the dog standing just behind it too
    [Fact]
    public void mochizukis_burst_strikes_the_dog_behind_the_one_it_meets()
    {
        startStage(0, 1);
        // A single WAIT step of 60 replaces the dogs' actions, holding them 0.6 apart so one burst
        // can reach both.
        EnemyAction stand = ScriptableObject.CreateInstance<EnemyAction>();
        stand.data = new System.Collections.Generic.List<EnemyActionData> { new EnemyActionData { m_command = EnemyActionData.COMMAND.WAIT, m_time = 60f } };
        EnemyBaseEa[] dogs = { enemy(3f), enemy(3.6f) };
        foreach (EnemyBaseEa dog in dogs) dog.setEnemyData(ActionScene.m_enemyStatus["EnemyDog"], stand);
        summon(1);
        Assert.True(m_host.runUntil(() => dogs.Any(d => d.getHpNow() < 6), 600));
        // Five frames after the first hit give the burst time to reach the second dog.
        m_host.run(5);
        Assert.All(dogs, d => Assert.True(d.getHpNow() < 6));
    }

    [Fact]
    public void seikai_jinpachi_and_kosuke_recall_their_partners_and_play_the_combination()
    {
        startStage(1, 1, 1, 1, 1, 1, 1, 1, 1);
        // Each triple is summoned in order, and the third summon completes the combination.
        foreach (int[] combi in new[] { new[] { 1, 3, 0 }, new[] { 5, 6, 4 }, new[] { SBook.IZANAI, SBook.SANBO, SBook.KOSUKE } })
        {
            // Three stocks pay for the three summons of one triple.
            GameSceneManager.SKILL_STOCK = 3;
            summon(combi[0]);
            summon(combi[1]);
            m_host.run(30);
            summon(combi[2]);
            Assert.True(GameSceneManager.SUMMON_COMBINATION);
            // One child under CombiSummonEffectManager marks the combination effect. After it,
            // exactly one ally is present, not the three that were called.
            Assert.True(m_host.runUntil(() => GameObject.Find("CombiSummonEffectManager").transform.childCount == 1, 60));
            Assert.True(m_host.runUntil(() => allies().Length == 1, 120));
            Assert.True(m_host.runUntil(() => allies().Length == 0, 30 * 60));
            Assert.False(GameSceneManager.SUMMON_COMBINATION);
            m_host.run(120);
        }
    }

    [Fact]
    public void kosuke_heals_saizo_by_his_level()
    {
        // Only id 2 is learnt, at level 2.
        startStage(0, 0, 2);
        PSaizo saizo = (PSaizo)GameSceneManager.m_player;
        saizo.damage(new AttackParam { m_damage = 30 });
        m_host.run(90);
        int start = mark();
        m_host.press(KeyCode.K);
        Assert.True(m_host.runUntil(() => loggedSince(start, "[SE] 68"), 200));
        // 30 damage from the full 40 leaves 10, and level 2 heals 20, giving 30.
        Assert.True(m_host.runUntil(() => saizo.getHpNow() == 10 + 20, 60));
        Assert.True(m_host.runUntil(() => allies().Length == 0, 200));
    }

    [Fact]
    public void a_does_nothing_without_a_stock_without_a_summon_learnt_or_while_the_ally_is_out()
    {
        startStage(0, 0, 0, 0, 0, 0, 0, 1);
        GameSceneManager.SKILL_STOCK = 0;
        m_host.press(KeyCode.K);
        m_host.run(60);
        Assert.Empty(allies());
        GameSceneManager.SKILL_STOCK = 2;
        m_host.press(KeyCode.K);
        m_host.run(60);
        Assert.Single(allies());
        // Icon0 turns grey while its ally is out.
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), GameObject.Find("GameSceneUICanvas/SkillRing/Ring/Icon0").GetComponent<Image>().color);
        m_host.press(KeyCode.K);
        m_host.run(60);
        Assert.Single(allies());
        // The second A spent nothing: 2 minus the first summon's 1 leaves 1.
        Assert.Equal(1, GameSceneManager.SKILL_STOCK);

        startStage();
        // With no summon learnt, the index is -1 and no ring is built, so A keeps all three
        // starting stocks.
        Assert.Equal(-1, GameSceneManager.SKILL_INDEX);
        Assert.Null(GameObject.Find("GameSceneUICanvas/SkillRing"));
        m_host.press(KeyCode.K);
        m_host.run(60);
        Assert.Empty(allies());
        Assert.Equal(3, GameSceneManager.SKILL_STOCK);
    }
}
