/*
 * Checks the stage itself: entering 1-1 from the stage select with its talk, title and HUD,
 * Saizo's controls, pausing, continues, giving up, and damage rules. Most tests enter through
 * startStage, which presses A until GameSceneManager.EVENT clears. They then drive keys through
 * the host and read positions, animator states, shown texts and static counters. BackEnemy gives
 * lock-on a target with no enemy logic: it is always on camera and is registered directly with
 * registEnemy.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// an enemy on camera in the back line, registered as the enemies' files register theirs
public class BackEnemy : CharacterBase
{
    private void Start() { }
    /// <summary>
    /// Always reports itself on camera, so lock-on can choose it wherever it is placed.
    /// </summary>
    public override bool checkCameraIn() { return true; }
    public override Vector3 getCenter() { return transform.position; }
}

public class ActionTests : GameTest
{
    private const string TALK = "TalkWindow/Window/Text";
    private const string HUD = "GameSceneUICanvas/Status/";

    // straight into the stage from the title (a new slot: 1-1 uncleared), through the start talk
    private void startStage(System.Action prepare = null)
    {
        startTitle();
        prepare?.Invoke();
        CommonSystem.changeScene("ActionScene");
        Assert.True(m_host.runUntil(() => logged("[scene] ActionScene"), 120));
        m_host.run(60);
        // Up to 20 presses of A, 60 frames apart, page through the talk.
        for (int i = 0; i < 20 && GameSceneManager.EVENT; i++)
        {
            m_host.press(KeyCode.K);
            m_host.run(60);
        }
        Assert.False(GameSceneManager.EVENT);
    }

    private static string digit(string path)
    {
        // Strips the canvas prefix and uses Transform.Find, so digits in hidden parents are found
        // too. The sprite name is the digit itself.
        return GameObject.Find("GameSceneUICanvas").transform.Find(path.Substring("GameSceneUICanvas/".Length)).GetComponent<Image>().sprite.name;
    }

    [Fact]
    public void a_on_the_stage_select_starts_the_stage_with_its_talk_title_and_hud_and_play_counts_time()
    {
        startTitle();
        LocalSaveManager.initParam();
        LocalSaveManager.setFlagStageClear(1, 1, 0, 1);
        LocalSaveManager.setSpirit(1234);
        save(0);
        startTitle();
        // Three A presses from the title reach the menu with the slot just saved.
        press(KeyCode.K, KeyCode.K, KeyCode.K);
        Assert.True(m_host.runUntil(() => logged("[scene] MenuScene"), 120));
        m_host.run(150);
        int start = mark();
        press(KeyCode.K);
        Assert.True(m_host.runUntil(() => shown(TALK) == "The castle town is overrun with beasts.", 400));
        Assert.True(loggedSince(start, "[scene] ActionScene") && loggedSince(start, "[BGM] 2"));
        Assert.True(GameSceneManager.EVENT);
        m_host.run(10);
        int talk = mark();
        press(KeyCode.K);
        Assert.True(loggedSince(talk, "[SE] 10"));
        Assert.True(m_host.runUntil(() => shown(TALK) == "I have to reach Lord Yukimura before they do.", 200));
        m_host.run(10);
        press(KeyCode.K);
        Assert.True(m_host.runUntil(() => shown("GameSceneUICanvas/StageTitle/Text") == "Ueda Stage 1", 200));
        Assert.True(m_host.runUntil(() => !GameSceneManager.EVENT, 200));
        // PLAY_TIME stays 0 through the talk and the stage title, and starts only once play
        // begins.
        Assert.Equal(0f, GameSceneManager.PLAY_TIME);
        m_host.run(130);
        Assert.Equal("2", digit(HUD + "Counter/Time/Num0"));
        // Num0 is the lowest digit, so 1234 spirits show 4 there.
        Assert.Equal("4", digit(HUD + "Counter/Spirit/Num0"));
        Assert.Equal(244f, ((RectTransform)GameObject.Find("GameSceneUICanvas").transform.Find("Status/PlayerParam/HpGauge")).sizeDelta.x);
    }

    private PSaizo saizo { get { return (PSaizo)GameSceneManager.m_player; } }

    private bool inState(string state)
    {
        // Compares layer 0's full path hash, so the state name needs the Base Layer prefix.
        return ActionScene.m_saizo.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer." + state);
    }

    private Vector3 pos { get { return ActionScene.m_saizo.transform.position; } }

    private AttackBullet[] shuriken() { return Object.FindObjectsOfType<AttackBullet>(); }

    private static BackEnemy enemy(string name, float x)
    {
        BackEnemy e = new GameObject(name).AddComponent<BackEnemy>();
        e.transform.position = new Vector3(x, 1f, 2f);
        GameSceneManager.registEnemy(false, e);
        return e;
    }

    [Fact]
    public void the_keys_move_turn_jump_dash_attack_in_a_combo_throw_both_ways_lock_on_and_guard()
    {
        startStage();
        m_host.run(60, KeyCode.A);
        Assert.Equal(0.3f, pos.x, 2);                           // the left wall stops him, turned left
        Assert.True(ActionScene.m_saizo.transform.localScale.x < 0);
        m_host.run(30, KeyCode.D);
        // Thirty frames of D take him from 0.3 to 3.3, about 0.1 per frame.
        Assert.Equal(3.3f, pos.x, 1);
        m_host.press(KeyCode.J);
        m_host.run(12);
        float first = pos.y;
        m_host.press(KeyCode.J);
        m_host.run(12);
        Assert.True(first > 1f && pos.y > first + 1f);          // B again in the air goes higher
        m_host.run(90);
        // After 90 frames he is back on the ground.
        Assert.Equal(0f, pos.y, 2);
        m_host.press(KeyCode.P);
        m_host.run(30);
        Assert.True(pos.x > 8f);                                // R dashes forward
        m_host.press(KeyCode.U);
        m_host.run(12);
        m_host.press(KeyCode.U);
        m_host.run(12);
        m_host.press(KeyCode.U);
        m_host.run(6);
        // Three Y presses 12 frames apart chain into the third attack.
        Assert.True(inState("attack_03"));
        // m_param is private on AttackCollision and is read by reflection. It should carry attack
        // entry 6's power as its damage.
        AttackParam param = (AttackParam)typeof(AttackCollision).GetField("m_param", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(ActionScene.m_saizo.GetComponentInChildren<PSaizoAttackCollision>(true));
        Assert.Equal(ActionScene.m_paramManager.m_listAttackParam[6].m_pow, param.m_damage);
        m_host.run(40);

        // Left at 4 is behind Saizo, who is past 8 after the dash, and Right at 12 is ahead. Both
        // are at z 2.
        BackEnemy left = enemy("Left", 4f), right = enemy("Right", 12f);
        m_host.run(2);
        m_host.press(KeyCode.N);
        LockOnCursor cursor = GameObject.Find("LockOn").GetComponent<LockOnCursor>();
        // The cursor is found right after ZL and holds Left, the enemy behind him.
        Assert.Same(left, cursor.getTarget());
        m_host.press(KeyCode.I);
        m_host.run(20);
        // X with the lock still on throws forward, past 10.
        Assert.True(shuriken().Single().transform.position.x > 10f);
        m_host.press(KeyCode.M);
        m_host.run(30);
        Assert.Contains(shuriken(), b => b.transform.position.x < pos.x - 1f && b.transform.position.z > 0.5f);   // back, at the locked enemy
        m_host.run(5, KeyCode.O);
        Assert.True(inState("guard_01"));
        // A 5-point hit while guarding leaves hp at the full 40.
        saizo.damage(new AttackParam { m_damage = 5 });
        Assert.Equal(40, saizo.getHpNow());
    }

    private const string UI = "GameSceneUICanvas/";

    // the result opens (its clip plays a second) and A leaves it for the title, 1-1 being uncleared
    private void resultLeavesToTitle(int since)
    {
        // The result title is awaited before A, because A is ignored until the result has opened.
        Assert.True(m_host.runUntil(() => shown(UI + "ResultMenu/Title") == "Results", 120));
        m_host.run(60);
        press(KeyCode.K);
        Assert.True(m_host.runUntil(() => loggedSince(since, "[scene] TitleScene"), 200));
    }

    [Fact]
    public void plus_pauses_saizo_and_the_tasks_b_resumes_and_y_a_leaves_through_the_result()
    {
        startStage();
        m_host.press(KeyCode.I);
        m_host.run(8);
        // Plus comes 8 frames after the throw, while the shuriken is still in flight.
        press(KeyCode.Space);
        Assert.Equal("Pause", shown(UI + "PauseMenu/Title"));
        Vector3 at = pos, flying = shuriken().Single().transform.position;
        m_host.run(30, KeyCode.D);
        // Holding D while paused moves neither Saizo nor the shuriken.
        Assert.Equal(at, pos);
        Assert.Equal(flying, shuriken().Single().transform.position);
        press(KeyCode.J);
        Assert.Null(shown(UI + "PauseMenu/Title"));
        m_host.run(40);                                         // (B also reached him: a smoke bomb out of the throw)
        m_host.run(10, KeyCode.D);
        Assert.True(pos.x > at.x);
        int since = mark();
        // Plus reopens pause and Y asks to leave for the results.
        press(KeyCode.Space, KeyCode.U);
        Assert.Equal("Leave this stage and go to the results?", shown(UI + "PauseConfirm/Text"));
        press(KeyCode.K);
        resultLeavesToTitle(since);
    }

    [Fact]
    public void at_no_hp_a_continues_at_full_hp_for_spirits_and_x_a_gives_up_through_the_announcement()
    {
        // two continues (skill S_LIFE_SS level 2) and the spirits for both
        startStage(() => { LocalSaveManager.setSkillLv((int)SkillIndex.INDEX.S_LIFE_SS, 2); LocalSaveManager.setSpirit(5000); });
        // 50 damage from 40 empties hp and opens the continue prompt.
        saizo.damage(new AttackParam { m_damage = 50 });
        m_host.run(5);
        Assert.Equal("Spend 1000 spirits to continue?", shown(UI + "Continue/Continue"));
        // A pays 1000 of the 5000 spirits, restores full hp and sets GAME_PHASE back to 10.
        press(KeyCode.K);
        Assert.Equal(40, saizo.getHpNow());
        Assert.Equal(4000, GameSceneManager.SPIRIT_COUNT_TOTAL);
        Assert.Equal(10, GameSceneManager.GAME_PHASE);
        saizo.damage(new AttackParam { m_damage = 50 });
        m_host.run(5);
        // The second continue costs 2000, twice the first.
        Assert.Equal("Spend 2000 spirits to continue?", shown(UI + "Continue/Continue"));
        int since = mark();
        // X declines the continue and asks whether to give up.
        press(KeyCode.I);
        Assert.Equal("Give up this stage?", shown(UI + "BackTitleConfirm/Text"));
        press(KeyCode.K);
        Assert.Equal("Give Up", shown(UI + "AnnounceRetire/Title"));
        Assert.True(m_host.runUntil(() => guidance() == "[A] Results", 120));
        press(KeyCode.K);
        resultLeavesToTitle(since);
    }

    [Fact]
    public void with_no_continue_left_the_retire_announcement_comes_at_once()
    {
        // S_LIFE_SS is left unset, so no continue is offered.
        startStage();
        saizo.damage(new AttackParam { m_damage = 50 });
        m_host.run(5);
        Assert.Null(shown(UI + "Continue/Continue"));
        Assert.Equal("Give Up", shown(UI + "AnnounceRetire/Title"));
    }

    [Fact]
    public void a_hit_lowers_hp_by_its_damage_counts_and_breaks_the_combo_but_not_while_invincible_and_recovery_stops_at_full()
    {
        startStage();
        GameSceneManager.COMBO_COUNT = 12;
        saizo.damage(new AttackParam { m_damage = 7, m_damageTime = 0.2f });
        // 7 damage from 40 leaves 33. The hit also counts once and resets the combo of 12.
        Assert.Equal(33, saizo.getHpNow());
        Assert.Equal(1, GameSceneManager.DAMAGE_COUNT);
        Assert.Equal(0, GameSceneManager.COMBO_COUNT);
        m_host.run(20);
        saizo.invincible(true);
        saizo.damage(new AttackParam { m_damage = 7 });
        Assert.Equal(33, saizo.getHpNow());
        saizo.invincible(false);
        // Whatever 0.5 adds, hp stops at the full 40.
        saizo.recovery(0.5f);
        Assert.Equal(40, saizo.getHpNow());
    }
}
