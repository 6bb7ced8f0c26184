/*
 * A boss that hops along parabolic arcs between seven fixed points: three front points at z 0 and
 * four back points at z 5.3. ea_RANDOM_01 chooses a different point at random and moves along a
 * quadratic Bezier curve through a raised midpoint, while depth changes linearly. ea_SHOT_01
 * attacks only from the front; from the back it replaces the current action with a SHOT_02
 * command, and ea_SHOT_02 fires a timed burst. stateNormal switches to damage when HP reaches the
 * next weaken threshold or an arrow hits, unless checkDamageMotionPossible forbids it. On death
 * the boss becomes unhittable, hops back to point 1 if it is elsewhere, then plays its down
 * animation and pays out.
 */
using UnityEngine;

public class BossJuzo : BossBase
{
    /// <summary>
    /// 移動ポイント
    /// </summary>
    protected Vector3[] m_movePoint = new Vector3[] {
        new Vector3(4, 0, 0),
        new Vector3(0, 0, 0),
        new Vector3(-4, 0, 0),
        new Vector3(-6, 0, 5.3f),
        new Vector3(-2, 0, 5.3f),
        new Vector3(2, 0, 5.3f),
        new Vector3(6, 0, 5.3f) };
    /// <summary>
    /// 移動先
    /// </summary>
    private int m_nextPoint = 0;
    /// <summary>
    /// 今いるポイント
    /// </summary>
    private int m_nowPoint = 1;

    /// <summary>
    /// 移動ベクトル
    /// </summary>
    private Vector3 m_pointMoveVec = new Vector3();

    /// <summary>
    /// 攻撃１の回数
    /// </summary>
    private int m_shotCount;

    /// <summary>
    /// 最大回数
    /// </summary>
    private int m_shotCountMax = 3;
    /// <summary>
    /// インターバル
    /// </summary>
    private float m_shotInterval;
    /// <summary>
    /// 最大インターバル
    /// </summary>
    private float m_shotIntervalMax;

    /// <summary>
    /// 移動に使用
    /// </summary>
    private Vector3 m_returnPointS = new Vector3();
    /// <summary>
    /// 移動に使用
    /// </summary>
    private Vector3 m_returnPointE = new Vector3();
    /// <summary>
    /// 移動に使用
    /// </summary>
    private Vector3 m_returnPointM = new Vector3();
    /// <summary>
    /// 移動に使用
    /// </summary>
    private Vector3 m_positionNow = new Vector3();
    /// <summary>
    /// 加算
    /// </summary>
    private float m_retrunTime;

    /// <summary>
    /// 移動に使用、使いまわし
    /// </summary>
    private float m_returnSZ;
    /// <summary>
    /// Depth of the end point; the current depth runs linearly from m_returnSZ to this value as
    /// progress goes from 0 to 1.
    /// </summary>
    private float m_returnEZ;

    public override void stateNormal()
    {
        base.stateNormal();

        // Damage only interrupts when a motion change is allowed, so the boss does not react while
        // airborne, unhittable or in the middle of a hop.
        if (checkDamageMotionPossible())
        {
            if (m_nextWeakenHp >= getHpNow() ||
                m_damageAttribute == AttackAttribute.ARROW)
            {
                m_state = STATE.DAMAGE;
            }
        }
        // Cleared every frame, so an arrow hit only counts on the frame in which its attribute is
        // seen.
        m_damageAttribute = AttackAttribute.NONE;
    }

    /// <summary>
    /// カメラ内にいるか
    /// </summary>
    /// <returns></returns>
    public override bool calcCameraIn()
    {
        //ボススプライトは常にカメラ内（見えないことがある為）
        return true;
    }

    /// <summary>
    /// ダメージ
    /// </summary>
    public override void stateDamage()
    {
        // Damage handling waits while the character controller is disabled.
        if (m_cc.enabled == false)
        {
            return;
        }

        m_move.x = 0;
        m_move.y = 0;
        m_move.z = 0;
        switch (m_phaseDamage)
        {
            case 0:
                // Phase 0 only passes one frame before the reaction starts.
                m_phaseDamage++;
                break;

            case 1:
                // A killing blow uses a fixed 1-second reaction; otherwise the length comes from
                // getDamageTime.
                m_time_damage = 1;
                if (getHpNow() > 0)
                {
                    m_time_damage = getDamageTime();
                }
                GameSceneManager.playVoice(getVoiceDamage());
                m_animator.Play("damage_01", 0, 0);
                m_phaseDamage++;
                break;

            case 2:
                //待機
                m_time_damage -= m_deltatime;	//フレーム加算
                if (m_time_damage <= 0)
                {
                    // Zero HP leads into the death state. Otherwise the boss returns to normal,
                    // moves to the next weaken threshold and advances its action sequence.
                    if (getHpNow() == 0)
                    {
                        m_state = STATE.DEATH;
                    }
                    else
                    {
                        resetAnim();
                        m_state = STATE.NORMAL;
                        //次のダメージストックポイントへ
                        changeNextWeakenHp();

                        shiftDmageNextAction();
                    }

                    // Reset so the next damage starts again from phase 0.
                    m_phaseDamage = 0;
                }
                break;
        }
    }

    /// <summary>
    /// 死ぬ時のステート
    /// </summary>
    public override void stateDeath()
    {
        float a_addGravity = m_gravity;

        m_move.x = 0;
        // Gravity keeps pulling the boss down during death; vertical speed is zeroed only when
        // grounded and not flagged by the ground ray.
        if (m_isGround && !m_isGroundRay)
        {
            m_move.y = 0;
        }
        m_move.y -= a_addGravity * m_deltatime;
        m_move.z = 0;

        switch (m_phaseDeath)
        {
            case 0:
                // The unhit layer also makes checkDamageMotionPossible return false, so no damage
                // reaction interrupts the death sequence.
                regist(false);
                gameObject.layer = (int)LAYER_NO.ENEMY_NOT_HIT;
                m_move.x = 0;
                m_move.y = 0;
                m_move.z = 0;
                m_phaseDeath++;
                break;
            case 1:
                //移動する順番を作る
                if (m_nowPoint == 1)
                {
                    // Already at front-centre, so the boss skips the hop and goes straight to the
                    // shared down sequence.
                    m_phaseDeath = 10;
                    break;
                }
                //次の移動先を決める
                m_nextPoint = 1;

                m_returnPointS = m_movePoint[m_nowPoint];
                m_returnPointS.z = 0;
                //移動先のポジション取得
                m_returnPointE = m_movePoint[m_nextPoint];
                m_returnPointS.z = 0;
                //放物線軌道の出力
                m_returnPointM.x = m_movePoint[m_nowPoint].x + (m_movePoint[m_nextPoint].x - m_movePoint[m_nowPoint].x) / 2;
                m_returnPointM.y = 6;
                m_returnPointM.z = 0;

                m_returnSZ = m_movePoint[m_nowPoint].z;
                m_returnEZ = m_movePoint[m_nextPoint].z;

                m_positionNow = m_movePoint[m_nowPoint];
                //加算初期化
                m_retrunTime = 0;
                //走りモーション選択↓
                if (m_movePoint[1].z > 0 && m_movePoint[m_nowPoint].z == 0)
                {
                    m_animator.Play("run_03");
                }
                else
                {
                    m_animator.Play("run_01");
                }
                //向き
                if (m_movePoint[1].x > m_movePoint[m_nowPoint].x)
                {
                    m_scale.x = 1;
                    m_transform.localScale = m_scale;
                }
                else
                {
                    m_scale.x = -1;
                    m_transform.localScale = m_scale;
                }
                m_phaseDeath++;
                break;

            case 2:
                m_move.x = 0.0f;
                m_move.y = 0.0f;
                {
                    //ポイントが変わると移動速さが変わるようにしている
                    m_retrunTime += StTime.DELTA_TIME * getSpeed();
                    if (m_retrunTime > 1f)
                    {
                        //加算のストッパー
                        m_retrunTime = 1f;

                        m_phaseDeath++;
                    }
                    float t = m_retrunTime;
                    // Quadratic Bezier. Example: at t = 0.5 with S = (4,0), M = (2,6), E = (0,0),
                    // the position is 0.25·S + 0.5·M + 0.25·E = (2,3), so the arc rises to 3, half
                    // the control height.
                    m_positionNow = (1 - t) * (1 - t) * m_returnPointS + 2 * (1 - t) * t * m_returnPointM + t * t * m_returnPointE;
                    m_positionNow.z = m_returnSZ + (m_returnEZ - m_returnSZ) * t;
                    // Moving by the difference from the current position through the character
                    // controller makes collisions apply to the hop.
                    m_cc.Move(m_positionNow - m_position);
                }
                break;

            case 3:
                m_phaseDeath = 10;
                break;

            // 共通部--
            case 10:
                //キル加算
                GameSceneManager.killCountAdd(1);
                // Kill count and money are granted once, on entering the shared part of the death
                // sequence.
                GameSceneManager.m_spiritManager.createMoney(getSpirit(), m_center, true, m_breakTimeComboCount);

                //エミコン演出用にまずX方向を向くようにしておく
                eventDir(-1);
                m_animator.Play("down_01", 0, 0);
                m_phaseDeath++;
                break;

            case 11:
                //ダウン演出が終わったら消す
                if (m_downFinish == true)
                {
                    // After this the death phase is 12, which has no case, so nothing more runs
                    // here.
                    m_phaseDeath++;
                    if (m_eventEnemyFlag == true)
                    {
                        // Event bosses are taken off the event's character list before the event
                        // moves on.
                        GameSceneManager.m_eventManager.removeActionEventChara(this);
                        //次のオーダーへ
                        GameSceneManager.m_eventManager.eventNextOrder();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// モーション切り替えが可能かどうかのフラグを返す
    /// </summary>
    public override bool checkDamageMotionPossible()
    {
        if (gameObject.layer == (int)LAYER_NO.ENEMY_NOT_HIT)
        {
            //敵コリジョン反応なし
            return false;
        }

        if (!m_isGround)
        {
            //空中にいる時
            return false;
        }

        // A hop in progress (RANDOM_01) cannot be interrupted by a damage motion.
        if (m_eaNow != null && m_eaNow.m_command == EnemyActionData.COMMAND.RANDOM_01)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// ランダム行動のうちの一つ、移動する
    /// </summary>
    public override void ea_RANDOM_01()
    {
        switch (m_eaPhase)
        {
            case 0:
                // Int Random.Range excludes its upper bound, so this picks 0 to 6. Rerolling until
                // the value differs from m_nowPoint always ends because there are seven points.
                m_nextPoint = Random.Range(0, m_movePoint.Length);
                while (true)
                {
                    if(m_nowPoint != m_nextPoint)
                    {
                        break;
                    }

                    m_nextPoint = Random.Range(0, m_movePoint.Length);
                }

                // Sets up the same Bezier hop as the death return, but toward the randomly chosen
                // point.
                m_returnPointS = m_movePoint[m_nowPoint];
                m_returnPointS.z = 0;
                //移動先のポジション取得
                m_returnPointE = m_movePoint[m_nextPoint];
                m_returnPointS.z = 0;
                //放物線軌道の出力
                m_returnPointM.x = m_movePoint[m_nowPoint].x + (m_movePoint[m_nextPoint].x - m_movePoint[m_nowPoint].x) / 2;
                m_returnPointM.y = 6;
                m_returnPointM.z = 0;

                m_returnSZ = m_movePoint[m_nowPoint].z;
                m_returnEZ = m_movePoint[m_nextPoint].z;

                m_positionNow = m_movePoint[m_nowPoint];
                //加算初期化
                m_retrunTime = 0;
                m_eaPhase++;
                break;

            case 1:
                //走りモーション選択↓
                if (m_movePoint[m_nextPoint].z > 0 && m_movePoint[m_nowPoint].z == 0)
                {
                    //前面から後面に行く時
                    reRegistLineB();
                    m_animator.Play("run_03");
                }
                else if (m_movePoint[m_nextPoint].z == 0 && m_movePoint[m_nowPoint].z > 0)
                {
                    //後面から前面に行く時
                    m_animator.Play("run_02");
                }
                else
                {
                    m_animator.Play("run_01");
                }

                //向き
                if (m_movePoint[m_nextPoint].x > m_movePoint[m_nowPoint].x)
                {
                    m_scale.x = 1;
                    m_transform.localScale = m_scale;
                }
                else
                {
                    m_scale.x = -1;
                    m_transform.localScale = m_scale;
                }

                // Sound at take-off; sound 13 plays at landing.
                GameSceneManager.playSe(12);
                m_eaPhase++;
                break;

            case 2:
                m_move.x = 0.0f;
                m_move.y = 0.0f;
                {
                    //ポイントが変わると移動速さが変わるようにしている
                    m_retrunTime += StTime.DELTA_TIME * getSpeed();
                    if (m_retrunTime > 1f)
                    {
                        //加算のストッパー
                        m_retrunTime = 1f;

                        // Progress is clamped to 1 before the phase changes, so the last frame of
                        // the hop lands exactly on the end point.
                        m_eaPhase++;
                        GameSceneManager.playSe(13);
                    }
                    float t = m_retrunTime;
                    m_positionNow = (1 - t) * (1 - t) * m_returnPointS + 2 * (1 - t) * t * m_returnPointM + t * t * m_returnPointE;
                    m_positionNow.z = m_returnSZ + (m_returnEZ - m_returnSZ) * t;
                    m_cc.Move(m_positionNow - m_position);
                }
                break;

            case 3:
                //後面から前面に行く時だけ着水判定
                if (m_movePoint[m_nextPoint].z == 0 && m_movePoint[m_nowPoint].z > 0)
                {
                    reRegistLineF();
                }
                //最終調整
                m_animator.Play("idle_01");
                // Snaps to the exact target point, so any gap the controller left is removed
                // before the point becomes current.
                m_cc.Move(m_movePoint[m_nextPoint] - m_position);
                m_nowPoint = m_nextPoint;
                //次のランダム行動を決めさせる
                m_eaShitNext = true;
                break;
        }
    }

    /// <summary>
    /// 行動関数化_攻撃１
    /// </summary>
    public override void ea_SHOT_01()
    {
        // Airborne and not yet flying means the boss skips the attack for this frame.
        if (!m_flying && !m_isGround)
        {
            // まだ飛行しておらず、かつ、空中にいる場合は何もしない
            // （行動コマンド中に空中にジャンプして戻った時に飛べずに手前に攻撃するのを防ぐ為
            return;
        }

        switch (m_eaPhase)
        {
            case 0:
                //手前にいるか確実に確認する
                if(m_position.z <= 0)
                {
                    // Values 0 to 2, so the voiced shot_03 plays one time in three and shot_01
                    // otherwise.
                    int randValue = Random.Range(0, 3);
                    if (randValue == 2)
                    {
                        GameSceneManager.playVoice(806);
                        m_animator.Play("shot_03", 0, 0);
                    }
                    else
                    {
                        m_animator.Play("shot_01", 0, 0);
                    }
                }
                else //もし後ろにいるのに手前に攻撃してしまったら前に戻る命令発行
                {
                    // From the back row the current action is replaced by a SHOT_02 command, and
                    // m_eaPhase is left at 0.
                    m_eaNow = new EnemyActionData();
                    m_eaNow.m_command = EnemyActionData.COMMAND.SHOT_02;
                    break;
                }
                
                m_eaPhase++;
                break;

            case 1:
                //攻撃後待機するか判定
                if (checkIdleMotion())
                {
                    m_eaShitNext = true;
                }
                break;
        }
    }

    /// <summary>
    /// 行動関数化_攻撃２
    /// </summary>
    public override void ea_SHOT_02()
    {
        switch (m_eaPhase)
        {
            case 0:
                m_shotCount = 0;
                // Burst size and spacing come from the action data through getValueI1 and
                // getValueF1.
                m_shotCountMax = getValueI1();
                m_shotInterval = 0;
                m_shotIntervalMax = getValueF1();
                GameSceneManager.playVoice(805);
                m_eaPhase++;
                break;
            case 1:
                m_animator.Play("shot_02", 0, 0);
                m_shotCount++;
                // Example: max 3 and interval 0.5 fire shots at about 0, 0.5 and 1.0 seconds, then
                // go to phase 10. A max of 1 or less fires one shot only.
                if (m_shotCount >= m_shotCountMax)
                {
                    m_eaPhase = 10;
                }
                else
                {
                    m_eaPhase++;
                    break;
                }
                break;
            case 2:
                m_shotInterval += m_deltatime;
                if (m_shotInterval >= m_shotIntervalMax)
                {
                    m_shotInterval = 0;
                    // Stepping back to phase 1 fires the next shot.
                    m_eaPhase--;
                }
                break;
            case 10:
                //攻撃後待機するか判定
                if (checkIdleMotion())
                {
                    // The phase is reset here so the next SHOT_02 starts by loading its count
                    // again.
                    m_eaPhase = 0;
                    m_eaShitNext = true;
                }
                break;
        }
    }
}
