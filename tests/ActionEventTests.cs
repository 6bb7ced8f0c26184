/*
 * Runs Saizo into stage event areas and checks what the event does: camera centre and walls, talk
 * lines with ruby, name and portraits, actor commands, event battles and stage gimmicks.
 * startStage enters a stage and talks through its start event. walkIntoEvent holds D until EVENT
 * is set, and advance and talkUntil press K through lines. The last test builds an EventTalk by
 * hand and drives the TalkWindow with a Flyer actor added beside the player.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ActionEventTests : GameTest
{
    /// <summary>
    /// Label path under TalkWindow, also used with "/Ruby(Clone)" for the ruby text.
    /// </summary>
    private const string TALK = "TalkWindow/Window/Text";

    // straight into a stage, through its start talk, then Saizo walks right into its first event
    private void startStage(int area, int stage)
    {
        startTitle();
        // Area and stage are set after the title and before the scene change.
        GameSceneManager.AREA_ID = area;
        GameSceneManager.STAGE_ID = stage;
        CommonSystem.changeScene("ActionScene");
        Assert.True(m_host.runUntil(() => logged("[scene] ActionScene"), 120));
        talkUntil(() => !GameSceneManager.EVENT);
    }

    private void walkIntoEvent()
    {
        // One frame of D at a time, up to 600, so Saizo stops on the frame the event starts.
        for (int i = 0; i < 600 && !GameSceneManager.EVENT; i++) m_host.run(1, KeyCode.D);
        Assert.True(GameSceneManager.EVENT);
    }

    // A on each line until the event gives play back or the text is shown
    private void talkUntil(System.Func<bool> done)
    {
        // Up to 30 rounds of 50 frames then K, with done checked before each round, so no K is
        // pressed after it holds.
        for (int i = 0; i < 30 && !done(); i++)
        {
            m_host.run(50);
            m_host.press(KeyCode.K);
        }
        Assert.True(done());
    }

    // A once the line is shown whole
    private void advance(string line)
    {
        // The whole line must match, so K comes only once the line is fully shown, 10 frames
        // later.
        Assert.True(m_host.runUntil(() => shown(TALK) == line, 400));
        m_host.run(10);
        m_host.press(KeyCode.K);
    }

    private Vector3 pos { get { return ActionScene.m_saizo.transform.position; } }

    private static Image image(string path)
    {
        // Transform.Find reaches inactive children, so a hidden portrait can still be read by its
        // activeSelf.
        return GameObject.Find("TalkWindow").transform.Find(path).GetComponent<Image>();
    }

    [Fact]
    public void walking_into_an_event_area_fixes_the_camera_closes_the_walls_and_plays_the_talk_with_ruby_name_and_portraits()
    {
        startStage(1, 2);
        walkIntoEvent();
        // The camera's event centre is x 24. The walls at 16 and 32 below are 8 either side of it.
        Assert.Equal(new Vector3(24f, 0f, 0f), GameSceneManager.m_cameraShake.getEventCenter());
        // Entering an area nulls its entry in m_areas.
        Assert.True(ActionEvents.m_areas[0] == null);                // the area is used up
        Assert.True(m_host.runUntil(() => shown(TALK) == "Beasts again... The ninjas of Sanada never run!", 300));
        float x = pos.x;
        StageEventWall wall = Object.FindObjectsOfType<StageEventWall>().Single();
        Assert.Equal(16f, wall.transform.Find("Left").position.x);
        Assert.Equal(32f, wall.transform.Find("Right").position.x);
        // The ruby text sits in a clone under the label.
        Assert.Equal("shinobi", shown(TALK + "/Ruby(Clone)"));
        Assert.Equal("Name0", image("Window/Name").sprite.name);
        Assert.Equal("BsSaizo", image("Bs0").sprite.name);
        Assert.False(image("Bs1").gameObject.activeSelf);
        m_host.run(10);
        int since = mark();
        m_host.press(KeyCode.K);
        Assert.True(loggedSince(since, "[SE] 10"));
        Assert.True(m_host.runUntil(() => shown(TALK) == "Two beasts leap down from the rocks and bar the way.", 300));
        // On a narration line the name plate is hidden and no ruby clone exists, so shown gives
        // null.
        Assert.False(image("Window/Name").gameObject.activeSelf);
        Assert.Null(shown(TALK + "/Ruby(Clone)"));
        // Saizo moves less than half a unit while the talk plays.
        Assert.True(pos.x - x < 0.5f);                              // he stands while they talk
    }

    private static Animator animator(GameObject go)
    {
        return go.GetComponent<Animator>();
    }

    private static bool inState(GameObject go, string state)
    {
        // Compares layer 0's full-path hash with "Base Layer." plus the state name.
        return animator(go).GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer." + state);
    }

    [Fact]
    public void the_event_actors_walk_turn_jump_land_and_leave_by_the_commands_with_the_camera_on_its_set_position()
    {
        startStage(2, 3);
        walkIntoEvent();
        // A null main target means the camera holds the event centre instead of following Saizo.
        Assert.Equal(new Vector3(26f, 3f, 0f), GameSceneManager.m_cameraShake.getEventCenter());
        Assert.Null(GameSceneManager.m_cameraShake.m_mainTarget);
        advance("Mochizuki! Hold on, I'll cut you down.");
        Assert.True(m_host.runUntil(() => pos.y > 1f, 400));        // he walks on, then jumps
        // 26 + 6 = 32, checked to one decimal place.
        Assert.Equal(32f, pos.x, 1);                                // AC_MOVE_X: 6 right of the centre
        Assert.True(ActionScene.m_saizo.transform.localScale.x < 0); // AC_DIR: back to Mochizuki
        Assert.True(m_host.runUntil(() => shown(TALK) == "Saizo! I knew you would come for me.", 300));
        // y is 0 to two places when the next line shows.
        Assert.Equal(0f, pos.y, 2);                                 // the event waited for his landing
        talkUntil(() => !GameSceneManager.EVENT);
        Assert.False(ActionEvents.m_mochizuki.activeSelf);          // AC_ACTIVE
        m_host.run(20, KeyCode.D);
        // 20 frames of D take Saizo past 33, so play is his again.
        Assert.True(pos.x > 33f);                                   // END_STAGE_CONTINUE: play again
    }

    [Fact]
    public void mochizuki_is_cut_down_by_his_rescue_animation_and_falls_to_stand_on_the_ground()
    {
        startStage(2, 3);
        walkIntoEvent();
        GameObject mochizuki = ActionEvents.m_mochizuki;
        advance("Mochizuki! Hold on, I'll cut you down.");
        Assert.True(m_host.runUntil(() => pos.y > 1f, 400));
        Assert.True(inState(mochizuki, "rescue_mochizuki_01"));
        // Mochizuki hangs at y 3, the same height as the event centre.
        Assert.Equal(3f, mochizuki.transform.position.y);           // bound: he hangs
        Assert.True(m_host.runUntil(() => inState(mochizuki, "rescue_mochizuki_02"), 120));
        Assert.True(m_host.runUntil(() => inState(mochizuki, "wait_01"), 120));
        Assert.Equal(0f, mochizuki.transform.position.y, 2);
    }

    [Fact]
    public void the_stage_gimmick_0504_after_the_last_boss_swaps_the_stage_model_and_hides_the_bound_yukimura()
    {
        startStage(5, 4);
        Assert.NotNull(GameObject.Find("rescue_yukimura"));
        // Saizo is placed just above the ground so he falls onto it.
        ActionScene.m_saizo.transform.position = new Vector3(-16f, 0.05f, 0f);   // near the corridor's end
        walkIntoEvent();                                            // the fight, in the arena
        Assert.True(m_host.runUntil(() => !GameSceneManager.EVENT, 120));
        ActionBosses.m_boss.damage(new AttackParam { m_damage = 99 });
        // Up to 20 s, 1200 frames, for the boss to fall and the next talk to start.
        Assert.True(m_host.runUntil(() => shown(TALK) != null, 60 * 20), "the boss falls");
        advance("Lord Yukimura! I have come to free you.");
        // GameObject.Find finds only active objects, so it gives null once the bound Yukimura is
        // hidden or removed.
        Assert.True(m_host.runUntil(() => GameObject.Find("rescue_yukimura") == null, 200));
        Transform model = GameObject.Find("StageModel").transform;
        Assert.False(model.Find("Stage05_04_A").gameObject.activeSelf);
        Assert.True(model.Find("Stage05_04_B").gameObject.activeSelf);
        advance("Well done, Saizo. Now, to Osaka Castle.");
        Assert.True(m_host.runUntil(() => GameSceneManager.CLEAR, 200));
    }

    // END_STAGE_CLEAR (a stage's goal) is played in ActionResultTests
    [Fact]
    public void an_event_ending_in_continue_gives_play_back()
    {
        startStage(1, 4);
        walkIntoEvent();                                            // in the corridor before the arena
        advance("The ground rumbles. The river is rising!");
        GameObject gimmick = GameObject.Find("StageModel/Gimmick01_04");
        // The gimmick's animator must be enabled as well as in the state.
        Assert.True(m_host.runUntil(() => animator(gimmick).enabled && inState(gimmick, "Stage01_04_00"), 120));   // 0104's animation
        advance("To the high ground, now!");
        Assert.True(m_host.runUntil(() => !GameSceneManager.EVENT, 200));
        float x = pos.x;
        m_host.run(20, KeyCode.D);
        // More than a unit in 20 frames shows Saizo is moving again.
        Assert.True(pos.x > x + 1f);
    }

    [Fact]
    public void the_event_battle_gives_play_back_within_the_walls_until_both_its_enemies_fall_then_the_talk_goes_on()
    {
        startStage(1, 2);
        // Read before walking in, because the area's entry in m_areas is nulled once it is
        // entered.
        List<CharacterBase> foes = ActionEvents.m_areas[0].m_evChara.ToList();
        Assert.Equal(2, foes.Count);                                // the two rabbits of the event's markers
        walkIntoEvent();
        advance("Beasts again... The ninjas of Sanada never run!");
        advance("Two beasts leap down from the rocks and bar the way.");
        Assert.True(m_host.runUntil(() => !GameSceneManager.EVENT, 200));     // BATTLE_START
        Assert.Single(Object.FindObjectsOfType<StageEventWall>());
        foes[0].damage(new AttackParam { m_damage = 99 });         // the first falls
        // A destroyed Unity object compares equal to null.
        Assert.True(m_host.runUntil(() => foes[0] == null, 200));
        m_host.run(30);
        // 30 frames after one foe falls, EVENT is still off.
        Assert.False(GameSceneManager.EVENT);                       // one of two: the battle goes on
        foes[1].damage(new AttackParam { m_damage = 99 });
        Assert.True(m_host.runUntil(() => GameSceneManager.EVENT, 200));      // BATTLE_END
        Assert.True(m_host.runUntil(() => shown(TALK) == "That was the last of them. On I go.", 300));
        // Once BATTLE_END's talk is running, no wall is left and the camera follows Saizo again.
        Assert.Empty(Object.FindObjectsOfType<StageEventWall>());   // CAMERA_NORMAL took the walls down
        Assert.Same(ActionScene.m_saizo.transform, GameSceneManager.m_cameraShake.m_mainTarget);
    }

    [Fact]
    public void a_shot_stopped_by_the_ground_on_a_dying_enemy_does_not_keep_it_from_dying()
    {
        startStage(1, 2);
        // The area's foes are read before the area is used up.
        List<CharacterBase> foes = ActionEvents.m_areas[0].m_evChara.ToList();
        walkIntoEvent();
        talkUntil(() => !GameSceneManager.EVENT);                  // BATTLE_START
        foes[0].damage(new AttackParam { m_damage = 99 });         // down, on the invincible layer 13
        m_host.run(2);
        // The one shot in the scene is fired straight down from 0.3 above the fallen rabbit.
        Object.FindObjectsOfType<EnemyBullet>().Single().bullet(0, Vector3.down, 10f, 3f, foes[0].getPosition() + Vector3.up * 0.3f);
        Assert.True(m_host.runUntil(() => foes[0] == null, 200)); // the shot lies on it on layer 13 too
        // The rabbit is counted as one kill even though the shot lay on it.
        Assert.Equal(1, GameSceneManager.KILL_COUNT);
        foes[1].damage(new AttackParam { m_damage = 99 });
        Assert.True(m_host.runUntil(() => GameSceneManager.EVENT, 200));      // its order counted: BATTLE_END
    }

    // an event actor that flies by the event's moves
    public class Flyer : CharacterBase
    {
        private void Start() { }
        private void Update()
        {
            // EVENT_MOVE is applied 1/60 per frame, then zeroed, so it moves the flyer only on
            // frames when the event sets it again.
            transform.position += EVENT_MOVE / 60f;
            m_position = transform.position;
            EVENT_MOVE = Vector3.zero;
        }
    }

    [Fact]
    public void ac_move_y_goes_up_or_down_to_its_mark_and_wait_order_holds_the_event_until_the_order_comes()
    {
        startStage(1, 1);
        // A bare new object starts at y 0.
        Flyer flyer = new GameObject("Flyer").AddComponent<Flyer>();
        EventTalk ev = ScriptableObject.CreateInstance<EventTalk>();
        // Up, a wait, down, a wait, then WAIT_ORDER before END. The actor number 1 reaches the
        // flyer, the second actor added.
        ev.data = new[] { ActionEvents.cmd(EventTalkData.COMMAND.AC_MOVE_Y, 1, 2f, 3f), ActionEvents.cmd(EventTalkData.COMMAND.AC_WAIT), ActionEvents.cmd(EventTalkData.COMMAND.AC_MOVE_Y, 1, -1f, 3f), ActionEvents.cmd(EventTalkData.COMMAND.AC_WAIT),
            ActionEvents.cmd(EventTalkData.COMMAND.WAIT_ORDER), ActionEvents.cmd(EventTalkData.COMMAND.END) }.ToList();
        TalkWindow talk = GameSceneManager.m_eventManager;
        // The event starts first, then its actors are reset and added in order: the player, then
        // the flyer.
        talk.eventStart(ev);
        talk.resetActionEventChara();
        talk.addActionEventChara(GameSceneManager.m_player);
        talk.addActionEventChara(flyer);
        // The flyer ends exactly on its mark, with no overshoot.
        Assert.True(m_host.runUntil(() => flyer.transform.position.y == 2f, 60));
        Assert.True(m_host.runUntil(() => flyer.transform.position.y == -1f, 90));
        m_host.run(120);
        // 120 frames after both moves the event is still held at WAIT_ORDER.
        Assert.False(talk.checkEventEnd());
        talk.eventNextOrder();
        m_host.run(2);
        // Two frames after the order, END has run.
        Assert.True(talk.checkEventEnd());
    }
}
