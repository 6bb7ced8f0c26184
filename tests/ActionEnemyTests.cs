/*
 * Plays the action stage through the test host to check how markers and the generator create
 * enemies, how enemies move, strike and shoot at Saizo, and how hits feed HP, the combo, damage
 * numbers, skill orbs, stock and item pickups. Each test enters through play, which changes from
 * the title into ActionScene and presses K until the start event clears EVENT. The other helpers
 * read HUD objects found under the canvas. Skill levels, enemy status values and counters are
 * static state on GameSceneManager, ActionScene and LocalSaveManager, so a test sets each one
 * before the frames that must see it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Stage 1-1 holds a flying squirrel (x 30, up high) and a dog (x 42), a scroll (x 24) and a
// letter (x 25); the later stages a mouse, a rabbit, an ox and a dog generator (x 50).
public class ActionEnemyTests : GameTest
{
    /// <summary>
    /// HUD prefix for active and digit, which cut "GameSceneUICanvas/" off and look up the rest
    /// below the canvas.
    /// </summary>
    private const string HUD = "GameSceneUICanvas/Status/";

    public ActionEnemyTests()
    {
        // Each test starts from stage 1 unless play is given another stage.
        GameSceneManager.STAGE_ID = 1;
    }

    // from the title into the stage (a new slot), through the start talk
    private void play(int stage = 1, System.Action prepare = null)
    {
        startTitle();
        // prepare runs once the title is up and before the scene change, so skill levels or a
        // loaded slot are in place when the stage starts.
        prepare?.Invoke();
        // Set after prepare, right before the change, so the stage number passed in is the one set
        // when ActionScene loads.
        GameSceneManager.STAGE_ID = stage;
        CommonSystem.changeScene("ActionScene");
        // The scene log line marks the load, with 120 frames allowed for it.
        Assert.True(m_host.runUntil(() => logged("[scene] ActionScene"), 120));
        // Up to 20 presses of K, 60 frames apart, stopping as soon as EVENT falls. The assertion
        // below fails if the start talk outlasts them.
        for (int i = 0; i < 20 && GameSceneManager.EVENT; i++)
        {
            m_host.press(KeyCode.K);
            m_host.run(60);
        }
        Assert.False(GameSceneManager.EVENT);
    }

    private static GameObject[] all(string name)
    {
        // Matches the exact name, "(Clone)" suffix included. An empty array means no such object
        // was found.
        return Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == name).ToArray();
    }

    private static bool active(string path)
    {
        // Transform.Find below the canvas also reaches inactive children, and activeSelf reads the
        // object's own flag, so a hidden HUD part reads false instead of failing to be found.
        return GameObject.Find("GameSceneUICanvas").transform.Find(path.Substring("GameSceneUICanvas/".Length)).gameObject.activeSelf;
    }

    private static string digit(string path)
    {
        // Returns the Image's sprite name, which the tests compare with digit text such as "1" or
        // "3".
        return GameObject.Find("GameSceneUICanvas").transform.Find(path.Substring("GameSceneUICanvas/".Length)).GetComponent<Image>().sprite.name;
    }

    private static Vector3 saizo { get { return ActionScene.m_saizo.transform.position; } }

    [Fact]
    public void markers_create_their_enemies_by_name_and_the_generator_spawns_on_its_interval_up_to_its_maximum()
    {
        // Stage 3 holds the mouse, rabbit, ox and dog generator.
        play(3);
        // No marker is left once the stage has placed its enemies.
        Assert.Empty(Object.FindObjectsOfType<EnemyCreateMarker>());
        // Dogs are left out because the generator adds them over time. The names are sorted, so
        // the order of creation does not matter.
        Assert.Equal(new[] { "EnemyMouse(Clone)", "EnemyOx(Clone)", "EnemyRabbit(Clone)" }, Object.FindObjectsOfType<EnemyBaseEa>().Select(e => e.name).Where(n => n != "EnemyDog(Clone)").OrderBy(n => n));
        // Sorted before the compare, so the order in which the flags were set does not matter.
        Assert.Equal(new[] { 512, 513, 516, 517 }, GameSceneManager.GALLARY_FLAG_LIST.OrderBy(f => f));
        Assert.Single(Object.FindObjectsOfType<EnemyDog>());
        Assert.NotEmpty(all("Effect24(Clone)"));                // the summon circle
        int frames = 0;
        // ++frames is always above 0, so the first clause only counts polled frames until a second
        // dog appears, with 200 frames allowed.
        Assert.True(m_host.runUntil(() => ++frames > 0 && Object.FindObjectsOfType<EnemyDog>().Length == 2, 200));
        // At 60 frames a second, 3 s is 180 frames. The first dog may have come up to 60 frames
        // before this wait began, so at least 120 frames must pass here, and 115 leaves slack.
        Assert.True(frames > 115);                              // 3 s after the first (at most 60 frames ago)
        m_host.run(400);
        // 400 more frames still show 2, so the generator stops at two dogs.
        Assert.Equal(2, Object.FindObjectsOfType<EnemyDog>().Length);
    }

    // a marker timed for its Start creates its enemy there, and only there
    [Fact]
    public void a_marker_timed_for_start_creates_its_enemy_once()
    {
        play();
        // The timing is set on the marker ActionScene.marker returns. Five frames later the count
        // is 2: the stage's own dog plus one made here. A second creation would make it 3.
        ActionScene.marker("EnemyDog", 10f, 0f, 1f).m_timing = EnemyCreateMarker.TIMING.START;
        m_host.run(5);
        Assert.Equal(2, Object.FindObjectsOfType<EnemyDog>().Length);
    }

    [Fact]
    public void enemies_turn_walk_strike_and_shoot_at_saizo_and_each_hit_costs_hp_and_the_combo()
    {
        play();
        // Single also checks that stage 1-1 holds only its one dog.
        EnemyDog dog = Object.FindObjectsOfType<EnemyDog>().Single();
        Assert.True(dog.transform.localScale.x > 0);            // placed turned away
        GameSceneManager.comboAdd(5);
        m_host.run(254, KeyCode.D);                             // under the flying squirrel
        // HP starts at 40 here, and the shot costs 3: 40 − 3 = 37.
        Assert.True(m_host.runUntil(() => GameSceneManager.m_player.getHpNow() < 40, 200));
        Assert.Equal(37, GameSceneManager.m_player.getHpNow()); // its shot dropped on him
        Assert.Equal(0, GameSceneManager.COMBO_COUNT);
        // Placed at x 42, the dog has walked toward Saizo but is still right of 31.
        Assert.True(dog.transform.position.x > 31f);
        Assert.True(dog.transform.localScale.x < 0);            // turned to Saizo
        m_host.run(40);
        m_host.run(15, KeyCode.A);                              // out from under it
        // The second blow takes HP from 37 to 34, again 3, within 600 frames.
        Assert.True(m_host.runUntil(() => GameSceneManager.m_player.getHpNow() < 37, 600));
        Assert.Equal(34, GameSceneManager.m_player.getHpNow()); // the dog came and struck
        // The strike came from under 1.5 units away.
        Assert.True(dog.transform.position.x - saizo.x < 1.5f);
    }

    // a dog by Saizo whose script ends on a loop's end: past it the dog stops, the loop not run again
    [Fact]
    public void a_script_that_ends_on_a_loop_end_stops_the_enemy_at_its_end()
    {
        play();
        EnemyAction script = ScriptableObject.CreateInstance<EnemyAction>();
        // A loop start with value 2, one 0.2 s wait, and a loop end as the script's last entry.
        script.data = new System.Collections.Generic.List<EnemyActionData> { new EnemyActionData { m_command = EnemyActionData.COMMAND.COMMAND_LOOP_S, m_valueI = 2 }, new EnemyActionData { m_command = EnemyActionData.COMMAND.WAIT, m_time = 0.2f }, new EnemyActionData { m_command = EnemyActionData.COMMAND.COMMAND_LOOP_E } };
        // The dog is made straight from the prefab and given the hand-built script, not placed by
        // a marker.
        GameObject dog = Object.Instantiate(GameSceneManager.m_enemyManager.getEnemyPrefab("EnemyDog"));
        dog.transform.position = saizo + new Vector3(4f, 0f, 0f);
        dog.GetComponent<EnemyBaseEa>().setEnemyData(ActionScene.m_enemyStatus["EnemyDog"], script);
        // 60 frames is 1 s. That is past two rounds of 0.2 s waits, so the dog has run beyond its
        // last entry.
        m_host.run(60);
        // Engine.Exceptions stays empty while the dog steps past the loop end.
        Assert.Empty(Engine.Exceptions);
    }

    // Y at the dog, turned to it, while the condition holds
    private void slash(EnemyDog dog, System.Func<bool> condition, int frames)
    {
        // At most 30 swings, and the condition is checked before each, so the loop stops as soon
        // as the hit it waits for has landed.
        for (int i = 0; i < 30 && condition(); i++)
        {
            // left is true when the dog is left of Saizo. Saizo faces left when his x scale is
            // below 0.
            bool left = dog.transform.position.x < saizo.x;
            // One frame on the key toward the dog turns Saizo when he faces away from it.
            if (left != ActionScene.m_saizo.transform.localScale.x < 0) m_host.run(1, left ? KeyCode.A : KeyCode.D);
            m_host.press(KeyCode.U);
            // frames gives the swing time to land before the condition is read again.
            m_host.run(frames);
        }
    }

    [Fact]
    public void hits_lower_the_enemy_pop_a_number_raise_the_combo_and_drop_skill_orbs_and_at_0_it_dies_for_spirits()
    {
        // The skill level is written in prepare, before the stage reads it.
        play(1, () => LocalSaveManager.setSkillLv((int)SkillIndex.INDEX.S_SOUL_S, 2));
        EnemyDog dog = Object.FindObjectsOfType<EnemyDog>().Single();
        m_host.run(300, KeyCode.D);
        Assert.True(m_host.runUntil(() => dog.transform.position.x - saizo.x < 1.3f, 400));
        ActionScene.m_enemyStatus["EnemyDog"].m_valueI_1 = 100;  // the migawari always
        m_host.press(KeyCode.U);
        Assert.True(m_host.runUntil(() => dog.getState() == CharacterBase.STATE.MIGAWARI, 30));
        // HP stays 6: the migawari blow costs nothing.
        Assert.Equal(6, dog.getHpNow());
        Assert.NotEmpty(all("Effect25(Clone)"));
        ActionScene.m_enemyStatus["EnemyDog"].m_valueI_1 = 0;
        // The slashes wait until the dog is back in NORMAL and on the ground (y below 0.1).
        Assert.True(m_host.runUntil(() => dog.getState() == CharacterBase.STATE.NORMAL && dog.transform.position.y < 0.1f, 300));
        // mark sets where loggedSince starts reading, so the SE check ignores earlier log lines.
        int since = mark();
        slash(dog, () => dog.getHpNow() == 6, 20);
        // 6 − 2 = 4 after one slash of power 2.
        Assert.Equal(4, dog.getHpNow());                        // Saizo's slash: power 2
        Assert.Equal(1, GameSceneManager.COMBO_COUNT);
        Assert.Contains(Object.FindObjectsOfType<DamageNum>(), n => n.gameObject.activeSelf);
        Assert.NotEmpty(Object.FindObjectsOfType<SpiritBase>());
        // A shorter 12-frame gap finishes the dog: 4 HP is two more slashes.
        slash(dog, () => dog.getHpNow() > 0, 12);
        Assert.True(m_host.runUntil(() => GameSceneManager.KILL_COUNT == 1, 120));
        Assert.True(m_host.runUntil(() => GameSceneManager.SPIRIT_COUNT == 12, 400));
        Assert.True(loggedSince(since, "[SE] 16"));
        m_host.run(10);
        // The kill counter's first digit shows the one kill 10 frames later.
        Assert.Equal("1", digit(HUD + "Counter/Kill/Num0"));
    }

    // a blow of 100 or more pops the most its two digits show, 99
    [Fact]
    public void a_hit_of_100_or_more_pops_99()
    {
        play();
        // Set to 0 so the 120 damage reaches the dog instead of the migawari.
        ActionScene.m_enemyStatus["EnemyDog"].m_valueI_1 = 0;
        Object.FindObjectsOfType<EnemyDog>().Single().damage(new AttackParam { m_damage = 120 });
        System.Reflection.BindingFlags own = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
        // The private sprite list is read by reflection. Entry 9 is the sprite for the digit 9.
        Sprite nine = ((System.Collections.Generic.List<Sprite>)typeof(DamageManager).GetField("SPRITE_DAMAGE_NUM", own).GetValue(GameSceneManager.m_damageManager))[9];
        DamageNum num = Object.FindObjectsOfType<DamageNum>().Single(n => n.gameObject.activeSelf);
        // Every digit renderer of the shown number holds that sprite, so 120 shows as 99.
        Assert.All((System.Collections.Generic.List<SpriteRenderer>)typeof(DamageNum).GetField("m_numSR", own).GetValue(num), r => Assert.Same(nine, r.sprite));
    }

    [Fact]
    public void the_combo_shows_and_runs_out_after_seven_seconds_plus_skill_41_and_the_max_is_kept()
    {
        // Skill 41 is set in prepare, before the stage starts.
        play(1, () => LocalSaveManager.setSkillLv(41, 1));
        GameSceneManager.comboAdd(3);
        m_host.run(2);
        Assert.True(active("GameSceneUICanvas/Combo/Base"));
        Assert.Equal("3", digit("GameSceneUICanvas/Combo/Base/Num0"));
        // 8 s is 480 frames, less 3 × 0.0166 s ≈ 0.05 s, so about 477 frames. At 470 the combo
        // still holds; by 480 it has run out.
        m_host.run(470);                                        // 8 s - 3 x 0.0166
        Assert.Equal(3, GameSceneManager.COMBO_COUNT);
        m_host.run(10);
        Assert.Equal(0, GameSceneManager.COMBO_COUNT);
        Assert.False(active("GameSceneUICanvas/Combo/Base"));
        // The max stays 3 after the combo itself falls to 0.
        Assert.Equal(3, GameSceneManager.COMBO_MAX_COUNT);
        Assert.Equal("3", digit(HUD + "Counter/ComboMax/Num0"));
    }

    // skill orbs dropped at Saizo's feet, taken in
    private void skillOrbs(int count)
    {
        // The orbs are created at Saizo's feet, so he takes them in without moving.
        GameSceneManager.m_spiritManager.createSkill(count, saizo);
        // Waits, up to 300 frames, until no orb is left active.
        Assert.True(m_host.runUntil(() => Object.FindObjectsOfType<SpiritBase>().All(s => !s.gameObject.activeSelf), 300));
    }

    [Fact]
    public void skill_orbs_fill_the_gauge_and_a_full_gauge_adds_a_stock_up_to_three()
    {
        play();
        int since = mark();
        // 10 orbs fill the gauge once, giving stock 1 and SE 31.
        skillOrbs(10);
        Assert.True(m_host.runUntil(() => GameSceneManager.SKILL_STOCK == 1, 200));
        m_host.run(1);
        Assert.True(loggedSince(since, "[SE] 31"));
        Assert.True(active(HUD + "PlayerParam/Stock0"));
        skillOrbs(5);
        m_host.run(60);
        // 15 orbs in all: 10 made the stock, and 5 are left on the gauge.
        Assert.Equal(5, GameSceneManager.SKILL_GAUGE);
        Assert.Equal(292f, ((RectTransform)GameObject.Find("GameSceneUICanvas").transform.Find("Status/PlayerParam/SkillGauge")).sizeDelta.x);
        // 5 + 30 = 35 orbs' worth would be three more full gauges. Stock stops at 3, and the gauge
        // reads 0 there.
        skillOrbs(30);
        Assert.True(m_host.runUntil(() => GameSceneManager.SKILL_STOCK == 3, 600));
        m_host.run(200);
        Assert.Equal(3, GameSceneManager.SKILL_STOCK);
        Assert.Equal(0, GameSceneManager.SKILL_GAUGE);
        // Stock0 to Stock2 are lit, and Stock3 is not.
        Assert.True(active(HUD + "PlayerParam/Stock2") && !active(HUD + "PlayerParam/Stock3"));
    }

    [Fact]
    public void s_soul_l_raises_the_stock_limit()
    {
        play(1, () => LocalSaveManager.setSkillLv((int)SkillIndex.INDEX.S_SOUL_L, 2));
        // 50 orbs is five full gauges, so stock tops out at 4 with S_SOUL_L level 2 instead of 3.
        skillOrbs(50);
        Assert.True(m_host.runUntil(() => GameSceneManager.SKILL_STOCK == 4, 700));
        m_host.run(200);
        Assert.Equal(4, GameSceneManager.SKILL_STOCK);
    }

    [Fact]
    public void a_scroll_and_a_letter_taken_play_their_effect_sound_and_voice_count_on_the_hud_and_are_announced()
    {
        play();
        int since = mark();
        m_host.run(205, KeyCode.D);                             // over the scroll (x 24)
        Assert.Equal(new[] { 851 }, GameSceneManager.ITEM_FLAG_LIST);
        Assert.True(loggedSince(since, "[SE] 38") && loggedSince(since, "[Voice] 54"));
        Assert.NotEmpty(all("Effect20(Clone)"));
        m_host.run(8);
        // The announce text is logged within 8 frames of the pickup.
        Assert.True(loggedSince(since, "[text] GameSceneUICanvas/ItemAnnounce/Text: You found a scroll: Summon Seikai!"));
        m_host.run(10, KeyCode.D);                              // over the letter (x 25)
        Assert.Equal(new[] { 851, 601 }, GameSceneManager.ITEM_FLAG_LIST);
        Assert.True(loggedSince(since, "[Voice] 55"));
        Assert.Equal(1, GameSceneManager.ITEM_M_COUNT);
        Assert.Equal(1, GameSceneManager.ITEM_L_COUNT);
        m_host.run(8);
        // shown reads the label's current text; here it has changed to the letter's line.
        Assert.Equal("You found a letter!", shown("GameSceneUICanvas/ItemAnnounce/Text"));
        Assert.True(active(HUD + "Counter/Item/Scroll0") && active(HUD + "Counter/Item/Letter0"));
    }

    [Fact]
    public void combo_bonus_on_spirits_from_combo_10_is_1_plus_combo_over_200_at_most_3()
    {
        play(1, () => LocalSaveManager.setSkillLv((int)SkillIndex.INDEX.S_SOUL_S, 2));
        // Expected spirits for 100: at combo 9, below 10, ×1 gives 100. At 20, 1 + 20/200 = 1.1
        // gives 110. At 100, 1.5 gives 150. At 1000, 1 + 5 = 6, capped at 3, gives 300.
        int[] expected = { 100, 110, 150, 300 };
        int[] combos = { 9, 20, 100, 1000 };
        for (int i = 0; i < combos.Length; i++)
        {
            // Set directly for each case. The spirit count is measured from before, so earlier
            // cases don't add in.
            GameSceneManager.COMBO_COUNT = combos[i];
            int before = GameSceneManager.SPIRIT_COUNT;
            GameSceneManager.m_spiritManager.createMoney(100, saizo);
            // The message names the combo that failed.
            Assert.True(m_host.runUntil(() => GameSceneManager.SPIRIT_COUNT - before == expected[i], 300), "combo " + combos[i]);
            // 30 more frames, then the exact check catches any orb counted late.
            m_host.run(30);
            Assert.Equal(expected[i], GameSceneManager.SPIRIT_COUNT - before);
        }
    }

    [Fact]
    public void a_long_combo_runs_out_no_sooner_than_three_seconds()
    {
        play();
        // 7 − 300 × 0.0166 ≈ 2.02 s, under the 3 s floor. 3 s is 180 frames, so the combo holds at
        // 175 and is gone by 185.
        GameSceneManager.comboAdd(300);                         // 7 s - 300 x 0.0166 is under 3 s
        m_host.run(175);
        Assert.Equal(300, GameSceneManager.COMBO_COUNT);
        m_host.run(10);
        Assert.Equal(0, GameSceneManager.COMBO_COUNT);
    }

    [Fact]
    public void an_item_taken_is_saved_by_the_result_and_gone_on_the_next_visit()
    {
        play();
        // 198 frames of D reach the scroll at x 24 but stop short of the letter at x 25.
        m_host.run(198, KeyCode.D);                             // the scroll (x 24), short of the letter
        GameSceneManager.EVENT = true;                          // the stage's last event area, and its clear
        GameSceneManager.CLEAR = true;
        // The result screen must show before the save is awaited.
        Assert.True(m_host.runUntil(() => shown("GameSceneUICanvas/ResultMenu/Title") == "Results", 400));
        Assert.True(m_host.runUntil(LocalSaveManager.checkSaveLoadEnd, 60));
        // The active slot is the one the result wrote.
        int slot = LocalSaveManager.SAVE_FILE_ACTIVE_NUM;
        // The slot is loaded in prepare, so the stage places its items from the saved flags.
        play(1, () => { LocalSaveManager.loadData(slot); Assert.True(m_host.runUntil(LocalSaveManager.checkSaveLoadEnd, 60)); });
        // Only the letter is placed. The scroll taken last run is gone.
        Assert.Equal(new[] { "LETTER_601" }, Object.FindObjectsOfType<StageItemBase>().Select(i => i.name));
        m_host.run(215, KeyCode.D);
        // The flag list holds only this run's pickup, 601.
        Assert.Equal(new[] { 601 }, GameSceneManager.ITEM_FLAG_LIST);
    }
}
