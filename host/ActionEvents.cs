using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using C = EventTalkData.COMMAND;

// ActionScene's stage events, as the stage placements hold them: event areas (StageEventAccess
// with its EventTalk made in code from the event commands), the walls TalkWindow puts up for
// CAMERA_FIX, the stages' "GimmickController", the rescued Mochizuki and the talk window's ruby.
// Stages: 1-2 an event battle, 1-4 the gimmick 0104 in the corridor before the boss's arena,
// 2-3 Mochizuki's rescue with the event actors, 5-4 the gimmick 0504 (stage model swap,
// "rescue_yukimura") after the boss. A stage without a boss has a goal near its right end.
public static partial class ActionScene
{
    static partial void addEvents()
    {
        ActionEvents.build(GameSceneManager.AREA_ID, GameSceneManager.STAGE_ID);
    }
}

public static class ActionEvents
{
    // what build made, for the tests
    public static List<StageEventAccess> m_areas = new List<StageEventAccess>();
    public static GameObject m_mochizuki;

    // talk portraits (blank sprites named by character)
    private static Sprite s_saizo;
    private static Sprite s_ally;

    public static void build(int area, int stage)
    {
        m_areas.Clear();
        m_mochizuki = null;
        s_saizo = new Sprite { name = "BsSaizo" };
        s_ally = new Sprite { name = "BsAlly" };
        TalkWindow talk = ActionScene.m_talkWindow;
        Loader.set(talk, "m_eventWallPrefab", wallPrefab());
        // the ruby (○N:reading●) over the talk text: one small Text each, laid out on the screen
        TalkText text = talk.GetComponentInChildren<TalkText>(true);
        text.PREFAB_RUBY = Engine.NewPrefab("Ruby", typeof(RectTransform)).AddComponent<Text>().gameObject;
        text.CANVAS_SIZE = new Vector2(Screen.width, Screen.height);

        switch (area * 10 + stage)
        {
            case 12: battle(); break;
            case 14: gimmick0104(); break;
            case 23: rescue(); break;
            case 54: gimmick0504(); break;
        }
    }

    // 1-2: the walls close around the area, two lines, then the event's two enemies are fought
    private static void battle()
    {
        StageEventAccess access = eventArea(24f, Vector3.zero, cmd(C.CAMERA_FIX, 0, -8f, 8f, 6f, 0f), cmd(C.WINDOW_IN), portraits(true, false), cmd(C.TALK_ID, 11), cmd(C.TALK_ID, 12), cmd(C.WINDOW_OUT),
            cmd(C.BATTLE_SET_ORDER_COUNT, 2), cmd(C.BATTLE_START), cmd(C.BATTLE_END), cmd(C.CAMERA_NORMAL),
            cmd(C.WINDOW_IN), portraits(true, false), cmd(C.TALK_ID, 13), cmd(C.WINDOW_OUT), cmd(C.END_STAGE_CONTINUE));
        // the event's enemies: two rabbits that wait for the event, then fight
        ActionScene.marker("EnemyRabbit", 27f, 0f, -1f).m_event = access;
        ActionScene.marker("EnemyRabbit", 29f, 0f, -1f).m_event = access;
    }

    // 1-4: in the corridor the river rises (the stage's gimmick animation), play goes on
    private static void gimmick0104()
    {
        GameObject model = Loader.child(GameObject.Find("StageModel"), "Gimmick01_04", typeof(Animator));
        Animator animator = model.GetComponent<Animator>();
        animator.runtimeAnimatorController = new RuntimeAnimatorController().clip("Stage01_04_00", 4f, null);
        animator.enabled = false;
        Loader.set(Loader.child(ActionScene.m_placement, "GimmickController").AddComponent<StageGimmickController0104>(), "m_animartor", animator);

        eventArea(-40f, Vector3.zero, cmd(C.WINDOW_IN), portraits(true, false), cmd(C.TALK_ID, 17), cmd(C.WINDOW_OUT),
            cmd(C.STAGE_GIMMICK, 0), cmd(C.WAIT, 0, 1f), cmd(C.WINDOW_IN), cmd(C.TALK_ID, 18), cmd(C.WINDOW_OUT), cmd(C.END_STAGE_CONTINUE));
    }

    // a stage's goal near its right end: a line, then the clear
    public static void goal()
    {
        eventArea(ActionScene.RIGHT - 4f, Vector3.zero, cmd(C.WINDOW_IN), portraits(true, false), cmd(C.TALK_ID, 9), cmd(C.WINDOW_OUT), cmd(C.END_STAGE_CLEAR));
    }

    // 2-3: Saizo walks past the bound Mochizuki, turns, jumps to cut him down and lands; he drops
    // (his rescue animation), speaks and goes; the camera holds its set position
    private static void rescue()
    {
        m_mochizuki = mochizuki(new Vector3(30f, 3f, 0f));
        StageEventAccess access = eventArea(20f, new Vector3(26f, 3f, 0f), cmd(C.AC_ANIM, 1, 0f, 0f, 0f, 0f, "rescue_mochizuki_01"),
            cmd(C.WINDOW_IN), portraits(true, false), cmd(C.TALK_ID, 14), cmd(C.WINDOW_OUT),
            cmd(C.AC_MOVE_X, 0, 6f, 4f), cmd(C.AC_WAIT), cmd(C.AC_DIR, 0, -1f), cmd(C.AC_ANIM, 0, 0f, 0f, 0f, 0f, "jump_up"), cmd(C.WAIT, 0, 0.2f), cmd(C.WAIT_LANDING),
            cmd(C.AC_ANIM, 1, 0f, 0f, 0f, 0f, "rescue_mochizuki_02"), cmd(C.WAIT, 0, 1f),
            cmd(C.WINDOW_IN), portraits(false, true), cmd(C.TALK_ID, 15), cmd(C.TALK_ID, 16), cmd(C.WINDOW_OUT),
            cmd(C.AC_ACTIVE, 1), cmd(C.END_STAGE_CONTINUE));
        access.addEventChara(m_mochizuki.GetComponent<ResucueCharacterMochizuki>());
    }

    // 5-4: the stage model and the bound Lord Yukimura at the back of the arena
    private static void gimmick0504()
    {
        GameObject stage = GameObject.Find("StageModel");
        GameObject before = Loader.child(stage, "Stage05_04_A", typeof(MeshRenderer));
        GameObject after = Loader.inactive(Loader.child(stage, "Stage05_04_B", typeof(MeshRenderer)));
        Loader.set(Loader.child(ActionScene.m_placement, "GimmickController").AddComponent<StageGimmickController0504>(), "m_stageModel", new List<GameObject> { before, after });
        Loader.child(ActionScene.m_placement, "rescue_yukimura", typeof(SpriteRenderer)).transform.position = new Vector3(10f, 3f, 0f);
    }

    // Lord Yukimura freed, after the boss: in the fade the stage model changes and his bound figure goes
    public static List<EventTalkData> yukimuraFreed()
    {
        return new List<EventTalkData> { cmd(C.WINDOW_IN), portraits(true, false), cmd(C.TALK_ID, 20), cmd(C.WINDOW_OUT),
            cmd(C.FADE_OUT, 0, 0.5f), cmd(C.STAGE_GIMMICK, 0), cmd(C.FADE_IN, 0, 0.5f),
            cmd(C.WINDOW_IN), cmd(C.TALK_ID, 21), cmd(C.WINDOW_OUT) };
    }

    // an event area at x: a trigger across the stage's height that Saizo walks into
    public static StageEventAccess eventArea(float x, Vector3 cameraFix, params EventTalkData[] commands)
    {
        GameObject go = Loader.child(ActionScene.m_placement, "EventAccess" + m_areas.Count, typeof(BoxCollider));
        go.transform.localPosition = new Vector3(x, 0f, 0f);
        BoxCollider box = go.GetComponent<BoxCollider>();
        box.isTrigger = true;
        box.center = new Vector3(0f, 3f, 0f);
        box.size = new Vector3(1f, 6f, 4f);
        StageEventAccess access = go.AddComponent<StageEventAccess>();
        access.m_evData = ScriptableObject.CreateInstance<EventTalk>();
        access.m_evData.data = new List<EventTalkData>(commands);
        access.m_cameraFixPosition = cameraFix;
        access.m_evChara = new List<CharacterBase>();
        m_areas.Add(access);
        return access;
    }

    public static EventTalkData cmd(C command, int i1 = 0, float f1 = 0f, float f2 = 0f, float f3 = 0f, float f4 = 0f, string text = null)
    {
        return new EventTalkData { m_command = command, m_valueI_1 = i1, m_valueF_1 = f1, m_valueF_2 = f2, m_valueF_3 = f3, m_valueF_4 = f4, m_text = text };
    }

    // CHARACTER: Saizo's portrait left and an ally's right, the speaker lit, the ally facing him
    private static EventTalkData portraits(bool saizo, bool ally)
    {
        EventTalkData data = cmd(C.CHARACTER);
        data.m_bsSprite1 = s_saizo;
        data.m_bsActive1 = saizo;
        if (ally)
        {
            data.m_bsSprite2 = s_ally;
            data.m_bsActive2 = true;
            data.m_bsFlip2 = true;
        }
        return data;
    }

    // the event walls: left and right sides and a top, solid on the wall layer (23)
    private static GameObject wallPrefab()
    {
        GameObject wall = Engine.NewPrefab("EventWall");
        StageEventWall component = wall.AddComponent<StageEventWall>();
        Loader.set(component, "m_left", wallSide(wall, "Left", new Vector3(1f, 14f, 4f)));
        Loader.set(component, "m_right", wallSide(wall, "Right", new Vector3(1f, 14f, 4f)));
        Loader.set(component, "m_top", wallSide(wall, "Top", new Vector3(30f, 1f, 4f)));
        return wall;
    }

    private static Transform wallSide(GameObject wall, string name, Vector3 size)
    {
        GameObject side = Loader.child(wall, name, typeof(BoxCollider));
        side.layer = 23;
        side.GetComponent<BoxCollider>().size = size;
        return side.transform;
    }

    // the bound Mochizuki: his rescue states (bound; cut down, falling, then standing once on the
    // ground), on the invincible layer so that Saizo passes him
    private static GameObject mochizuki(Vector3 position)
    {
        GameObject go = Loader.child(ActionScene.m_placement, "rescue_mochizuki", typeof(SpriteRenderer), typeof(CharacterController), typeof(Animator));
        go.layer = 13;
        go.transform.position = position;
        CharacterController cc = go.GetComponent<CharacterController>();
        cc.center = new Vector3(0f, 0.65f, 0f);
        cc.radius = 0.3f;
        cc.height = 1.3f;
        RuntimeAnimatorController c = new RuntimeAnimatorController();
        c.clip("idle_01", 1f, null).clip("wait_01", 1f, null).clip("rescue_mochizuki_01", 1f, null).clip("rescue_mochizuki_02", 0.5f, null);
        c.to("rescue_mochizuki_02", "wait_01", "isGround", "@1");
        go.GetComponent<Animator>().runtimeAnimatorController = c;
        go.AddComponent<ResucueCharacterMochizuki>();
        return go;
    }
}
