/*
 * Runs the Ieyasu boss's state machine on top of BossBase. stateNormal removes a dummy once its
 * master's HP reaches 0; otherwise it switches to DAMAGE when HP reaches the next weakening
 * threshold or a stun hit lands. stateDamage plays the damage motion and then either goes to DEATH
 * at 0 HP or advances to the next threshold and action. stateDeath hands out the reward and, for
 * event enemies, moves the event on after the down animation. Dummies made by bunshin only feed
 * the skill gauge when hit.
 */
using UnityEngine;

/// <summary>
/// 敵ボスキャラ制御 - 家康
/// 追尾オーラ弾、敵を呼ぶ葉、御紋の攻撃、分身（イベントはBossIeyasuSEvent）
/// </summary>
public class BossIeyasuS : BossBase
{
    /// <summary>
    /// 分身のプレハブ
    /// </summary>
    [SerializeField]
    GameObject m_bunshinPrefab;

    /// <summary>
    /// 分身を置く位置（向きの後ろ）
    /// </summary>
    Vector3 m_bunshinOffset = new Vector3(-2f, 0, 0);

    /// <summary>
    /// ボスは常にカメラ内
    /// </summary>
    public override bool calcCameraIn()
    {
        return true;
    }

    /// <summary>
    /// ステート ノーマル
    /// </summary>
    public override void stateNormal()
    {
        base.stateNormal();

        //分身は本体が倒れたら消える
        if (m_dummyFlag && m_masterBoss.getHpNow() <= 0)
        {
            regist(false);
            Destroy(gameObject);
            return;
        }

        // The comparison is >= because one hit can take HP past the threshold. After the last
        // stage the threshold is 0, so this fires only at defeat. A stun starts the motion
        // whatever the HP.
        if (checkDamageMotionPossible() && (m_nextWeakenHp >= getHpNow() || m_damageAttribute == DamageAttribute.STUN))
        {
            m_state = STATE.DAMAGE;
        }
        // Cleared every frame so that a single stun hit triggers the damage state only once.
        m_damageAttribute = 0;
    }

    /// <summary>
    /// ステート ダメージ（弱体化）
    /// </summary>
    public override void stateDamage()
    {
        m_move = Vector3.zero;

        switch (m_phaseDamage)
        {
            case 0:
                m_charaEvent.resetAttack();
                ((BossIeyasuSEvent)m_charaEvent).deleteGomonC();
                // At 0 HP the motion lasts a fixed 1 (counted down by m_deltatime) before death,
                // instead of getDamageTime.
                m_time_damage = getHpNow() > 0 ? getDamageTime() : 1f;
                GameSceneManager.playVoice(getVoiceDamage());
                m_animator.Play("damage_01", 0, 0);
                m_phaseDamage++;
                break;

            case 1:
                m_time_damage -= m_deltatime;
                if (m_time_damage <= 0)
                {
                    m_phaseDamage = 0;
                    // An exact test works because BossBase.damage clamps HP at 0.
                    if (getHpNow() == 0)
                    {
                        m_state = STATE.DEATH;
                        break;
                    }
                    resetAnim();
                    m_state = STATE.NORMAL;
                    // This must come before shiftDmageNextAction, which picks its action from the
                    // raised m_weakenCount.
                    changeNextWeakenHp();
                    shiftDmageNextAction();
                }
                break;
        }
    }

    /// <summary>
    /// ステート 死亡
    /// </summary>
    public override void stateDeath()
    {
        m_move.x = 0;
        if (m_isGround && !m_isGroundRay)
        {
            m_move.y = 0;
        }
        // Horizontal motion stops and gravity keeps acting, so a boss defeated in the air falls
        // while going down.
        m_move.y -= m_gravity * m_deltatime;

        switch (m_phaseDeath)
        {
            case 0:
                // Runs once. The boss is deregistered and put on the invincible layer so it takes
                // no more hits, and the money drop uses the combo count stored at the breaking
                // hit.
                regist(false);
                gameObject.layer = LayerManager.INVINCIBLE;
                GameSceneManager.killCountAdd(1);
                GameSceneManager.m_spiritManager.createMoney(getSpirit(), m_center, true, m_breakTimeComboCount);
                m_animator.Play("down_01", 0, 0);
                m_phaseDeath++;
                break;

            case 1:
                if (m_downFinish)
                {
                    // This moves to phase 2, which no case handles, so the event is advanced only
                    // once.
                    m_phaseDeath++;
                    if (m_eventEnemyFlag)
                    {
                        GameSceneManager.m_eventManager.removeActionEventChara(this);
                        GameSceneManager.m_eventManager.eventNextOrder();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// ダメージ（分身はスキルゲージだけ）
    /// </summary>
    public override void damage(AttackParam ap)
    {
        // A dummy never loses HP; a hit only creates skill spirit.
        if (m_dummyFlag)
        {
            GameSceneManager.m_spiritManager.createSkill(1, getCenter());
            return;
        }
        base.damage(ap);
    }

    /// <summary>
    /// 御紋の攻撃：終わるまで待って消す
    /// </summary>
    public override void ea_ATTACK_03()
    {
        BossIeyasuSEvent ev = (BossIeyasuSEvent)m_charaEvent;

        switch (m_eaPhase)
        {
            case 0:
                m_animator.Play("attack_03", 0, 0);
                m_eaPhase++;
                break;

            case 1:
                // Both the idle motion and the end of the crest effect are required before the
                // effect is deleted and the next action starts.
                if (checkIdleMotion() && ev.checkEndGomonC())
                {
                    ev.deleteGomonC();
                    m_eaShitNext = true;
                }
                break;
        }
    }

    /// <summary>
    /// 分身する（本体が倒れると消える分身を後ろに置く）
    /// </summary>
    public void bunshin()
    {
        GameObject obj = Instantiate(m_bunshinPrefab);
        obj.transform.SetParent(m_transform.parent, false);
        // The offset is scaled by the facing scale. With m_scale.x = -1, (-2, 0, 0) becomes (2, 0,
        // 0), so the copy always stands behind the boss.
        obj.transform.position = m_position + Vector3.Scale(m_bunshinOffset, m_scale);
        obj.transform.localScale = m_scale;

        BossIeyasuS bunshin = obj.GetComponent<BossIeyasuS>();
        // These fields make the copy's damage and stateNormal follow the dummy rules, so it
        // vanishes once this boss reaches 0 HP.
        bunshin.m_dummyFlag = true;
        bunshin.m_masterBoss = this;
    }
}
