using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Talvenor;
using C = EnemyActionData.COMMAND;

// ActionScene's boss stages, as their placements hold them. The playable stages of areas 3-5
// (StageSelectUI.checkDevImplementedStage: 3-4, 4-3, 4-4, 5-4) and the last of areas 1-2 hold a
// boss; which boss where is inferred: 1-4 Juzo, 2-4 Sasuke, 3-4 Seikai with Isa, 4-3 Saizo,
// 4-4 Unno, 5-4 Ieyasu. The bosses' code places them around x = 0 (move points, pillars, lines
// at z 2-5.3), so a boss stage is a corridor from x -60 and then the arena, x -13..13 with ground
// into the back line. Each boss is a prefab (its event on the sprite, attack collision, bullets,
// targets), placed in the placement; the event area a few steps into the arena (the boss then on
// camera) fights the boss as its event character (BATTLE_START waits for its eventNextOrder),
// then clears the stage. Its HP bar is the canvas's "EnemyParam". A stage without a boss ends at its goal.
public static partial class ActionScene
{
    static partial void addBosses()
    {
        ActionBosses.build(GameSceneManager.AREA_ID * 10 + GameSceneManager.STAGE_ID);
    }
}

public static class ActionBosses
{
    public const float ARENA = 13f;
    public const float CORRIDOR = -60f;

    // what build made, for the tests
    public static BossBase m_boss;

    public static void build(int stage)
    {
        m_boss = null;
        Func<GameObject> prefab;
        switch (stage)
        {
            case 14: prefab = juzo; break;
            case 24: prefab = sasuke; break;
            case 34: prefab = seikai; break;
            case 43: prefab = saizo; break;
            case 44: prefab = unno; break;
            case 54: prefab = ieyasu; break;
            default: ActionEvents.goal(); return;
        }
        arena();
        GameObject boss = UnityEngine.Object.Instantiate(prefab());
        boss.name = boss.name.Replace("(Clone)", "");
        boss.transform.SetParent(ActionScene.m_placement.transform, false);
        m_boss = boss.GetComponent<BossBase>();
        Loader.set(m_boss, "m_eventEnemyFlag", true);
        ActionEvents.eventArea(-6f, Vector3.zero, fight(stage)).addEventChara(m_boss);
        hpBar();
        cutIn();
    }

    // the corridor and the arena: the ground from CORRIDOR to ARENA, into the back line, walls at
    // either end; Saizo starts at the corridor's left
    private static void arena()
    {
        Transform model = GameObject.Find("StageModel").transform;
        model.Find("Ground").position = new Vector3((CORRIDOR + ARENA) / 2f, -1f, 2.5f);
        model.Find("Ground").GetComponent<BoxCollider>().size = new Vector3(ARENA - CORRIDOR + 4f, 2f, 11f);
        model.Find("WallL").position = new Vector3(CORRIDOR - 1f, 5f, 2.5f);
        model.Find("WallR").position = new Vector3(ARENA + 1f, 5f, 2.5f);
        foreach (string wall in new[] { "WallL", "WallR" }) model.Find(wall).GetComponent<BoxCollider>().size = new Vector3(2f, 14f, 11f);
        ActionScene.m_placement.transform.Find("StartPoint").position = new Vector3(CORRIDOR + ActionScene.START_X, 0f, 0f);
        CameraShake camera = GameObject.Find("ActionMainCamera").GetComponent<CameraShake>();
        camera.m_limitLeft = CORRIDOR + 8f;
        camera.m_limitRight = 4f;
    }

    // the fight's event: the fight (held until the boss's eventNextOrder), then the event again,
    // on 5-4 Lord Yukimura freed, and the clear. The arena stays open behind Saizo: CAMERA_FIX's
    // event walls (layer 23) stop the boss without being the walls it turns at (layers 8, 25)
    private static EventTalkData[] fight(int stage)
    {
        List<EventTalkData> ev = new List<EventTalkData>
        {
            ActionScene.command(EventTalkData.COMMAND.BATTLE_START), ActionScene.command(EventTalkData.COMMAND.BATTLE_END),
            ActionScene.command(EventTalkData.COMMAND.WAIT, 0, 3f),
        };
        if (stage == 54) ev.AddRange(ActionEvents.yukimuraFreed());
        ev.Add(ActionScene.command(EventTalkData.COMMAND.END_STAGE_CLEAR));
        return ev.ToArray();
    }

    // the boss HP bar (GameEnemyParamUI, hidden until a fight shows it): a 400 px gauge
    private static void hpBar()
    {
        GameObject bar = Loader.inactive(Loader.child(ActionScene.m_canvas, "EnemyParam", typeof(RectTransform)));
        Loader.set(bar.AddComponent<GameEnemyParamUI>(), "m_hpGaugeRT", (RectTransform)Loader.add<Image>(bar, "HpGauge").transform);
    }

    // the cut-in the finish plays (SummonCutIn.finishCutIn: KO, slow motion): portraits,
    // 11 busts, the cut-in and knock-out clips
    private static void cutIn()
    {
        GameObject go = Loader.child(ActionScene.m_canvas, "SummonCutIn", typeof(RectTransform));
        SummonCutIn cut = go.AddComponent<SummonCutIn>();
        List<Image> images = new List<Image>();
        for (int i = 0; i < 3; i++) images.Add(Loader.add<Image>(go, "Chara" + i));
        Loader.set(cut, "m_characterImage", images);
        Loader.set(cut, "m_bsList", Loader.sprites(11));
        foreach (string clip in new[] { "CI", "KO" })
        {
            Animator animator = Loader.child(go, clip, typeof(RectTransform), typeof(Animator)).GetComponent<Animator>();
            animator.runtimeAnimatorController = new RuntimeAnimatorController().clip(clip == "CI" ? "summon_cutin00" : "knockout", 1f, null);
            Loader.set(cut, "m_animator" + clip, animator);
        }
    }

    // ---- the bosses ----

    // Juzo, the archer: jumps between his points (front and back), three arrows ahead, a marked
    // shot at where Saizo stood, a volley
    private static GameObject juzo()
    {
        RuntimeAnimatorController c = controller("run_01", "run_02", "run_03");
        c.clip("shot_01", 0.8f, "idle_01").on("shot_01", 0.5f, "shot", 0);
        c.clip("shot_02", 0.4f, "idle_01").on("shot_02", 0.1f, "targetLock").on("shot_02", 0.6f, "shot", 1);
        c.clip("shot_03", 0.8f, "idle_01").on("shot_03", 0.2f, "targetLock").on("shot_03", 0.6f, "shot", 1);
        EnemyAction[] ea = {
            action(C.DIR_PLAYER, C.SHOT_01, C.WAIT, C.RANDOM_01, C.DIR_PLAYER, C.SHOT_02, C.WAIT, C.COMMAND_BACK),
            action(C.DIR_PLAYER, C.SHOT_02, C.RANDOM_01, C.DIR_PLAYER, C.SHOT_01, C.WAIT, C.COMMAND_BACK),
        };
        GameObject boss = prefab<BossJuzo, BossJuzoEvent>("BossJuzo", status("Juzo", 12, 1.5f, 8f, 3, 0.3f), c, ea, 8, 4);
        boss.transform.position = Vector3.zero;
        BossJuzoEvent ev = boss.GetComponentInChildren<BossJuzoEvent>(true);
        Loader.set(ev, "m_bulletList", new List<GameObject> { bullet("JuzoBullet02", typeof(BossJuzoBullet02), true), bullet("JuzoArrow", typeof(AttackBullet)) });
        Loader.set(ev, "m_target", Engine.NewPrefab("JuzoTarget", typeof(SpriteRenderer), typeof(BossJuzoTarget)));
        return boss;
    }

    // Sasuke: doubles that throw at Saizo then a dash along the ground, shuriken from the back
    // line or the pillar, the rolling attack from the back
    private static GameObject sasuke()
    {
        RuntimeAnimatorController c = controller("bunshin_01", "attack_02", "climb_01");
        c.clip("attack_03", 0.6f, "idle_01").clip("attack_02_02", 0.5f, "idle_01");
        c.clip("moveLine_01", 0.4f, null).clip("moveLine_02", 0.4f, null);
        c.clip("shot_01", 0.4f, "idle_01").on("shot_01", 0.5f, "shot", 0);
        c.clip("shot_climb_01", 0.4f, "climb_01").on("shot_climb_01", 0.5f, "shot", 0);
        EnemyAction[] ea = {
            action(C.DIR_PLAYER, C.SHOT_01, C.WAIT, C.RANDOM_01, C.ATTACK_02, C.SHOT_01, C.WAIT, C.COMMAND_BACK),
            action(C.DIR_PLAYER, C.SHOT_02, C.WAIT, C.SHOT_01, C.WAIT, C.RANDOM_01, C.ATTACK_02, C.WAIT, C.COMMAND_BACK),
        };
        GameObject boss = prefab<BossSasuke, BossSasukeEvent>("BossSasuke", status("Sasuke", 12, 4f, 6f, 3, 0.3f), c, ea, 8, 4);
        GameObject shadow = bullet("SasukeBunshin", typeof(BossSasukeBunshinBullet), true);
        Loader.set(boss.GetComponentInChildren<BossSasukeEvent>(true), "m_bulletList", new List<GameObject> { shadow, bullet("SasukeShuriken", typeof(AttackBullet)) });
        Loader.set(boss.GetComponent<BossSasuke>(), "m_bunshinEf", new List<GameObject> { Loader.inactive(Loader.child(boss, "BunshinEf0")), Loader.inactive(Loader.child(boss, "BunshinEf1")) });
        return boss;
    }

    // Seikai with Isa: Isa thrown as a boomerang at Saizo, the fire on the ground
    private static GameObject seikai()
    {
        RuntimeAnimatorController c = controller();
        c.clip("attack_02", 0.8f, "idle_01").on("attack_02", 0f, "linkAnim", "attack_02");
        c.on("attack_02", 0.3f, "setParam_Attack", 0).on("attack_02", 0.35f, "collision_attack", 0.3f);
        c.clip("shot_01", 0.6f, "idle_01").on("shot_01", 0.4f, "shotIsa").on("shot_01", 0.4f, "isaShow", 0);
        c.clip("shot_02", 0.6f, "idle_01").on("shot_02", 0.4f, "shotIsa").on("shot_02", 0.4f, "isaShow", 0);
        EnemyAction[] ea = {
            action(C.DIR_PLAYER, C.RANDOM_01, C.WAIT, C.COMMAND_BACK),
            action(C.DIR_PLAYER, C.SHOT_01, C.DIR_PLAYER, C.ATTACK_02, C.COMMAND_BACK),
        };
        GameObject boss = prefab<BossSeikai, BossSeikaiEvent>("BossSeikai", status("Seikai", 12, 2f, 8f, 3, 0.3f), c, ea, 8, 4);
        boss.GetComponent<BossSeikai>().m_param.m_speed_bullet_1 = 9f;
        boss.GetComponentInChildren<AttackCollision>(true).GetComponent<BoxCollider>().size = new Vector3(2.5f, 1.5f, 2f);
        GameObject isa = Loader.child(boss, "isa", typeof(SpriteRenderer), typeof(Animator));
        isa.transform.localPosition = new Vector3(0.5f, 1.2f, 0f);
        isa.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController().clip("idle_01", 1f, null).clip("attack_02", 0.8f, "idle_01");
        GameObject boomerang = Loader.inactive(Loader.child(boss, "IsaBullet", typeof(SphereCollider)));
        boomerang.layer = 18;
        boomerang.GetComponent<SphereCollider>().isTrigger = true;
        boomerang.GetComponent<SphereCollider>().radius = 0.4f;
        Loader.child(boomerang, "Sprite", typeof(SpriteRenderer));
        BulletIsa bulletIsa = boomerang.AddComponent<BulletIsa>();
        bulletIsa.m_param = ActionScene.attackParams("Isa", 1, 2)[0];
        Loader.set(boss.GetComponent<BossSeikai>(), "m_isa", isa.AddComponent<BossSeikaiIsa>());
        Loader.set(boss.GetComponent<BossSeikai>(), "m_isaBullet", bulletIsa);
        return boss;
    }

    // Saizo's double: Saizo's moves (combo, slide, guard and counter, substitute, throw) and shuriken
    private static GameObject saizo()
    {
        RuntimeAnimatorController c = controller("guard_01", "sliding_01", "sp_mozuotoshi");
        foreach (string s in new[] { "attack_01", "attack_04", "attack_05", "attack_sp_02", "attack_sp_03" })
        {
            c.clip(s, 0.5f, "idle_01").on(s, 0.2f, "setParam_Attack", 0).on(s, 0.3f, "collision_attack", 0.15f);
        }
        c.clip("shot_01", 0.4f, "idle_01").on("shot_01", 0.3f, "shot", 0);
        c.clip("shot_air_01", 0.4f, "jump_down").on("shot_air_01", 0.3f, "shot", 0);
        EnemyAction[] ea = {
            action(C.DIR_PLAYER, C.MOVE_PLAYER, C.ATTACK_01, C.WAIT, C.SHOT_01, C.WAIT, C.COMMAND_BACK),
            action(C.DIR_PLAYER, C.MOVE_PLAYER, C.ATTACK_01, C.ATTACK_01, C.SHOT_01, C.COMMAND_BACK),
        };
        ea[0].data[1].m_time = ea[1].data[1].m_time = 2f;
        GameObject boss = prefab<BossSaizo, BossSaizoEvent>("BossSaizo", status("SaizoShadow", 12, 4f, 12f, 0, 0f), c, ea, 8, 4);
        BossSaizoEvent ev = boss.GetComponentInChildren<BossSaizoEvent>(true);
        Loader.set(ev, "m_apList", ActionScene.attackParams("SaizoShadow", 10, 1));
        BulletManager bullets = Loader.child(boss, "Bullet").AddComponent<BulletManager>();
        bullets.transform.localPosition = new Vector3(0f, 0.65f, 0f);
        bullets.m_list = new List<GameObject> { bullet("SaizoShadowShuriken", typeof(AttackBullet)) };
        Loader.set(ev, "m_bullet", bullets);
        return boss;
    }

    // Unno, in the air: dives at Saizo from above (through the ground), shots at him, the back line
    private static GameObject unno()
    {
        RuntimeAnimatorController c = controller("attack_01");
        c.on("attack_01", 0f, "setParam_Attack", 0).on("attack_01", 0f, "collision_attack", 2f);
        c.clip("shot_02", 0.6f, "idle_01").on("shot_02", 0.5f, "shot", 1);
        EnemyAction[] ea = {
            action(C.RANDOM_01, C.WAIT, C.SHOT_01, C.WAIT, C.MOVE_LINE_FRONT, C.COMMAND_BACK),
            action(C.RANDOM_01, C.WAIT, C.SHOT_02, C.WAIT, C.MOVE_LINE_FRONT, C.SHOT_01, C.WAIT, C.COMMAND_BACK),
        };
        GameObject boss = prefab<BossUnno, BossUnnoEvent>("BossUnno", status("Unno", 12, 2f, 0f, 0, 0f), c, ea, 8, 4);
        Loader.set(boss.GetComponent<BossUnno>(), "m_flying", true);
        boss.transform.position = new Vector3(5.5f, 5.4f, 0f);
        Loader.set(boss.GetComponentInChildren<BossUnnoEvent>(true), "m_bulletList", new List<GameObject> { bullet("UnnoShot", typeof(AttackBullet)), bullet("UnnoShot2", typeof(AttackBullet)) });
        return boss;
    }

    // Ieyasu: the spark ball, leaves that call his soldiers, the crest over the arena, doubles
    private static GameObject ieyasu()
    {
        GameObject boss = ieyasuPrefab("BossIeyasu");
        GameObject double_ = ieyasuPrefab("BossIeyasuBunshin");
        Loader.set(double_.GetComponent<BossBase>(), "m_ea", action(C.DIR_PLAYER, C.SHOT_01, C.WAIT, C.ATTACK_01, C.WAIT, C.COMMAND_BACK));
        Loader.set(boss.GetComponent<BossIeyasuS>(), "m_bunshinPrefab", double_);
        return boss;
    }

    private static GameObject ieyasuPrefab(string name)
    {
        RuntimeAnimatorController c = controller();
        c.clip("attack_01", 0.6f, "idle_01").on("attack_01", 0.3f, "setParam_Attack", 0).on("attack_01", 0.35f, "collision_attack", 0.2f);
        c.clip("attack_02", 0.6f, "idle_01").on("attack_02", 0.5f, "bunshin");
        c.clip("attack_03", 1f, "idle_01").on("attack_03", 0f, "gomonState", 1).on("attack_03", 0.5f, "shot", 2).on("attack_03", 0.5f, "gomonSpeed", 3f);
        c.clip("shot_01", 0.6f, "idle_01").on("shot_01", 0.5f, "shot", 0);
        c.clip("shot_03", 0.6f, "idle_01").on("shot_03", 0.5f, "shot", 1);
        EnemyAction[] ea = {
            action(C.DIR_PLAYER, C.SHOT_01, C.WAIT, C.SHOT_02, C.WAIT, C.ATTACK_02, C.WAIT, C.COMMAND_BACK),
            action(C.DIR_PLAYER, C.ATTACK_03, C.WAIT, C.SHOT_01, C.SHOT_02, C.WAIT, C.COMMAND_BACK),
        };
        GameObject boss = prefab<BossIeyasuS, BossIeyasuSEvent>(name, status("Ieyasu", 12, 2f, 8f, 0, 0f), c, ea, 8, 4);
        BossIeyasuSEvent ev = boss.GetComponentInChildren<BossIeyasuSEvent>(true);
        GameObject spark = bullet("IeyasuSpark", typeof(BossIeyasuSSparkBall));
        Loader.child(spark, "Particle", typeof(ParticleSystem));
        GameObject crest = bullet("IeyasuCrest", typeof(BossIeyasuSGomonAttack));
        crest.GetComponent<SphereCollider>().radius = 2 * ARENA;
        crest.GetComponent<SphereCollider>().enabled = false;
        Loader.set(ev, "m_bulletList", new List<GameObject> { spark, bullet("IeyasuLeaf", typeof(BossIeyasuSEnemyLeaf)), crest });
        GameObject gomon = Loader.child(ev.gameObject, "Gomon", typeof(Animator));
        Loader.set(ev, "m_gomonEf", gomon.AddComponent<BossIeyasuSGomon>());
        Loader.set(gomon.GetComponent<BossIeyasuSGomon>(), "m_animator", gomon.GetComponent<Animator>());
        GameObject soldier = ieyasuSoldier();
        List<GameObject> markers = new List<GameObject>();
        for (int i = 0; i < 4; i++) markers.Add(marker(soldier));
        Loader.set(ev, "m_summonEnemy", markers);
        return boss;
    }

    // the soldier the leaves call (an EnemyBaseEa with its event), in EnemyManager's list: it
    // walks at Saizo and strikes
    private static GameObject ieyasuSoldier()
    {
        EnemyManager manager = GameObject.Find("EnemyManager").GetComponent<EnemyManager>();
        GameObject enemy = manager.getEnemyPrefab("IeyasuSoldier");
        if (enemy != null) return enemy;
        RuntimeAnimatorController c = controller();
        c.clip("attack_01", 0.6f, "idle_01").on("attack_01", 0.3f, "setParam_Attack", 0).on("attack_01", 0.35f, "collision_attack", 0.2f);
        enemy = prefab<EnemyBaseEa, EnemyEventBase>("IeyasuSoldier", status("IeyasuSoldier", 3, 2f, 8f, 0, 0f), c, new[] { action(C.MOVE_PLAYER, C.ATTACK_01, C.COMMAND_BACK) });
        enemy.GetComponent<EnemyBaseEa>().m_param.m_damage_time = 0.3f;
        manager.m_enemyPrefab.Add(enemy);
        return enemy;
    }

    // a marker that creates that enemy as a summon on its first Update, once the leaf has
    // handed it the summoner
    private static GameObject marker(GameObject enemy)
    {
        EnemyCreateMarker marker = Engine.NewPrefab("Marker" + enemy.name).AddComponent<EnemyCreateMarker>();
        marker.m_timing = EnemyCreateMarker.TIMING.UPDATE;
        marker.m_name = enemy.name;
        marker.m_summon = true;
        marker.m_status = enemy.GetComponent<EnemyBaseEa>().m_param;
        marker.m_action = action(C.MOVE_PLAYER, C.ATTACK_01, C.COMMAND_BACK);
        return marker.gameObject;
    }

    // ---- the parts ----

    // a boss prefab: the boss on the root (CharacterController, its status, first action script,
    // weaken thresholds and the scripts after them), its sprite with the placeholder controller and the
    // event first under it, the attack collision two levels down (enemy attack layer 17)
    private static GameObject prefab<TBoss, TEvent>(string name, GameParam_Status status, RuntimeAnimatorController c, EnemyAction[] ea, params int[] weakenHp)
        where TBoss : EnemyBaseEa where TEvent : CharacterEventBase
    {
        GameObject root = Engine.NewPrefab(name, typeof(CharacterController), typeof(CharacterRespawn));
        root.layer = 10;
        root.transform.position = new Vector3(4f, 0f, 0f);
        root.transform.localScale = new Vector3(-1f, 1f, 1f);
        CharacterController cc = root.GetComponent<CharacterController>();
        cc.center = new Vector3(0f, 0.65f, 0f);
        cc.radius = 0.3f;
        cc.height = 1.3f;
        GameObject sprite = Loader.child(root, "Sprite", typeof(SpriteRenderer), typeof(Animator));
        sprite.GetComponent<Animator>().runtimeAnimatorController = c;
        TEvent ev = sprite.AddComponent<TEvent>();
        TBoss boss = root.AddComponent<TBoss>();
        boss.m_param = status;
        boss.m_charaEvent = ev;
        boss.m_centerHeight = 0.65f;
        Loader.set(boss, "m_ea", ea[0]);
        if (boss is BossBase)
        {
            Loader.set(boss, "m_weakenHpList", new List<int>(weakenHp));
            Loader.set(boss, "m_weakenEaList", new List<EnemyAction>(ea).GetRange(1, ea.Length - 1));
        }
        GameObject attack = Loader.child(Loader.child(root, "Attack"), "Collision", typeof(BoxCollider));
        attack.layer = 17;
        attack.transform.localPosition = new Vector3(0f, 0.65f, 0f);
        attack.GetComponent<BoxCollider>().isTrigger = true;
        attack.GetComponent<BoxCollider>().center = new Vector3(0.8f, 0f, 0f);
        attack.GetComponent<BoxCollider>().size = new Vector3(1.2f, 1.2f, 2f);
        Loader.set(ev, "m_attackCollision", attack.AddComponent<AttackCollision>());
        if (ev is EnemyEventBase) Loader.set(ev, "m_apList", ActionScene.attackParams(name, 5, 1));
        return root;
    }

    // a placeholder controller: idle, damage, the down (its end: downFinish), a jump that lands
    // in idle, loops named
    private static RuntimeAnimatorController controller(params string[] loops)
    {
        RuntimeAnimatorController c = new RuntimeAnimatorController();
        c.clip("idle_01", 1f, null).clip("damage_01", 0.3f, null).clip("down_01", 1f, null).on("down_01", 0.99f, "downFinish");
        c.clip("jump_up", 0.5f, null).clip("jump_down", 0.5f, null).to("jump_down", "idle_01", "isGround");
        foreach (string loop in loops) c.clip(loop, 0.5f, null);
        return c;
    }

    // a boss's status (inferred values): HP, speed, jump, bullet speeds, spirits, the weaken pause,
    // value I1/F1 (shots in a volley and their interval)
    private static GameParam_Status status(string name, int hp, float speed, float jump, int volley, float interval)
    {
        GameParam_Status s = ScriptableObject.CreateInstance<GameParam_Status>();
        s.name = s.m_name = name;
        s.m_hpMax = hp;
        s.m_speed = speed;
        s.m_jump = jump;
        s.m_speed_bullet_1 = 6f;
        s.m_speed_bullet_2 = 6f;
        s.m_spirit = 100;
        s.m_damage_time = 1f;
        s.m_nockback_time = 1f;
        s.m_valueI_1 = volley;
        s.m_valueF_1 = interval;
        return s;
    }

    // an action script of commands: WAIT 1 s; COMMAND_BACK goes back to the first
    private static EnemyAction action(params C[] commands)
    {
        EnemyAction ea = ScriptableObject.CreateInstance<EnemyAction>();
        ea.data = new List<EnemyActionData>();
        foreach (C command in commands)
        {
            ea.data.Add(new EnemyActionData { m_command = command, m_time = 1f, m_valueI = command == C.COMMAND_BACK ? ea.data.Count : 0 });
        }
        return ea;
    }

    // a bullet prefab: a trigger on the enemy bullet layer (18) with its attack param
    private static GameObject bullet(string name, Type type, bool sprite = false)
    {
        GameObject prefab = Engine.NewPrefab(name, typeof(SphereCollider));
        prefab.layer = 18;
        prefab.GetComponent<SphereCollider>().isTrigger = true;
        prefab.GetComponent<SphereCollider>().radius = 0.2f;
        if (sprite) Loader.child(prefab, "Sprite", typeof(SpriteRenderer));
        ((AttackBullet)prefab.AddComponent(type)).m_param = ActionScene.attackParams(name, 1, 1)[0];
        return prefab;
    }
}
