using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Talvenor;

// ActionScene as its scene file would hold it on GameSceneManager's path without asset bundles:
// the managers, the stage placement (start point, start event), the stage's ground and walls,
// the camera, the UI canvas with the HUD and menus, the talk window, Saizo and the lock-on cursor.
// The stage and difficulty are GameSceneManager.AREA_ID/STAGE_ID/DIFFICULT, as the stage select
// sets them. The other host files (ActionEnemies, ActionSummons, ActionBosses, ActionEvents) add
// their objects by implementing one of the partial methods below, called at the end of build.
public static partial class ActionScene
{
    // the stage's span: the ground from LEFT to RIGHT at height 0, a wall at either end
    public const float LEFT = 0f;
    public const float RIGHT = 60f;
    public const float START_X = 4f;

    // what build made, for the other host files' parts
    public static GameSceneManager m_manager;
    public static StageData m_stageData;
    public static GameParamManager m_paramManager;
    public static GameObject m_placement;
    public static StageStartSetter m_setter;
    public static GameObject m_canvas;
    public static TalkWindow m_talkWindow;
    public static GameObject m_saizo;
    public static RuntimeAnimatorController m_saizoController;

    // the other host files' parts (each implemented in its own file; none: nothing is added)
    static partial void addEnemies();
    static partial void addSummons();
    static partial void addBosses();
    static partial void addEvents();

    public static void build()
    {
        collisionMatrix();
        m_manager = new GameObject("GameSceneManager").AddComponent<GameSceneManager>();
        new GameObject("TaskManager").AddComponent<StMonoBehaviourTaskManager>();
        m_stageData = stageData(GameSceneManager.AREA_ID, GameSceneManager.STAGE_ID);
        buildManagers();
        buildStage();
        m_placement = buildPlacement(startEvent(1, 2));
        m_setter = m_placement.GetComponent<StageStartSetter>();
        m_canvas = buildCanvas();
        m_talkWindow = buildTalkWindow();
        m_saizo = buildSaizo();
        GameObject lockOn = new GameObject("LockOn", typeof(SpriteRenderer));
        LockOnCursor cursor = lockOn.AddComponent<LockOnCursor>();
        Loader.set(m_saizo.GetComponent<PSaizo>(), "m_lockOnCursor", cursor);
        Loader.set(m_saizo.GetComponent<PSaizoEvent>(), "m_lockOnCursor", cursor);

        Loader.set(m_manager, "CAMERA_SHAKE", buildCamera(m_saizo.transform, m_stageData));
        Loader.set(m_manager, "m_setterDev", m_setter);
        Loader.set(m_manager, "m_playerDev", m_saizo);
        Loader.set(m_manager, "m_lockOnDev", lockOn);

        addEnemies();
        addSummons();
        addEvents();
        addBosses();
        if (ActionBundles.LOAD_ASSET_BUNDLE) ActionBundles.pack();
    }

    // the project's layer collision matrix (inferred from LayerManager's layer names): a side's
    // attacks and bullets (player 15/16, enemy 17/18) miss that side (player 9/20/21/28, enemy
    // 10/19/26) and the invincible layer 13; players, enemies and layer 13 pass through each other
    public static void collisionMatrix()
    {
        int[] player = { 9, 20, 21, 28 };
        int[] enemy = { 10, 19, 26 };
        foreach (int a in new[] { 15, 16 }) foreach (int b in player.Concat(new[] { 13, 15, 16 })) Physics.IgnoreLayerCollision(a, b);
        foreach (int a in new[] { 17, 18 }) foreach (int b in enemy.Concat(new[] { 13, 17, 18 })) Physics.IgnoreLayerCollision(a, b);
        foreach (int a in player) foreach (int b in enemy.Concat(new[] { 13 })) Physics.IgnoreLayerCollision(a, b);
        foreach (int b in enemy.Concat(new[] { 13 })) Physics.IgnoreLayerCollision(13, b);   // 13 hits nothing (StConstants.LAYERS.HIT_NONE)
        foreach (int b in new[] { 8, 17, 18 }) Physics.IgnoreLayerCollision(11, b);   // Unno's charge (11) dives below the ground, past his own attacks
    }

    // the stage's parameters (camera bounds, BGM), as its StageParam asset would hold them
    public static StageData stageData(int area, int stage)
    {
        StageData data = ScriptableObject.CreateInstance<StageData>();
        data.name = "Stage" + area.ToString("00") + "_" + stage.ToString("00");
        data.m_name = data.name;
        data.m_cameraL = LEFT + 8f;
        data.m_cameraR = RIGHT - 8f;
        data.m_cameraT = 10f;
        data.m_cameraB = 0f;
        return data;
    }

    // EnemyManager, GameParamManager (the attack params, made in code), DamageManager,
    // SpiritManager and the effect manager the attacks' hit effects play through
    private static void buildManagers()
    {
        new GameObject("EnemyManager").AddComponent<EnemyManager>().m_enemyPrefab = new List<GameObject>();
        m_paramManager = new GameObject("GameParamManager").AddComponent<GameParamManager>();
        m_paramManager.m_listAttackParam = attackParams("Saizo", 30, 2);
        m_paramManager.m_listAttackParamEnemy = attackParams("Enemy", 10, 5);

        DamageManager damage = new GameObject("DamageManager").AddComponent<DamageManager>();
        GameObject num = Engine.NewPrefab("DamageNum", typeof(SpriteRenderer));
        Loader.set(num.AddComponent<DamageNum>(), "m_numSR", new List<SpriteRenderer> { Loader.child(num, "Num0", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>(), Loader.child(num, "Num1", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>() });
        Loader.set(num.GetComponent<DamageNum>(), "m_baloonSR", num.GetComponent<SpriteRenderer>());
        Loader.set(damage, "PREFAB_DAMAGE", num);
        Loader.set(damage, "SPRITE_DAMAGE_NUM", Loader.sprites(10));
        Loader.set(damage, "SPRITE_DAMAGE_BALOON", Loader.sprites(2));

        SpiritManager spirit = new GameObject("SpiritManager").AddComponent<SpiritManager>();
        List<GameObject> spirits = new List<GameObject>();
        foreach (string size in new[] { "S", "M", "L" }) spirits.Add(Engine.NewPrefab("Spirit" + size, typeof(SpriteRenderer), typeof(ParticleSystem), typeof(SpiritBase)));
        Loader.set(spirit, "m_prefab", spirits);

        List<GameObject> effects = new List<GameObject>();
        for (int i = 0; i < 30; i++) effects.Add(Engine.NewPrefab("Effect" + i, typeof(EffectOneShot)));
        Loader.set(new GameObject("GameCommonEffectManager").AddComponent<EffectManager>(), "m_effectList", effects);
    }

    // count attack params (inferred values): power, a short knock-back away from the attacker
    public static List<GameParam_Attack> attackParams(string owner, int count, int pow)
    {
        List<GameParam_Attack> list = new List<GameParam_Attack>();
        for (int i = 0; i < count; i++)
        {
            GameParam_Attack p = ScriptableObject.CreateInstance<GameParam_Attack>();
            p.name = p.m_name = owner + "Attack" + i.ToString("00");
            p.m_pow = pow + i / 5;
            p.m_damageTime = 0.3f;
            p.m_pushBack = new Vector2(3f, 0f);
            p.m_pushBackTime = 0.1f;
            p.m_guardReduce = 1;
            list.Add(p);
        }
        return list;
    }

    // the ground (layer 8) from LEFT to RIGHT and a wall at either end
    private static void buildStage()
    {
        GameObject model = new GameObject("StageModel");
        solid(model, "Ground", new Vector3((LEFT + RIGHT) / 2, -1f, 0f), new Vector3(RIGHT - LEFT + 4f, 2f, 4f));
        solid(model, "WallL", new Vector3(LEFT - 1f, 5f, 0f), new Vector3(2f, 14f, 4f));
        solid(model, "WallR", new Vector3(RIGHT + 1f, 5f, 0f), new Vector3(2f, 14f, 4f));
    }

    private static void solid(GameObject parent, string name, Vector3 center, Vector3 size)
    {
        GameObject go = Loader.child(parent, name);
        go.layer = 8;
        go.transform.position = center;
        go.AddComponent<BoxCollider>().size = size;
    }

    // the stage placement "Stage01_01_Placement" (the name the dev path finds for every stage)
    // with its StageStartSetter: start point, start event, no start characters
    public static GameObject buildPlacement(EventTalk start)
    {
        GameObject placement = new GameObject("Stage01_01_Placement");
        StageStartSetter setter = placement.AddComponent<StageStartSetter>();
        GameObject point = Loader.child(placement, "StartPoint");
        point.transform.position = new Vector3(START_X, 0f, 0f);
        Loader.set(setter, "m_startPoint", point);
        Loader.set(setter, "m_event", start);
        Loader.set(setter, "m_eventChara", new List<CharacterBase>());
        return placement;
    }

    // a stage opening: fade, the window in, the talk table's rows first..last, the window out,
    // the stage title, then play (END_STAGE_CONTINUE ends the event; BATTLE_START would keep
    // it waiting for event enemies, and no later event could run)
    public static EventTalk startEvent(int first, int last)
    {
        EventTalk ev = ScriptableObject.CreateInstance<EventTalk>();
        ev.data = new List<EventTalkData> { command(EventTalkData.COMMAND.FADE_IN, 0, 0.5f), command(EventTalkData.COMMAND.WINDOW_IN) };
        for (int row = first; row <= last; row++) ev.data.Add(command(EventTalkData.COMMAND.TALK_ID, row));
        ev.data.Add(command(EventTalkData.COMMAND.WINDOW_OUT));
        ev.data.Add(command(EventTalkData.COMMAND.ANNOUNCE_SSTART));
        ev.data.Add(command(EventTalkData.COMMAND.END_STAGE_CONTINUE));
        return ev;
    }

    public static EventTalkData command(EventTalkData.COMMAND c, int i1 = 0, float f1 = 0f)
    {
        return new EventTalkData { m_command = c, m_valueI_1 = i1, m_valueF_1 = f1 };
    }

    // the camera follows Saizo within the stage's bounds
    private static CameraShake buildCamera(Transform target, StageData stage)
    {
        GameObject camera = new GameObject("ActionMainCamera", typeof(Camera));
        camera.transform.position = new Vector3(0f, 0f, -10f);
        CameraShake shake = camera.AddComponent<CameraShake>();
        shake.m_mainTarget = target;
        shake.m_targetOffset = new Vector3(0f, 2f, 0f);
        shake.m_limitLeft = stage.m_cameraL;
        shake.m_limitRight = stage.m_cameraR;
        shake.m_limitTop = stage.m_cameraT;
        shake.m_limitBottom = stage.m_cameraB;
        return shake;
    }

    // a counter's number images (SPRITE_NUM: placeholder sprites named by their digit), showing 0
    private static void digits(MonoBehaviour counter, int count, GameObject parent = null)
    {
        List<Sprite> sprites = Loader.sprites(10);
        for (int i = 0; i < 10; i++) sprites[i].name = i.ToString();
        List<Image> images = numbers(parent ?? counter.gameObject, count);
        foreach (Image image in images) image.sprite = sprites[0];
        Loader.set(counter, "SPRITE_NUM", sprites);
        Loader.set(counter, "m_numImageList", images);
    }

    private static List<Image> numbers(GameObject parent, int count)
    {
        List<Image> list = new List<Image>();
        for (int i = 0; i < count; i++) list.Add(Loader.add<Image>(parent, "Num" + i));
        return list;
    }

    private static List<GameObject> icons(GameObject parent, string name, int count)
    {
        List<GameObject> list = new List<GameObject>();
        for (int i = 0; i < count; i++) list.Add(Loader.inactive(Loader.add<Image>(parent, name + i).gameObject));
        return list;
    }

    private static Text label(GameObject parent, string name, int word)
    {
        return Loader.word(parent, name, word);
    }

    // "GameSceneUICanvas": GameSceneUIManager's menus and announcements, and the HUD
    private static GameObject buildCanvas()
    {
        GameObject canvas = new GameObject("GameSceneUICanvas", typeof(RectTransform));
        GameSceneUIManager ui = canvas.AddComponent<GameSceneUIManager>();
        buildHud(canvas);

        GameObject pause = Loader.inactive(Loader.child(canvas, "PauseMenu", typeof(RectTransform)));
        label(pause, "Title", 123);
        label(pause, "Resume", 124);
        Loader.set(ui, "m_pauseMenu", pause);
        Loader.set(ui, "m_pauseKeyConfig", Loader.inactive(Loader.child(canvas, "PauseKeyConfig", typeof(RectTransform))));
        Loader.set(ui, "m_pauseConfirm", confirmWindow(canvas, "PauseConfirm"));
        Loader.set(ui, "m_confirmWindow", new[] { confirmWindow(canvas, "BackTitleConfirm"), confirmWindow(canvas, "RetireConfirm") });

        ActionUIContinue cont = Loader.inactive(Loader.child(canvas, "Continue", typeof(RectTransform))).AddComponent<ActionUIContinue>();
        label(cont.gameObject, "Title", 119);
        foreach (string field in new[] { "Continue", "SpiritTotal", "SpiritNext", "RetryUseCount" })
        {
            Loader.set(cont, "m_" + char.ToLower(field[0]) + field.Substring(1) + "Text", Loader.text(cont.gameObject, field));
        }
        Loader.set(ui, "m_continue", cont);

        ActionUIStageTitle title = Loader.inactive(Loader.child(canvas, "StageTitle", typeof(RectTransform))).AddComponent<ActionUIStageTitle>();
        Loader.set(title, "m_animator", title.gameObject.AddComponent<Animator>());
        Loader.set(title, "m_text", Loader.text(title.gameObject, "Text"));
        Loader.set(ui, "m_stageTitle", title);

        Loader.set(ui, "m_announceRetire", announce(canvas, "AnnounceRetire", 120));
        Loader.set(ui, "m_announceClear", announce(canvas, "AnnounceClear", 114));
        Animator result = announce(canvas, "ResultMenu", 115);
        Loader.set(ui, "m_resultMenu", result);
        // the run's figures: a label (Time, Kills, Max Combo, Spirits) and its value
        string[] rows = { "Time", "Kill", "Combo", "Spirit" };
        int[] words = { 100, 103, 102, 104 };
        for (int i = 0; i < rows.Length; i++) Loader.set(ui, "m_result" + rows[i], Loader.text(label(result.gameObject, rows[i], words[i]).gameObject, "Value"));
        return canvas;
    }

    private static ActionUIConfirmWindow confirmWindow(GameObject canvas, string name)
    {
        ActionUIConfirmWindow window = Loader.inactive(Loader.child(canvas, name, typeof(RectTransform))).AddComponent<ActionUIConfirmWindow>();
        Loader.set(window, "m_confirmText", Loader.text(window.gameObject, "Text"));
        return window;
    }

    // an announcement: a panel with its title word, played as one placeholder clip
    private static Animator announce(GameObject canvas, string name, int word)
    {
        GameObject panel = Loader.inactive(Loader.child(canvas, name, typeof(RectTransform)));
        label(panel, "Title", word);
        return panel.AddComponent<Animator>();
    }

    // the HUD: HP and skill gauges, combo, time, kills, max combo, spirits, items, status panel
    private static void buildHud(GameObject canvas)
    {
        GameObject status = Loader.child(canvas, "Status", typeof(RectTransform));
        ActionStatusUIController controller = status.AddComponent<ActionStatusUIController>();
        Loader.set(controller, "m_animator", status.AddComponent<Animator>());
        Loader.set(controller, "m_counterBaseRT", (RectTransform)Loader.child(status, "Counter", typeof(RectTransform)).transform);

        GamePlayerParamUI param = Loader.add<GamePlayerParamUI>(status, "PlayerParam");
        foreach (string gauge in new[] { "HpGauge", "HpGaugeBase", "HpGaugeCover", "SkillGauge" })
        {
            Loader.set(param, "m_" + char.ToLower(gauge[0]) + gauge.Substring(1) + "RT", (RectTransform)Loader.add<Image>(param.gameObject, gauge).transform);
        }
        Loader.set(param, "m_stockBaseSprite", Loader.sprites(2));
        List<GameObject> stocks = icons(param.gameObject, "Stock", 5);
        Loader.set(param, "m_gaugeStockList", stocks);
        Loader.set(param, "m_gaugeStockBaseImageList", numbers(param.gameObject, 5));
        Loader.set(param, "m_skillGaugeEfAnimator", Loader.inactive(Loader.child(param.gameObject, "SkillGaugeEf", typeof(RectTransform))).AddComponent<Animator>());
        Loader.set(param, "m_skillGaugeMaxEfObj", Loader.inactive(Loader.child(param.gameObject, "SkillGaugeMaxEf", typeof(RectTransform))));
        Loader.set(param, "m_revivalIconList", icons(param.gameObject, "Revival", 3));
        Loader.set(param, "m_substituteIconList", icons(param.gameObject, "Substitute", 3));
        Loader.set(param, "m_kiwamiIconList", icons(param.gameObject, "Kiwami", 3));

        GameSceneCombo combo = Loader.add<GameSceneCombo>(canvas, "Combo");
        GameObject comboBase = Loader.child(combo.gameObject, "Base", typeof(RectTransform));
        Loader.set(combo, "m_baseObj", comboBase);
        digits(combo, 4, comboBase);
        Loader.set(combo, "m_numAnimator", comboBase.AddComponent<Animator>());
        Loader.set(combo, "m_comboGaugeRT", (RectTransform)Loader.add<Image>(comboBase, "Gauge").transform);

        GameObject counter = status.transform.Find("Counter").gameObject;
        digits(Loader.add<ActionUITime>(counter, "Time"), 4);
        digits(Loader.add<ActionUIKillCount>(counter, "Kill"), 4);
        digits(Loader.add<ActionUIComboMaxCount>(counter, "ComboMax"), 4);
        digits(Loader.add<ActionUISpiritCount>(counter, "Spirit"), 7);
        ActionUIItemCount item = Loader.add<ActionUIItemCount>(counter, "Item");
        Loader.set(item, "m_makimonoList", icons(item.gameObject, "Scroll", 3));
        Loader.set(item, "m_letterList", icons(item.gameObject, "Letter", 1));
    }

    // "TalkWindow": the window (its open/close clips), the typed text, name plate, portraits
    private static TalkWindow buildTalkWindow()
    {
        GameObject root = new GameObject("TalkWindow", typeof(RectTransform));
        TalkWindow talk = root.AddComponent<TalkWindow>();
        GameObject window = Loader.child(root, "Window", typeof(RectTransform), typeof(Animator));
        Loader.set(talk, "m_windowAnim", window.AddComponent<StAnimatorController>());
        Loader.set(talk, "m_talkText", Loader.text(window, "Text").gameObject.AddComponent<TalkText>());
        Loader.set(talk, "m_talkWaitCursor", Loader.inactive(Loader.add<Image>(window, "WaitCursor").gameObject));
        List<Image> bsList = new List<Image>();
        for (int i = 0; i < 4; i++) bsList.Add(Loader.inactive(Loader.add<Image>(root, "Bs" + i).gameObject).GetComponent<Image>());
        Loader.set(talk, "m_bsList", bsList);
        Image name = Loader.add<Image>(window, "Name");
        Loader.set(talk, "m_nameBase", name.gameObject);
        Loader.set(talk, "m_nameImage", name);
        Loader.set(talk, "m_nameText", Loader.text(name.gameObject, "Text"));
        List<Sprite> names = Loader.sprites(RoomScene.CHARA_COUNT);
        for (int i = 0; i < names.Count; i++) names[i].name = "Name" + i;
        Loader.set(talk, "m_nameSpriteList", names);
        GameObject bg = Loader.inactive(Loader.child(root, "Bg", typeof(RectTransform)));
        Loader.set(talk, "m_bgObj", bg);
        Loader.set(talk, "m_bgImage", bg.AddComponent<Image>());
        Loader.set(talk, "m_bgPrefabList", new List<GameObject>());
        return talk;
    }

    // Saizo: PSaizo and PSaizoEvent with his CharacterController and Animator (the placeholder
    // controller), ground collision, attack collision, shuriken, effects and status
    private static GameObject buildSaizo()
    {
        GameObject saizo = new GameObject("Saizo", typeof(SpriteRenderer), typeof(CharacterController), typeof(Animator));
        saizo.layer = 9;
        m_saizoController = saizoController();
        saizo.GetComponent<Animator>().runtimeAnimatorController = m_saizoController;
        PSaizo player = saizo.AddComponent<PSaizo>();
        PSaizoEvent ev = saizo.AddComponent<PSaizoEvent>();
        Loader.child(saizo, "CollisionGround").AddComponent<PlayerCollision>();

        GameParam_Status status = ScriptableObject.CreateInstance<GameParam_Status>();
        status.name = status.m_name = "Saizo";
        status.m_hpMax = 40;
        status.m_speed = 6f;
        status.m_jump = 12f;
        status.m_damage_time = 1f;
        status.m_nockback_time = 1f;
        player.m_param = status;
        player.m_charaEvent = ev;
        // the CharacterController's two sizes (standing, sliding), feet at the origin
        player.m_ccStateCenter = new List<Vector2> { new Vector2(0f, 0.65f), new Vector2(0f, 0.35f) };
        player.m_ccStateRadius = new List<float> { 0.3f, 0.3f };
        player.m_ccStateHeight = new List<float> { 1.3f, 0.7f };
        player.m_centerHeight = 0.65f;

        // the attack collision sits two levels down (AttackCollision finds its character there)
        GameObject attack = Loader.child(Loader.child(saizo, "Attack"), "Collision", typeof(BoxCollider));
        attack.layer = 15;
        attack.GetComponent<BoxCollider>().isTrigger = true;
        attack.GetComponent<BoxCollider>().center = new Vector3(0.8f, 0.65f, 0f);
        attack.GetComponent<BoxCollider>().size = new Vector3(1.2f, 1.2f, 2f);
        PSaizoAttackCollision collision = attack.AddComponent<PSaizoAttackCollision>();

        BulletManager bullet = Loader.child(saizo, "Bullet").AddComponent<BulletManager>();
        bullet.transform.localPosition = new Vector3(0f, 0.65f, 0f);
        bullet.m_list = new List<GameObject> { shuriken("Shuriken", typeof(AttackBullet)), shuriken("ShurikenPenetrate", typeof(AttackBulletPenetrate)), shuriken("ShurikenKiwami", typeof(AttackBullet)) };

        PlayerSetEffectManager effects = effectSet(saizo, 8);

        foreach (MonoBehaviour b in new MonoBehaviour[] { player, ev })
        {
            Loader.set(b, "m_attackCollision", collision);
            Loader.set(b, "m_bullet", bullet);
            Loader.set(b, "m_peMan", effects);
        }
        Loader.set(player, "m_charaDummy", Loader.inactive(Loader.child(saizo, "Dummy", typeof(SpriteRenderer))));
        return saizo;
    }

    // a character's effects (PlayerSetEffectManager): count placeholder particle effects
    public static PlayerSetEffectManager effectSet(GameObject chara, int count)
    {
        PlayerSetEffectManager effects = Loader.child(chara, "Effect").AddComponent<PlayerSetEffectManager>();
        List<PlayerSetEffect> effectList = new List<PlayerSetEffect>();
        for (int i = 0; i < count; i++)
        {
            GameObject ef = Loader.inactive(Loader.child(effects.gameObject, "Effect" + i, typeof(ParticleSystem)));
            PlayerSetEffect e = ef.AddComponent<PlayerSetEffect>();
            Loader.set(e, "m_ps", ef.GetComponent<ParticleSystem>());
            effectList.Add(e);
        }
        Loader.set(effects, "m_effectList", effectList);
        return effects;
    }

    // a shuriken prefab: a trigger on the player-bullet layer with its attack param
    private static GameObject shuriken(string name, System.Type type)
    {
        GameObject prefab = Engine.NewPrefab(name, typeof(SpriteRenderer), typeof(SphereCollider));
        prefab.layer = 16;
        prefab.GetComponent<SphereCollider>().isTrigger = true;
        prefab.GetComponent<SphereCollider>().radius = 0.2f;
        ((AttackBullet)prefab.AddComponent(type)).m_param = attackParams(name, 1, 1)[0];
        return prefab;
    }

    // Saizo's placeholder AnimatorController: the states PlayerBase and PSaizoEvent play or wait
    // for, the transitions the parameters PlayerBase sets select, each clip's animation events
    // (normalized time) and the state after its end. More states (e.g. a summon's) are added to
    // m_saizoController with c.clip/c.to/c.on.
    public static RuntimeAnimatorController saizoController()
    {
        RuntimeAnimatorController c = new RuntimeAnimatorController();
        c.clip("wait_01", 1f, null).clip("idle_01", 1f, null).clip("run_01", 0.6f, null);
        c.clip("jump_up", 0.4f, null).clip("jump_down", 0.4f, null);
        c.clip("guard_01", 0.4f, null).on("guard_01", 0f, "guardStart");
        c.clip("charge_01", 1f, null);
        // played by the code, which also ends them
        c.clip("dash_air", 0.3f, null).clip("sliding_01", 0.3f, null).clip("damage_01", 0.3f, null).clip("grab_01", 1f, null);
        c.clip("kemuridama_01", 0.5f, "wait_01");
        c.to("jump_up", "jump_down", "moveY<0").to("jump_down", "wait_01", "isGround");
        foreach (string s in new[] { "wait_01", "idle_01", "run_01" })
        {
            if (s != "run_01") c.to(s, "run_01", "isGround", "moveX>0.1").to(s, "run_01", "isGround", "moveX<-0.1");
            c.to(s, "jump_up", "moveY>0.1").to(s, "jump_down", "!isGround", "moveY<-0.1");
            c.to(s, "attack_01", "attackBool", "isGround");
            c.to(s, "shot_01", "shotBoolF", "isGround", "!shotMax").to(s, "shot_02", "shotBoolB", "isGround", "!shotMax");
            c.to(s, "guard_01", "guard").to(s, "charge_01", "charge");
        }
        c.to("run_01", "wait_01", "moveX<0.1", "moveX>-0.1");
        c.to("guard_01", "wait_01", "!guard").to("charge_01", "wait_01", "!charge");
        // the ground combo: each attack sets its param, strikes, then opens the next for a while
        attack(c, "attack_01", 0, "wait_01");
        attack(c, "attack_02", 0, "wait_01");
        attack(c, "attack_03", 6, "wait_01");
        c.to("attack_01", "attack_02", "attackBool", "combo").to("attack_02", "attack_03", "attackBool", "combo");
        // in the air
        foreach (string s in new[] { "jump_up", "jump_down" })
        {
            c.to(s, "attack_air_01", "attackBool");
            c.to(s, "shot_air_01", "shotBoolF", "!shotMax").to(s, "shot_air_02", "shotBoolB", "!shotMax");
        }
        attack(c, "attack_air_01", 0, "jump_down");
        // shuriken: forward (shot 0) and backward (shot 1), on the ground and in the air
        c.clip("shot_01", 0.3f, "wait_01").on("shot_01", 0.3f, "shot", 0);
        c.clip("shot_02", 0.3f, "wait_01").on("shot_02", 0.3f, "shot", 1);
        c.clip("shot_air_01", 0.3f, "jump_down").on("shot_air_01", 0.3f, "shot", 0);
        c.clip("shot_air_02", 0.3f, "jump_down").on("shot_air_02", 0.3f, "shot", 1);
        return c;
    }

    private static void attack(RuntimeAnimatorController c, string state, int param, string next)
    {
        c.clip(state, 0.4f, next);
        c.on(state, 0f, "combo_enable", 0).on(state, 0.1f, "setParam_Attack", param).on(state, 0.25f, "collision_attack", 0.1f);
        c.on(state, 0.4f, "combo_enable", 1).on(state, 0.95f, "combo_enable", 0);
    }
}
