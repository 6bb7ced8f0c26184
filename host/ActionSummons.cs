using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// ActionScene's summons as the stage's prefabs would hold them: the nine allies (summon ids 0-8:
// Seikai, Mochizuki, Kosuke, Kamanosuke, Jinpachi, Unno, Juzo, Sasuke, Yukimura, the names of
// skills 42-50) with their events, attack collisions, bullet managers and bullets and placeholder
// controllers, handed to Saizo with his summon state; the skill ring in the HUD, the summon
// cut-in with its portraits, and CombiSummonEffectManager with the combinations' effects.
public static partial class ActionScene
{
    public static readonly string[] ALLIES = { "Seikai", "Mochizuki", "Kosuke", "Kamanosuke", "Jinpachi", "Unno", "Juzo", "Sasuke", "Yukimura" };
    // the voice ids of summon id i start at VOICE[i] * 100 (SummonCutIn's voice table)
    private static readonly int[] VOICE = { 1, 2, 6, 3, 4, 7, 8, 9, 10 };

    static partial void addSummons()
    {
        // the allies stand on the player's layers: they pass through him and each other;
        // Yukimura dashes through the enemies on 13; Layer.HIDE (= StConstant.LAYER_DEACTIVE_MAP_OBJECT) touches nothing
        int[] player = { 9, 20, 21, 28 };
        foreach (int a in player) foreach (int b in player) Physics.IgnoreLayerCollision(a, b);
        foreach (int b in new[] { 10, 19, 26 }) Physics.IgnoreLayerCollision(13, b);
        for (int i = 0; i < 32; i++) Physics.IgnoreLayerCollision(Layer.HIDE, i);

        // Saizo's summon: the cut-in, then the ally
        m_saizoController.clip("shokan_01", 1f, "wait_01").on("shokan_01", 0.1f, "summonCutIn").on("shokan_01", 0.5f, "summon");
        List<GameObject> prefabs = new List<GameObject> { seikai(), mochizuki(), kosuke(), kamanosuke(), jinpach(), unno(), juzoSelecter(), sasuke(), yukimura() };
        Loader.set(m_saizo.GetComponent<PSaizo>(), "m_summonPrefabList", prefabs);

        buildSkillRing();
        buildCutIn();
        GameObject combi = new GameObject("CombiSummonEffectManager");
        List<GameObject> effects = new List<GameObject>();
        foreach (string name in new[] { "CombiKosuke", "CombiSeikai", "CombiJinpachi" }) effects.Add(oneShot(name, 2f));
        Loader.set(combi.AddComponent<CombiSummonEffectManager>(), "PREFAB_BASE", effects);
    }

    // the ring (its parent is hidden when no summon is learnt): five icons, the arrow
    private static void buildSkillRing()
    {
        GameObject ringBase = Loader.child(m_canvas, "SkillRing", typeof(RectTransform));
        GameObject ring = Loader.child(ringBase, "Ring", typeof(RectTransform));
        Animator animator = ring.AddComponent<Animator>();
        animator.enabled = false;   // the ring steps it by hand
        animator.runtimeAnimatorController = new RuntimeAnimatorController().clip("SkillRing_01", 0.25f, null).clip("SkillRing_02", 0.25f, null);
        ActionUISkillRing skillRing = ring.AddComponent<ActionUISkillRing>();
        List<ActionUISkillIcon> icons = new List<ActionUISkillIcon>();
        for (int i = 0; i < 5; i++) icons.Add(Loader.add<Image>(ring, "Icon" + i).gameObject.AddComponent<ActionUISkillIcon>());
        Loader.set(skillRing, "m_skillIconList", icons);
        Loader.set(skillRing, "m_iconAll", named(ALLIES));
        Loader.set(skillRing, "m_arrowObj", Loader.add<Image>(ring, "Arrow").gameObject);
    }

    // the cut-in: three portrait images (Kosuke comes with his double), the portraits by
    // summon id then the double's and the knock-out's, the cut-in and knock-out animators
    private static void buildCutIn()
    {
        GameObject cutIn = Loader.child(m_canvas, "SummonCutIn", typeof(RectTransform));
        SummonCutIn manager = cutIn.AddComponent<SummonCutIn>();
        List<Image> images = new List<Image>();
        for (int i = 0; i < 3; i++) images.Add(Loader.add<Image>(cutIn, "Chara" + i));
        Loader.set(manager, "m_characterImage", images);
        List<string> portraits = new List<string>(ALLIES) { "KosukeDouble", "KnockOut" };
        Loader.set(manager, "m_bsList", named(portraits.ToArray()));
        Loader.set(manager, "m_animatorCI", Loader.child(cutIn, "CutIn", typeof(RectTransform)).AddComponent<Animator>());
        Loader.set(manager, "m_animatorKO", Loader.inactive(Loader.child(cutIn, "KnockOut", typeof(RectTransform))).AddComponent<Animator>());
    }

    private static List<Sprite> named(string[] names)
    {
        List<Sprite> sprites = Loader.sprites(names.Length);
        for (int i = 0; i < names.Length; i++) sprites[i].name = names[i];
        return sprites;
    }

    private static GameObject oneShot(string name, float live)
    {
        GameObject prefab = Engine.NewPrefab(name, typeof(ParticleSystem));
        Loader.set(prefab.AddComponent<EffectOneShot>(), "m_time_live", live);
        return prefab;
    }

    // an ally's prefab: the root with its Summon* (and the CharacterController of those that
    // walk or fall), the sprite child (SpriteRenderer, Animator with the placeholder controller,
    // the *Event, the state it starts in), its effects; attack voices x04/x05 (inferred)
    private static T ally<T, E>(string name, int id, RuntimeAnimatorController c, string start, bool walks) where T : SummonCharacterBase where E : SummonCharacterEventBase
    {
        GameObject root = Engine.NewPrefab("Summon" + name);
        root.layer = LayerManager.PLAYER;
        GameObject sprite = Loader.child(root, "Sprite", typeof(SpriteRenderer), typeof(Animator));
        sprite.GetComponent<Animator>().runtimeAnimatorController = c;
        Loader.set(sprite.AddComponent<SummonAnimeStarter>(), "START_ANIM_NAME", start);
        if (walks)
        {
            CharacterController cc = root.AddComponent<CharacterController>();
            cc.center = new Vector3(0f, 0.65f, 0f);
            cc.radius = 0.3f;
            cc.height = 1.3f;
        }
        T chara = root.AddComponent<T>();
        E ev = sprite.AddComponent<E>();
        Loader.set(chara, "m_charaEvent", ev);
        Loader.set(chara, "m_voiceAttack", new List<int> { VOICE[id] * 100 + 4, VOICE[id] * 100 + 5 });
        Loader.set(ev, "m_charaBase", chara);
        Loader.set(ev, "m_efManager", effectSet(root, 5));
        return chara;
    }

    // the attack collision (a trigger on the player-attack layer) with its params, set on the event
    private static void attack<C>(SummonCharacterEventBase ev, Vector3 center, Vector3 size, int paramCount) where C : AttackCollision
    {
        GameObject go = Loader.child(Loader.child(ev.transform.parent.gameObject, "Attack"), "Collision", typeof(BoxCollider));
        go.layer = LayerManager.ATTACK_PLAYER;
        BoxCollider box = go.GetComponent<BoxCollider>();
        box.isTrigger = true;
        box.center = center;
        box.size = size;
        Loader.set(ev, "m_attackCollision", go.AddComponent<C>());
        Loader.set(ev, "m_apList", attackParams(ev.GetType().Name, paramCount, 3));
    }

    // a bullet manager at the ally's middle with a bullet per level
    private static void bullets<M>(SummonCharacterEventBase ev, System.Func<int, GameObject> bullet) where M : BulletManager
    {
        M manager = Loader.child(ev.transform.parent.gameObject, "Bullet").AddComponent<M>();
        manager.transform.localPosition = new Vector3(0f, 0.65f, 0f);
        manager.m_list = new List<GameObject> { bullet(1), bullet(2), bullet(3) };
        Loader.set(ev, "m_bulletManager", manager);
    }

    // the fighters' moves: wait, run, jump and fall by the parameters SummonFighterBase sets
    private static RuntimeAnimatorController fighter()
    {
        RuntimeAnimatorController c = new RuntimeAnimatorController();
        c.clip("idle_01", 1f, null).clip("run_01", 0.6f, null).clip("jump_up", 0.4f, null).clip("jump_down", 0.4f, null).clip("damage_01", 0.3f, null);
        c.to("idle_01", "run_01", "isGround", "moveX>0.1").to("idle_01", "run_01", "isGround", "moveX<-0.1").to("run_01", "idle_01", "moveX<0.1", "moveX>-0.1");
        foreach (string s in new[] { "idle_01", "run_01" }) c.to(s, "jump_up", "!isGround", "moveY>0.1").to(s, "jump_down", "!isGround", "moveY<-0.1");
        c.to("jump_up", "jump_down", "moveY<0").to("jump_down", "idle_01", "isGround");
        return c;
    }

    // a strike: its param, then the collision for a moment, back to waiting at the end
    private static RuntimeAnimatorController strike(RuntimeAnimatorController c, string state, int param)
    {
        return c.clip(state, 0.5f, "idle_01").on(state, 0.2f, "setParam_Attack", param).on(state, 0.3f, "collision_attack", 0.2f);
    }

    // Seikai falls from the sky and slams the ground (a wide blow on the ground), then leaves
    private static GameObject seikai()
    {
        RuntimeAnimatorController c = new RuntimeAnimatorController().clip("summon_01", 1f, null).clip("summon_02", 1f, null);
        c.clip("summon_03", 0.5f, null).on("summon_03", 0.9f, "finish");
        SummonSeikai s = ally<SummonSeikai, SummonSeikaiEvent>("Seikai", 0, c, "summon_01", true);
        attack<SummonSeikaiAttackCollision>(s.GetComponentInChildren<SummonSeikaiEvent>(), new Vector3(0f, 0.5f, 0f), Vector3.one, 3);
        return s.gameObject;
    }

    // Mochizuki throws a bomb that bursts on what it meets
    private static GameObject mochizuki()
    {
        RuntimeAnimatorController c = fighter().clip("attack_01", 0.6f, "idle_01").on("attack_01", 0.4f, "shot", 0);
        SummonMochizuki s = ally<SummonMochizuki, SummonMochizukiEvent>("Mochizuki", 1, c, "idle_01", true);
        bullets<SummonMochizukiBulletManager>(s.GetComponentInChildren<SummonMochizukiEvent>(), bomb);
        return s.gameObject;
    }

    private static GameObject bomb(int lv)
    {
        GameObject prefab = Engine.NewPrefab("MochizukiBomb" + lv, typeof(Rigidbody), typeof(SphereCollider), typeof(BoxCollider));
        prefab.layer = LayerManager.BULLET_PLAYER;
        prefab.GetComponent<SphereCollider>().isTrigger = true;
        prefab.GetComponent<SphereCollider>().radius = 0.2f;
        BoxCollider burst = prefab.GetComponent<BoxCollider>();
        burst.isTrigger = true;
        burst.size = new Vector3(1f + lv, 1f + lv, 2f);
        burst.enabled = false;
        SummonMochizukiBomb b = prefab.AddComponent<SummonMochizukiBomb>();
        b.m_param = attackParams("MochizukiBomb", 1, 2 + lv)[0];
        Loader.set(b, "m_bomb", Loader.child(prefab, "Bomb", typeof(SpriteRenderer)));
        Loader.set(b, "m_effect", Loader.inactive(Loader.child(prefab, "Burst", typeof(ParticleSystem))));
        return prefab;
    }

    // Kosuke sets down his charms: the orbs gather (combined with Sasuke and Yukimura out), the
    // charm's effect on Saizo, the healing, then he leaves
    private static GameObject kosuke()
    {
        RuntimeAnimatorController c = new RuntimeAnimatorController().clip("summon_01", 3f, null);
        c.on("summon_01", 0.05f, "convination", 0).on("summon_01", 0.3f, "playerEffect", 0).on("summon_01", 0.4f, "efficacy", 0).on("summon_01", 0.95f, "finish");
        SummonKosuke s = ally<SummonKosuke, SummonKosukeEvent>("Kosuke", 2, c, "summon_01", false);
        List<ConvergeParticlePoint> orbs = new List<ConvergeParticlePoint>();
        for (int i = 0; i < 2; i++) orbs.Add(Loader.child(s.gameObject, "Orb" + i, typeof(ParticleSystem)).AddComponent<ConvergeParticlePoint>());
        Loader.set(s, "m_convergeParticleList", orbs);
        Loader.set(s.GetComponentInChildren<SummonKosukeEvent>(), "m_playerEfPrefab", new List<GameObject> { oneShot("KosukeCharm1", 1f), oneShot("KosukeCharm2", 1f), oneShot("KosukeCharm3", 1f) });
        return s.gameObject;
    }

    // Kamanosuke throws at every enemy in sight on camera
    private static GameObject kamanosuke()
    {
        RuntimeAnimatorController c = fighter().clip("attack_01", 0.6f, "idle_01").on("attack_01", 0.5f, "shot", 0);
        SummonKamanosuke s = ally<SummonKamanosuke, SummonKamanosukeEvent>("Kamanosuke", 3, c, "idle_01", true);
        bullets<SummonKamanosukeBulletManager>(s.GetComponentInChildren<SummonKamanosukeEvent>(), lv => shuriken("KamanosukeBullet" + lv, typeof(SummonKamanosukeBullet)));
        return s.gameObject;
    }

    // Jinpachi's secret art: a blow around him growing with his level, then he leaves
    private static GameObject jinpach()
    {
        RuntimeAnimatorController c = new RuntimeAnimatorController().clip("summon_01", 2f, null);
        c.on("summon_01", 0.1f, "effectSp", 0).on("summon_01", 0.3f, "setParam_Attack", 0).on("summon_01", 0.3f, "collision_attack", 0.5f).on("summon_01", 0.95f, "finish");
        SummonJinpach s = ally<SummonJinpach, SummonJinpachEvent>("Jinpachi", 4, c, "summon_01", false);
        attack<SummonJinpachAttackCollision>(s.GetComponentInChildren<SummonJinpachEvent>(), new Vector3(0f, 0f, 0f), Vector3.one, 3);
        return s.gameObject;
    }

    // Unno flies by Saizo and dives onto the enemies
    private static GameObject unno()
    {
        RuntimeAnimatorController c = new RuntimeAnimatorController().clip("idle_01", 1f, null).clip("attack_01", 0.5f, null).clip("jump_up_01", 0.5f, null).clip("damage_01", 0.3f, null);
        SummonUnno s = ally<SummonUnno, SummonUnnoEvent>("Unno", 5, c, "idle_01", true);
        attack<SummonUnnoAttackCollision>(s.GetComponentInChildren<SummonUnnoEvent>(), new Vector3(0f, 0.65f, 0f), new Vector3(1.2f, 1.2f, 2f), 3);
        return s.gameObject;
    }

    // Juzo: the selecter makes the Juzo of the summon's level (his build grows with it)
    private static GameObject juzoSelecter()
    {
        GameObject selecter = Engine.NewPrefab("SummonJuzoSelecter");
        List<GameObject> levels = new List<GameObject>();
        for (int lv = 1; lv <= 3; lv++)
        {
            SummonJuzo s = ally<SummonJuzo, SummonJuzoEvent>("Juzo" + lv, 6, strike(fighter(), "attack_01", 0), "idle_01", true);
            Loader.set(s, "m_checkRayHeightList", new List<float> { 0.5f, 1f });
            SummonJuzoEvent ev = s.GetComponentInChildren<SummonJuzoEvent>();
            attack<SummonJuzoAttackCollision>(ev, new Vector3(0.6f + 0.2f * lv, 0.65f, 0f), new Vector3(1f + 0.4f * lv, 1.3f, 2f), 1);
            Loader.set(ev, "m_apList", attackParams("SummonJuzo" + lv, 1, 2 + lv));
            levels.Add(s.gameObject);
        }
        Loader.set(selecter.AddComponent<SummonJuzoSelecter>(), "m_juzoPrefab", levels);
        return selecter;
    }

    // Sasuke: the sword, his doubles' shuriken, the switch to the back line and back
    private static GameObject sasuke()
    {
        RuntimeAnimatorController c = strike(fighter(), "attack_01", 0);
        c.clip("bunshin_01", 0.8f, "idle_01").on("bunshin_01", 0.1f, "createTargetList").on("bunshin_01", 0.5f, "bunshinShot", 0);
        c.clip("bunshin_02", 0.8f, "idle_01").on("bunshin_02", 0.1f, "createTargetList").on("bunshin_02", 0.4f, "bunshinShot", 0).on("bunshin_02", 0.6f, "bunshinShot", 1);
        c.clip("move_line_01", 0.3f, null).clip("move_line_02", 0.3f, null).clip("attack_03", 0.5f, null);
        strike(c, "attack_04", 1);
        SummonSasuke s = ally<SummonSasuke, SummonSasukeEvent>("Sasuke", 7, c, "idle_01", true);
        SummonSasukeEvent ev = s.GetComponentInChildren<SummonSasukeEvent>();
        attack<SummonSasukeAttackCollision>(ev, new Vector3(0.8f, 0.65f, 0f), new Vector3(1.2f, 1.2f, 2f), 30);
        bullets<SummonSasukeBulletManager>(ev, lv => shuriken("SasukeBullet" + lv, typeof(AttackBullet)));
        return s.gameObject;
    }

    // Yukimura: he winds up, vanishes and dashes through; the blow covers the way he went
    private static GameObject yukimura()
    {
        RuntimeAnimatorController c = fighter().clip("attack_01", 0.4f, null).clip("attack_01_02", 0.4f, "idle_01");
        c.on("attack_01_02", 0f, "setParam_Attack", 0).on("attack_01_02", 0.05f, "collision_attack", 0.2f);
        SummonYukimura s = ally<SummonYukimura, SummonYukimuraEvent>("Yukimura", 8, c, "idle_01", true);
        attack<SummonYukimuraAttackCollision>(s.GetComponentInChildren<SummonYukimuraEvent>(), Vector3.zero, Vector3.one, 3);
        return s.gameObject;
    }
}
