/*
 * Runs one enemy each frame: it joins the scene manager's front or back list by lane, finds ground
 * contact, sets its collision layer, runs the normal or damage state, moves the controller and
 * steps the animator by hand. Camera visibility is recomputed at the end of each Update, so the
 * shot timer in the normal state reads the previous frame's result. execEnemyAction steps through
 * a scripted list of commands, using shared index, phase and time fields, and each command sets
 * m_eaShitNext to hand over to the next one.
 */
using UnityEngine;





public class EnemyBase : PlayerBase {

    [SerializeField]

    protected int m_linePos = 0;



    protected bool m_cameraIn = false;

    /// <summary>
    /// Seconds left before stateNormal2 plays the next shot motion; each reset draws a value
    /// between 3 and 8.
    /// </summary>
    protected float m_e_time_shot = 0f;

    [SerializeField]

    protected EnemyAction m_ea = null;

    protected EnemyActionData m_eaNow = null;

    protected EnemyActionData.COMMAND m_eaCommand = EnemyActionData.COMMAND.WAIT;

    protected bool m_eaDamageSkip = false;

    /// <summary>
    /// When true, the next execEnemyAction call moves to the following command and clears phase and
    /// time.
    /// </summary>
    protected bool m_eaShitNext = false;

    protected bool m_eaEnd = false;

    protected int m_eaIndex = 0;

    protected int m_eaPhase = 0;

    protected float m_eaTime = 0f;



    void Start () {

        m_cc = GetComponent<CharacterController>();

        m_animator = GetComponent<Animator>();

        // The animator is disabled so it only advances through the explicit m_animator.Update call
        // in Update, driven by StTime.DELTA_TIME.
        m_animator.enabled = false;



        m_scale = this.gameObject.transform.localScale;



        m_co66.Add(6);

        m_co66.Add(6);

        m_co44.Add(4);

        m_co44.Add(4);



        if (m_linePos == 0) {

            GameSceneManager.m_eListF.Add(this);

        } else {

            GameSceneManager.m_eListB.Add(this);

        }



        m_e_time_shot = 3f + Random.Range(0f, 5f);

	}



    void Update() {



        m_deltatime = StTime.DELTA_TIME;



        m_command.updateStick(0);



        m_isGround = m_cc.isGrounded;

        m_isGroundRay = false;

        if (!m_isGround) {

            // The linecast reaches half a unit below the pivot. A hit counts as ground even when
            // the controller reports none, and m_isGroundRay marks that case so stateNormal2 keeps
            // applying gravity.
            if (Physics.Linecast(this.transform.position, this.transform.position - this.transform.up * 0.5f)) {

                m_isGround = true;

                m_isGroundRay = true;

            }

        }



        // The dead layer is left as it is. Otherwise grounded enemies use the enemy layer and
        // airborne ones use enemyFall, whether rising or falling.
        if (this.gameObject.layer != (int)CollisionCustom.CollisionLayer.dead) {



            if (m_isGround) {

                this.gameObject.layer = (int)CollisionCustom.CollisionLayer.enemy;

            }

            else if (m_move.y > 0f) {

                this.gameObject.layer = (int)CollisionCustom.CollisionLayer.enemyFall;

            }

            else {

                this.gameObject.layer = (int)CollisionCustom.CollisionLayer.enemyFall;

            }



        }



        // These animator bools are cleared every frame before the state code runs.
        m_animator.SetBool("attackBool", false);

        m_animator.SetBool("shotBoolF", false);



        switch (m_state) {

            case STATE.NORMAL:

                stateNormal2();

                break;

            case STATE.DAMAGE:

                stateDamage();

                break;

        }

		if (m_cc.enabled) {

			m_cc.Move (m_move * StTime.DELTA_TIME);

		}

        m_animator.Update(StTime.DELTA_TIME);





        m_position = this.transform.position;

        m_center = m_position;



        // This runs after the move, so the stored flag reflects this frame's final position for
        // checkCameraIn and the next frame's timer.
        m_cameraIn = calcCameraIn();

    }

    

    public void stateNormal2() {



        // Vertical speed is reset only when the controller itself reports ground. Ray-only ground
        // lets gravity keep building.
        if (m_isGround) {

            if (!m_isGroundRay) {

                m_move.y = 0f;

            }

        }

        m_move.x = 0f;

        m_move.y -= m_gravity * StTime.DELTA_TIME;

        m_move.z = 0f;



        // Facing is mirrored through the sign of the x scale, so it only flips when the move
        // direction and the current sign disagree.
        if (m_move.x > 0f && m_scale.x < 0f) {

            m_scale.x *= -1f;

            this.transform.localScale = m_scale;

        }

        else if (m_move.x < 0f && m_scale.x > 0f) {

            m_scale.x *= -1f;

            this.transform.localScale = m_scale;

        }



        if (!m_cameraIn) {

            return;

        }



        if (m_bullet == null) {

            return;

        }



        // The countdown pauses while the enemy is off camera or has no bullet.
        m_e_time_shot -= StTime.DELTA_TIME;



        if (m_e_time_shot <= 0f) {

            m_e_time_shot = 3f + Random.Range(0f, 5f);

            m_animator.Play("shot_01", 0, 0f);

        }

    }



    public bool calcCameraIn() {



        Vector3 calcPos = this.transform.localPosition;



        Vector4 v = GameSceneManager.m_cameraShake.MATRIX_VP * new Vector4(calcPos.x, calcPos.y, calcPos.z, 1f);



        // A w of zero would make the perspective divide below undefined.
        if (v.w == 0f) {

            return false;

        }



        float x = v.x / v.w;

        float y = v.y / v.w;

        float z = v.z / v.w;



        // The point counts as visible only if x, y and z all lie in [-1, 1] after the divide. For
        // example, x = 1.2 returns false.
        if (x < -1f) {

            return false;

        }

        if (x > 1f) {

            return false;

        }



        if (y < -1f) {

            return false;

        }

        if (y > 1f) {

            return false;

        }



        if (z < -1f) {

            return false;

        }

        if (z > 1f) {

            return false;

        }



        return true;

    }



    public override bool checkCameraIn() {

        return m_cameraIn;

    }



    public override void damage(AttackParam ap) {



        m_attackParamRecieve = ap;

        m_state = STATE.DAMAGE;

        m_time_damage = m_time_damage_max;



        m_animator.Play("damage_01", 0, 0f);



        if (m_attackParamRecieve != null) {

            // When ap is present, its timings replace the default damage time set above.
            m_time_damage = m_attackParamRecieve.m_damageTime;

            m_time_pushBack = m_attackParamRecieve.m_pushBackTime;

        }



        // The spirit type is an int from 0 to 2. The popup shows a random 1 to 14 rather than a
        // value taken from ap.
        GameSceneManager.m_spiritManager.create(Random.Range(0, 3), this.getCenter());

        GameSceneManager.m_damageManager.popDamage(this.transform.localPosition, Random.Range(1, 15), false);



        GameSceneManager.comboAdd(1);



    }



    public override void shot(int id) {



        Vector3 v = new Vector3(0f, 0f, 1f);



        // The aim direction runs from this enemy to the player's center and is normalized so that
        // the speed of 1.3 times m_speed sets the bullet's velocity.
        v = GameSceneManager.m_player.getCenter() - this.transform.localPosition;

        v.Normalize();



        m_bullet.shuriken(v, m_speed * 1.3f, 3f, this.transform.localPosition);



    }



    //攻撃時のパラメーター設定

    public override void setParam_Attack(int paramIndex) {



        AttackParam ap = new AttackParam();

        ap.setup(GameSceneManager.m_paramManager.m_listAttackParamEnemy[paramIndex]);



        // When the model faces left (negative x scale), the push-back is mirrored.
        if (m_scale.x < 0f) {

            ap.m_pushBack.x *= -1f;

        }



        m_attackCollision.setAttackParam(ap);

    }



    public virtual void execEnemyAction() {



        if (m_eaShitNext) {

            m_eaShitNext = false;

            m_eaPhase = 0;

            m_eaTime = 0f;

            ++m_eaIndex;



            // After the last command, m_eaEnd stays set and every later call returns early.
            if (m_eaIndex < m_ea.data.Count) {

                m_eaNow = m_ea.data[m_eaIndex];

            } else {

                m_eaEnd = true;

            }

        }



        if (m_eaEnd) {

            return;

        }



        switch (m_eaNow.m_command) {

            case EnemyActionData.COMMAND.WAIT:

                ea_WAIT();

                break;

            case EnemyActionData.COMMAND.ATTACK_01:

                ea_ATTACK_01();

                break;

            case EnemyActionData.COMMAND.SHOT_01:

                ea_SHOT_01();

                break;

        }



    }



    public virtual void ea_WAIT() {



        switch (m_eaPhase) {



            case 0:

                m_eaTime += m_deltatime;



                // For example, with m_time 1.5 and 0.5 s frames, the third call ends the wait.
                if (m_eaTime >= m_eaNow.m_time) {

                    m_eaShitNext = true;

                }



                break;



        }



    }



    public virtual void ea_ATTACK_01() {



        switch (m_eaPhase) {

            case 0:

                m_animator.Play("attack_01", 0, 0f);

                ++m_eaPhase;

                break;

            case 1:

                // Phase 1 polls until the animator is back in the idle motion before moving to the
                // next command.
                if (checkMotion(HASH_IDLE_01)) {

                    m_eaShitNext = true;

                }

                break;

        }



    }



    public virtual void ea_SHOT_01() {



        switch (m_eaPhase) {

            case 0:

                m_animator.Play("shot_01", 0, 0f);

                ++m_eaPhase;

                break;

            case 1:

                // This works the same way as ATTACK_01, with the shot motion in place of the
                // attack.
                if (checkMotion(HASH_IDLE_01)) {

                    m_eaShitNext = true;

                }

                break;

        }



    }



}
