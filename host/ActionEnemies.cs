using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// ActionScene's enemies and items as the stage's prefabs and placement would hold them:
// EnemyManager's enemy prefabs (in the order of its gallery flags: dog, mouse, flying squirrel,
// ox, rabbit) with their events, collisions and placeholder controllers, its bullets, the
// markers and the generator that place enemies with their GameParam_Status and EnemyAction,
// the stage's scroll and letter (flags from the stage's row), and the item announcement.
public static partial class ActionScene
{
    // the enemies' status and script by prefab name (inferred values)
    public static Dictionary<string, GameParam_Status> m_enemyStatus;
    public static Dictionary<string, EnemyAction> m_enemyAction;

    static partial void addEnemies()
    {
        m_enemyStatus = new Dictionary<string, GameParam_Status>
        {
            // hp, speed, jump, bullet speed, spirits, migawari chance (%)
            { "EnemyDog", status("EnemyDog", 6, 3f, 10f, 0f, 12, 25) },
            { "EnemyMouse", status("EnemyMouse", 4, 3f, 8f, 0f, 8, 0) },
            { "EnemyMusasabi", status("EnemyMusasabi", 4, 2f, 0f, 4f, 10, 0) },
            { "EnemyOx", status("EnemyOx", 20, 2f, 8f, 0f, 30, 0) },
            { "EnemyRabbit", status("EnemyRabbit", 5, 2f, 8f, 0f, 10, 0) },
        };
        m_enemyAction = new Dictionary<string, EnemyAction>
        {
            // turn to Saizo, walk to him, strike when near, wait, again
            { "EnemyDog", action(true, ea(EnemyActionData.COMMAND.DIR_PLAYER), ea(EnemyActionData.COMMAND.MOVE_PLAYER, 2f), ea(EnemyActionData.COMMAND.ATTACK_01), ea(EnemyActionData.COMMAND.WAIT, 1f), ea(EnemyActionData.COMMAND.COMMAND_BACK, 0f, 4)) },
            // run to and fro twice, then charge
            { "EnemyMouse", action(false, ea(EnemyActionData.COMMAND.DIR_PLAYER), ea(EnemyActionData.COMMAND.COMMAND_LOOP_S, 0f, 2), ea(EnemyActionData.COMMAND.MOVE_FRONT, 1f), ea(EnemyActionData.COMMAND.DIR, 0f, 0), ea(EnemyActionData.COMMAND.COMMAND_LOOP_E), ea(EnemyActionData.COMMAND.ATTACK_03), ea(EnemyActionData.COMMAND.WAIT, 1f), ea(EnemyActionData.COMMAND.COMMAND_BACK, 0f, 7)) },
            // drop a shot now and then
            { "EnemyMusasabi", action(false, ea(EnemyActionData.COMMAND.SHOT_01), ea(EnemyActionData.COMMAND.WAIT, 2f), ea(EnemyActionData.COMMAND.COMMAND_BACK, 0f, 2)) },
            { "EnemyOx", action(false, ea(EnemyActionData.COMMAND.DIR_PLAYER), ea(EnemyActionData.COMMAND.MOVE_PLAYER, 2f), ea(EnemyActionData.COMMAND.ATTACK_02), ea(EnemyActionData.COMMAND.WAIT, 1.5f), ea(EnemyActionData.COMMAND.COMMAND_BACK, 0f, 4)) },
            // turn to Saizo and shoot at him
            { "EnemyRabbit", action(false, ea(EnemyActionData.COMMAND.DIR_PLAYER), ea(EnemyActionData.COMMAND.SHOT_01), ea(EnemyActionData.COMMAND.WAIT, 1.5f), ea(EnemyActionData.COMMAND.COMMAND_BACK, 0f, 3)) },
        };

        GameObject manager = GameObject.Find("EnemyManager");
        List<GameObject> prefabs = manager.GetComponent<EnemyManager>().m_enemyPrefab;
        prefabs.Add(enemy<EnemyDog, EnemyEventBase>("EnemyDog", dogController(), false));
        prefabs.Add(enemy<EnemyMouse, EnemyEventBase>("EnemyMouse", chargeController("attack_03"), false));
        prefabs.Add(enemy<EnemyMusasabi, EnemyEventMusasabi>("EnemyMusasabi", enemyController(), true));
        prefabs.Add(enemy<EnemyOx, EnemyEventBase>("EnemyOx", chargeController("attack_02"), false));
        prefabs.Add(enemy<EnemyRabbit, EnemyEventRabbit>("EnemyRabbit", shotController(), false));
        manager.GetComponent<EnemyManager>().m_materialList = new List<Material> { new Material((Shader)null) };
        manager.AddComponent<EnemyBullet>().m_list = enemyBullets();

        placeEnemies();
        placeItems();
        GameObject announce = Loader.inactive(Loader.child(m_canvas, "ItemAnnounce", typeof(RectTransform)));
        ActionUIItemAnnounce itemAnnounce = announce.AddComponent<ActionUIItemAnnounce>();
        Loader.set(itemAnnounce, "m_animator", announce.AddComponent<Animator>());
        Loader.set(itemAnnounce, "m_text", Loader.text(announce, "Text"));
        Loader.set(m_canvas.GetComponent<GameSceneUIManager>(), "m_itemAnnounce", itemAnnounce);
    }

    public static GameParam_Status status(string name, int hp, float speed, float jump, float bullet, int spirit, int migawari)
    {
        GameParam_Status s = ScriptableObject.CreateInstance<GameParam_Status>();
        s.name = s.m_name = name;
        s.m_hpMax = hp;
        s.m_speed = speed;
        s.m_jump = jump;
        s.m_speed_bullet_1 = bullet;
        s.m_spirit = spirit;
        s.m_nockback_x = 1f;
        s.m_nockback_y = 1f;
        s.m_nockback_time = 1f;
        s.m_damage_time = 1f;
        s.m_valueI_1 = migawari;
        return s;
    }

    private static EnemyAction action(bool attackNear, params EnemyActionData[] data)
    {
        EnemyAction a = ScriptableObject.CreateInstance<EnemyAction>();
        a.FLAG_ATTACK_NEAR = attackNear;
        a.FLAG_WALL_REF = true;
        a.data = new List<EnemyActionData>(data);
        return a;
    }

    private static EnemyActionData ea(EnemyActionData.COMMAND c, float time = 0f, int value = 0)
    {
        return new EnemyActionData { m_command = c, m_time = time, m_valueI = value };
    }

    // an enemy prefab: the character with its CharacterController (feet at the origin) and
    // respawn; child 0 its sprite with the Animator and the enemy event the clips call, and under
    // it the attack collision in front at mid height (enemy-attack layer 17), where shots start
    private static GameObject enemy<TEnemy, TEvent>(string name, RuntimeAnimatorController controller, bool flying)
        where TEnemy : EnemyBaseEa where TEvent : EnemyEventBase
    {
        GameObject root = Engine.NewPrefab(name, typeof(CharacterController), typeof(CharacterRespawn));
        root.layer = 10;
        CharacterController cc = root.GetComponent<CharacterController>();
        cc.center = new Vector3(0f, 0.5f, 0f);
        cc.radius = 0.4f;
        cc.height = 1f;
        GameObject sprite = Loader.child(root, "Sprite", typeof(SpriteRenderer), typeof(Animator));
        sprite.GetComponent<Animator>().runtimeAnimatorController = controller;
        TEvent ev = sprite.AddComponent<TEvent>();
        GameObject attack = Loader.child(sprite, "AttackCollision", typeof(BoxCollider));
        attack.layer = 17;
        attack.transform.localPosition = new Vector3(0.6f, 0.5f, 0f);
        attack.GetComponent<BoxCollider>().isTrigger = true;
        attack.GetComponent<BoxCollider>().size = new Vector3(1f, 1f, 2f);
        Loader.set(ev, "m_attackCollision", attack.AddComponent<AttackCollision>());
        Loader.set(ev, "m_apList", attackParams(name, 2, 3));
        Loader.set(ev, "BULLET_ID_F", 0);
        Loader.set(ev, "BULLET_ID_B", 1);
        Loader.set(ev, "SMASH_SPRITE", new Sprite());
        TEnemy enemy = root.AddComponent<TEnemy>();
        enemy.m_charaEvent = ev;
        enemy.m_centerHeight = 0.5f;
        Loader.set(enemy, "m_flying", flying);
        return root;
    }

    // the enemies' bullets by id: 0 forward, 1 aimed (enemy-bullet layer 18), 9 a downed enemy
    // smashed into the others (player-bullet layer 16); the ids between are not used here
    private static List<GameObject> enemyBullets()
    {
        List<GameObject> list = new List<GameObject> { bullet("EnemyShot", typeof(AttackBullet), 18), bullet("EnemyShotAim", typeof(AttackBullet), 18) };
        while (list.Count < 9) list.Add(null);
        GameObject smash = bullet("EnemySmash", typeof(AttackBulletSmash), 16);
        Loader.child(smash, "Sprite", typeof(SpriteRenderer));
        list.Add(smash);
        return list;
    }

    // a shot like Saizo's shuriken, on the given layer
    private static GameObject bullet(string name, System.Type type, int layer)
    {
        GameObject prefab = shuriken(name, type);
        prefab.layer = layer;
        return prefab;
    }

    // the states every enemy's code plays: idle, damage (ended by the code), down (its end tells
    // downFinish), the attack (its param, then the strike) and the shots (shot 0 / shot 1)
    private static RuntimeAnimatorController enemyController()
    {
        RuntimeAnimatorController c = new RuntimeAnimatorController();
        c.clip("idle_01", 1f, null).clip("damage_01", 0.3f, null);
        c.clip("down_01", 0.6f, null).on("down_01", 0.9f, "downFinish");
        strike(c, "attack_01", 0.5f, "idle_01", 0.1f);
        return c;
    }

    private static void strike(RuntimeAnimatorController c, string state, float length, string next, float time)
    {
        c.clip(state, length, next).on(state, 0.1f, "setParam_Attack", 0).on(state, 0.5f, "collision_attack", time);
    }

    private static RuntimeAnimatorController shotController()
    {
        RuntimeAnimatorController c = enemyController();
        c.clip("shot_01", 0.5f, "idle_01").on("shot_01", 0.5f, "shot", 0);
        c.clip("shot_02", 0.5f, "idle_01").on("shot_02", 0.5f, "shot", 1);
        return c;
    }

    // the dog's leap attack and the pounce after its migawari
    private static RuntimeAnimatorController dogController()
    {
        RuntimeAnimatorController c = enemyController();
        strike(c, "attack_02", 0.5f, "idle_01", 0.1f);
        strike(c, "jump_down_attack_01", 0.5f, "idle_01", 0.1f);
        return c;
    }

    // a charge: the wind-up (its end is read by the code), then the run that strikes (the code ends it)
    private static RuntimeAnimatorController chargeController(string attack)
    {
        RuntimeAnimatorController c = enemyController();
        c.clip(attack, 0.5f, null);
        c.clip(attack + "_02", 1f, null).on(attack + "_02", 0f, "setParam_Attack", 1).on(attack + "_02", 0.01f, "collision_attack", 3f);
        return c;
    }

    // what stands on a stage (inferred; the stage prefabs are not here), beyond the view at the
    // start: on stage 1-1 a flying squirrel and a dog (turned away), on the later stages a mouse,
    // a rabbit, an ox and a generator of dogs
    private static void placeEnemies()
    {
        if (GameSceneManager.AREA_ID == 1 && GameSceneManager.STAGE_ID == 1)
        {
            marker("EnemyMusasabi", 30f, 3f, -1f);
            marker("EnemyDog", 42f, 0f, 1f);
            return;
        }
        marker("EnemyMouse", 30f, 0f, -1f);
        marker("EnemyRabbit", 36f, 0f, -1f);
        marker("EnemyOx", 44f, 0f, -1f);
        EnemyGenerater generater = Loader.child(m_placement, "EnemyGenerater").AddComponent<EnemyGenerater>();
        generater.transform.localPosition = new Vector3(50f, 0f, 0f);
        generater.transform.localScale = new Vector3(-1f, 1f, 1f);
        Loader.set(generater, "m_name", "EnemyDog");
        Loader.set(generater, "m_status", m_enemyStatus["EnemyDog"]);
        Loader.set(generater, "m_action", m_enemyAction["EnemyDog"]);
        Loader.set(generater, "m_generateTime", 3f);
        Loader.set(generater, "m_maxCreate", 2);
    }

    // a marker timed for its first Update: in the scene GameSceneManager finds EnemyManager only at its Start
    public static EnemyCreateMarker marker(string name, float x, float y, float dir)
    {
        EnemyCreateMarker marker = Loader.child(m_placement, "Marker" + name).AddComponent<EnemyCreateMarker>();
        marker.m_timing = EnemyCreateMarker.TIMING.UPDATE;
        marker.transform.localPosition = new Vector3(x, y, 0f);
        marker.transform.localScale = new Vector3(dir, 1f, 1f);
        marker.m_name = name;
        marker.m_status = m_enemyStatus[name];
        marker.m_action = m_enemyAction[name];
        return marker;
    }

    // the stage's scrolls and letters low over the ground (Saizo's center is at his feet), with
    // the flags of the stage's row; a scroll's skill is the one whose lock flags hold its flag
    private static void placeItems()
    {
        DB_StageInfo info = DatabaseManager.getStageInfo(GameSceneManager.AREA_ID, GameSceneManager.STAGE_ID);
        float x = 24f;
        foreach (int flag in info.m_makimonoFlag) item(StageItemBase.ITEM_TYPE.MAKIMONO, flag, scrollSkill(flag), x++);
        foreach (int flag in info.m_letterFlag) item(StageItemBase.ITEM_TYPE.LETTER, flag, -1, x++);
    }

    private static int scrollSkill(int flag)
    {
        for (int i = 0; i < DatabaseManager.getSkillParam().getDataCount(); i++)
        {
            if (DatabaseManager.getSkillParam(i).m_lockFlagList.Contains(flag)) return DatabaseManager.getSkillParam(i).m_id;
        }
        return -1;
    }

    private static void item(StageItemBase.ITEM_TYPE type, int flag, int skill, float x)
    {
        StageItemBase item = Loader.child(m_placement, type + "_" + flag, typeof(SpriteRenderer)).AddComponent<StageItemBase>();
        item.transform.localPosition = new Vector3(x, 0.35f, 0f);
        Loader.set(item, "TYPE", type);
        Loader.set(item, "FLAG", flag);
        Loader.set(item, "SKILL_ID", skill);
    }
}
