/*
 * Drives a 2D player character each frame. Update works out grounding from the CharacterController
 * plus a short downward line cast, picks a collision layer, clears one-frame animator bools, then
 * dispatches on m_state to a state method that fills m_move. After that it feeds m_move to the
 * animator, moves the controller by m_move times the frame delta, pins z to 0, and steps the
 * Animator by hand, since Start disables its automatic update. State changes happen inside the
 * state and action methods, and the public overrides at the end let other code and animation
 * events set timers, flags, attack parameters, effects and shots. Facing is the sign of m_scale.x
 * and is read for ray, dash, shot and knockback direction.
 */
using System.Collections.Generic;
using UnityEngine;
using Talvenor;

public class PlayerBase : CharacterBase
{
    /// <summary>
    /// Horizontal speed in units per second. Full stick gives 6, dash uses 3x (18), sliding 2x
    /// (12), and shuriken speed is 1.3x (7.8).
    /// </summary>
    protected float m_speed = 6.0f;
    protected float m_jumpPower = 12.0f;
    /// <summary>
    /// Subtracted from m_move.y times the frame delta each frame. stateNormal may scale it by 5 or
    /// add 30 for that frame only.
    /// </summary>
    protected float m_gravity = DEFAULT_GRAVITY;
    /// <summary>
    /// Velocity in units per second that persists between frames. Update multiplies it by
    /// m_deltatime before passing it to m_cc.Move.
    /// </summary>
    protected Vector3 m_move = new Vector3();

	protected CharacterController m_cc;
	protected SpriteRenderer m_renderer;

    /// <summary>
    /// Step index 0 to 3 of stateMozuotoshi. It advances at most once per frame and is reset to 0
    /// by sp_mozuotoshi.
    /// </summary>
    protected int m_phaseSp = 0;
    /// <summary>
    /// Collider size currently applied by changeCharaSize. Update forces it back to NORMAL whenever
    /// the player is airborne.
    /// </summary>
    protected CHARA_SIZE m_ccSizeIndex = CHARA_SIZE.NORMAL;

    /// <summary>
    /// Incremented by each shot() call. When it reaches m_shotCountMax, Update sets the shotMax
    /// animator bool. It is zeroed when no shot motion is playing or while moving along a climb
    /// wall.
    /// </summary>
    protected int m_shotCount = 0;
    protected int m_shotCountMax = 3;

    /// <summary>
    /// Cached once at the top of Update so every state method in the frame uses the same delta.
    /// </summary>
    protected float m_deltatime;

    /// <summary>
    /// Accumulates while hanging on a wall. At 2 s stateGrabWall drops the player, and
    /// actionGrabWall refuses new grabs until a grounded frame resets it.
    /// </summary>
    protected float m_time_grab = 0.0f;
    protected float m_time_grab_max = 2.0f;

    /// <summary>
    /// Dash motion lasts until this reaches 0.3 s, then resetAnim ends it.
    /// </summary>
    protected float m_time_dash = 0.0f;
    protected float m_time_dash_max = 0.3f;

    protected float m_time_sliding = 0.0f;
    protected float m_time_sliding_max = 0.3f;

    /// <summary>
    /// Only grows while grounded in the wait or charge motion with the stick held down.
    /// </summary>
    protected float m_time_charge_press = 0.0f;              // 溜め押し時間.
    protected float m_time_charge_press_max = 0.3f;          // 溜め押し時間MAX.

    /// <summary>
    /// Set by damage(), either from the max or from the attack parameter, and counted down by
    /// stateDamage.
    /// </summary>
    protected float m_time_damage = 0.0f;              // ダメージ.
    protected float m_time_damage_max = 0.2f;          // ダメージMAX.

    protected float m_time_pushBack = 0.0f;            // ノックバック.
    protected float m_time_pushBack_max = 0.2f;        // ノックバックMAX.

    /// <summary>
    /// Set by stopMove and slowMove. While positive, stateNormal zeroes m_move (stop) or halves it
    /// (slow).
    /// </summary>
    protected float m_time_stop = 0.0f;                // 停止.
    protected float m_time_slow = 0.0f;                // スローダウン.

    /// <summary>
    /// Set by sp_enable and counted down in stateNormal, where it opens the window for
    /// sp_mozuotoshi. stateMozuotoshi also reuses it for its 0.2 s start delay.
    /// </summary>
    protected float m_time_sp = 0.0f;                  // スペシャル.

    /// <summary>
    /// m_isGround is true if the controller reports grounded or if the downward line cast hits;
    /// m_isGroundRay is true only in the second case.
    /// </summary>
    protected bool m_isGround = false;
    protected bool m_isGroundRay = false;
    protected bool m_isSlide = false;

    /// <summary>
    /// Ray lengths: RAY_GRAB is used by the wall checks and RAY_HEAD by the ceiling check.
    /// </summary>
    protected Vector3 VEC_UP = new Vector3(0.0f, 1.0f, 0.0f);
    protected float RAY_GRAB = 0.3f;
    protected float RAY_HEAD = 0.5f;

    /// <summary>
    /// Local position saved when the special drop starts. The player returns here, and the carried
    /// target lands at its y.
    /// </summary>
    protected Vector3 m_savePosition = new Vector3();              // 待避.

    /// <summary>
    /// Keeps the stick history. Update feeds it every frame, and checkCommand compares that history
    /// against the two-entry lists below, which are filled in Start.
    /// </summary>
    protected CommandController m_command = new CommandController();
    protected List<int> m_co66 = new List<int>();            // ダッシュコマンド左.
    protected List<int> m_co44 = new List<int>();            // ダッシュコマンド右.
    protected List<int> m_co88 = new List<int>();            // ジャンプ.

    [SerializeField] protected AttackCollision m_attackCollision = null;
    [SerializeField] protected BulletManager m_bullet = null;
    [SerializeField] protected PlayerSetEffectManager m_peMan = null;
    [SerializeField] protected GameObject m_charaDummy = null;

    [SerializeField] protected LockOnCursor m_lockOnCursor = null;

    // AnimationEvent制御変数.
    public bool m_animMoveing = false;
    /// <summary>
    /// Public so that animation events can write them. The stateNormal and stateKemuridama methods
    /// consume the velocity only on frames where m_animationMove is true, then clear the flag.
    /// </summary>
    public Vector2 m_animMoveingVel = new Vector2();
    public float m_testFloat = 0.0f;
    public bool m_animationMove = false;
    public Vector2 m_animationMoveVel = new Vector2();

    /// <summary>
    /// Last attack parameter passed to damage(). It may be null, in which case stateDamage applies
    /// no knockback.
    /// </summary>
    protected AttackParam m_attackParamRecieve;

    /// <summary>
    /// Slash effect handle during the special drop. Being non-null means the landing shake and
    /// effect have not yet played.
    /// </summary>
    protected PlayerSetEffect m_controllEf = null;

    /// <summary>
    /// Target taken from the attack collision by sp_mozuotoshi and moved together with the player
    /// during the drop.
    /// </summary>
    protected GameObject m_target = null;                   // 一時退避用.
    protected Vector3 m_targetPosition = new Vector3();     // 一時退避用.

    private void Start()
    {
		// Both components are looked up on this GameObject; Update and the state methods need them
		// from the first frame.
		m_cc = GetComponent<CharacterController>();
		m_renderer = GetComponent<SpriteRenderer>();
        m_animator = GetComponent<Animator>();
        // Disabled so that Update can advance it with m_animator.Update(m_deltatime), tying
        // animation to the same delta as movement.
        m_animator.enabled = false;

        m_position = transform.position;
        m_scale = transform.localScale;

        m_co66.Add(6);
        m_co66.Add(6);
        m_co44.Add(4);
        m_co44.Add(4);
        m_co88.Add(8);
        m_co88.Add(8);

        // ステートのリセット.
        changeCharaSize(CHARA_SIZE.NORMAL);
    }

    private void Update()
    {
        // All timers and movement this frame read this cached value.
        m_deltatime = StTime.DELTA_TIME;

        // Pushes this frame's stick into the command history before stateNormal checks dash
        // commands.
        m_command.updateStick(0);

        // グランドチェック.
        m_isGround = m_cc.isGrounded;
        // Cleared every frame before being recomputed below.
        m_isGroundRay = false;
        m_isSlide = false;

        if(m_isGround == false) {
            // Counts as grounded when ground lies within 0.5 units below m_position, even if the
            // controller itself is not touching.
            if(Physics.Linecast(m_position, m_position - VEC_UP*0.5f, GameSceneManager.LAYER_MASK_GROUND)) {
                m_isGround = true;
                m_isGroundRay = true;
            }
        }

        // アタッチレイヤー制御.
        if(gameObject.layer != LayerManager.INVINCIBLE) {
            // Skipped while INVINCIBLE, so the smoke-ball invincibility layer stays until
            // stateKemuridama restores PLAYER. Otherwise the layer is picked from grounding, the
            // enemy-through motion check and vertical direction.
            if(m_isGround && checkEnemyThroughMotion() == false) {          // 地上.
                gameObject.layer = LayerManager.PLAYER;
            } else if(m_move.y > 0.0f) {                                    // 空中上方向.
                gameObject.layer = LayerManager.PLAYER_AIR_UP;
            } else {                                                        // 空中下方向.
                gameObject.layer = LayerManager.PLAYER_AIR_DOWN;
            }
        }

        // 非地上ステートリセット.
        if(m_isGround == false) {
            // Returns a sliding-size collider to normal as soon as the player leaves the ground.
            if(m_ccSizeIndex != CHARA_SIZE.NORMAL) {
                changeCharaSize(CHARA_SIZE.NORMAL);
            }
        }

        // モデル角度制御.
        rotationGround(m_isGround);

        // AnimParam.
        m_animator.SetBool("attackBool", false);
        // These bools act as one-frame triggers: they are cleared here, and the state methods set
        // them only on frames where the input is seen.
        m_animator.SetBool("shotBoolF", false);
        m_animator.SetBool("shotBoolB", false);
        m_animator.SetBool("shotMax", false);
        m_animator.SetBool("stick_up", false);
        m_animator.SetBool("stick_back", false);
        m_animator.SetBool("stick_down", false);
        m_animator.SetBool("guard", false);
        m_animator.SetBool("charge", false);

        // Each state method rewrites m_move; what follows applies the result.
        switch(m_state) {
            case STATE.NORMAL:
                stateNormal();
                break;
            case STATE.GRAB_WALL:
                stateGrabWall();
                break;
            case STATE.CLIMB:
                stateClimbWall();
                break;
            case STATE.KEMURIDAMA:
                stateKemuridama();
                break;
            case STATE.MOZUOTOSHI:
                stateMozuotoshi();
                // Returning here skips the controller move, the position re-read and the animator
                // step, because the drop moves transforms directly with the controller disabled.
                return;
            case STATE.DAMAGE:
                stateDamage();
                break;
            case STATE.EVENT:
                stateEvent();
                break;
        }

        if(m_shotCount >= m_shotCountMax) {
            m_animator.SetBool("shotMax", true);
        }

        // Animation反映.
        m_animator.SetFloat("moveX", m_move.x);
        m_animator.SetFloat("moveY", m_move.y);
        m_animator.SetBool("isGround", m_isGround);

        // 移動.
        if(m_cc.enabled) {
            // m_move is per second, so scaling by the delta gives this frame's displacement; the
            // move is skipped while the controller is disabled.
            m_cc.Move(m_move * m_deltatime);
        }

        // Position is re-read after the move and z is forced to 0, keeping the character on the 2D
        // plane.
        m_position = transform.position;
        m_position.z = 0.0f;

        transform.position = m_position;
        m_center = m_position;

        // Manual animator step, needed because Start disabled the Animator's own update.
        m_animator.Update(m_deltatime);

        // ギリギリ直レイ.
        Vector3 vecRight = new Vector3(1.0f, 0.0f, 0.0f);
        // The debug line matches the wall ray of checkRayHitWall, pointing in the facing
        // direction.
        if(m_scale.x <= 0) {
            vecRight.x *= -1.0f;
        }
        Debug.DrawLine(m_position, m_position + vecRight * RAY_GRAB, Color.red);
    }

    public void rotationGround(bool isGround)
    {
        RaycastHit hit;

        // When grounded, rotates by the change from the current up vector to the ground normal
        // below; on flat floor the normal equals up, so rot is identity. When airborne, rotation
        // resets to identity.
        if(isGround && Physics.Raycast(m_position, -transform.up, out hit, Mathf.Infinity)) {      // 地上に立ってる場合.
            Quaternion rot = Quaternion.FromToRotation(transform.up, hit.normal);
            transform.rotation = transform.rotation * rot;
        } else {                            // 空中の場合は地面角度は変更しない.
            transform.rotation = Quaternion.identity;
        }
    }

    public void stateNormal()
    {
        Vector2 stickLeft = StPadController.getStickL();
        float gravity = m_gravity;

        bool inputBackFlag = false;

        // Gates stick movement, jump, dash, slide and the grounded counter resets. Wall entry,
        // dash and sliding later clear it for the rest of the frame.
        bool isEffectiveActivity = checkMoveMotion();          // 操作有効状態.

        m_move.x = 0.0f;

        // Grounded by the controller (not only by the ray) multiplies gravity by 5 for this frame;
        // a jump below restores the base value.
        if(m_isGround && !m_isGroundRay) {
            gravity *= 5.0f;
        }

        // Dead zone: stick x of 0.25 becomes 0, while 0.5 is kept and gives 0.5 * 6 = 3 units per
        // second.
        if(Mathf.Abs(stickLeft.x) < 0.3f) {
            stickLeft.x = 0.0f;
        }

        bool isInputA = StPadController.getTrigger(StPadController.KEY_CUSTOM.Y);
        bool isInputX = StPadController.getTrigger(StPadController.KEY_CUSTOM.X);
        bool isInputStickUp = StPadController.getHold(StPadController.KEY_CUSTOM.STICK_L_UP);
        bool isInputStickDown = StPadController.getHold(StPadController.KEY_CUSTOM.STICK_L_DOWN);
        bool isInputL = StPadController.getTrigger(StPadController.KEY_CUSTOM.ZR);

        if(isInputA) {
            m_animator.SetBool("attackBool", true);
        }

        if(isInputX) {
            m_animator.SetBool("shotBoolF", true);
        }

        if(StPadController.getTrigger(StPadController.KEY_CUSTOM.ZR)) {
            m_animator.SetBool("shotBoolB", true);
        }

        if(isInputStickUp) {
            m_animator.SetBool("stick_up", true);
        } else if(isInputStickDown) {
            m_animator.SetBool("stick_down", true);
        }
 
        // Holding the stick opposite the facing sets stick_back. Holding it toward the facing sets
        // inputBackFlag, which the wall checks below require.
        if(StPadController.getHold(StPadController.KEY_CUSTOM.STICK_L_LEFT)) {
            if(m_scale.x > 0.0f) {
                m_animator.SetBool("stick_back", true);
            } else {
                inputBackFlag = true;
            }
        }
        else if(StPadController.getHold(StPadController.KEY_CUSTOM.STICK_L_RIGHT)) {
            if(m_scale.x < 0.0f) {
                m_animator.SetBool("stick_back", true);
            } else {
                inputBackFlag = true;
            }
        }
        
        if(StPadController.getTrigger(StPadController.KEY_CUSTOM.ZL)) {
            m_lockOnCursor.corsorMove(-1);
        }

        // アクション検索.
        if(m_isGround) {       // ジャンプ系.
            // Only controller grounding zeroes vertical speed; when grounded only by the ray, the
            // player keeps falling to close the gap.
            if(m_isGroundRay == false) {
                m_move.y = 0.0f;
            }

            // Jump, dash and grab budgets refill only on grounded frames where the current motion
            // allows control.
            if(isEffectiveActivity) {
                m_jumpCount = 0;
                m_dashCount = 0;
                m_time_grab = 0.0f;
                m_time_dash = 0.0f;
                m_time_sliding = 0.0f;
                m_animationMoveVel.y = 0.0f;
            }

            if(StPadController.getHold(StPadController.KEY_CUSTOM.L)) {
                m_animator.SetBool("guard", true);
            }

            // ショットがキャンセルされたらショットカウントを初期化.
            if(checkShotMotion() == false) {
                m_shotCount = 0;
            }
        } else {               // 空中系.
            // Walking off a ledge counts as the first jump, so only one air jump remains under the
            // limit of 2.
            if(m_jumpCount <= 0) {
                m_jumpCount = 1;
            }

            // ショットがキャンセルされたらショットカウントを初期化.
            if(checkShotAirMotion() == false) {
                m_shotCount = 0;
            }
        }

        if(m_isGround) {
            // Example: holding down in the wait motion for more than 0.3 s sets charge; leaving
            // the wait or charge motion, or leaving the ground, resets the timer.
            if(checkMotion(HASH_WAIT_01) || checkMotion(HASH_CHARGE)) {
                if(isInputStickDown) {
                    m_time_charge_press += m_deltatime;
                    if(m_time_charge_press > m_time_charge_press_max) {
                        m_animator.SetBool("charge", true);
                    }
                }
            } else {
                m_time_charge_press = 0.0f;
            }
        } else {
            m_time_charge_press = 0.0f;
        }

        // Wall entry is checked only while falling in the jump_down motion and pushing toward the
        // facing. Climb walls are tested before grab walls, and either one cancels control for
        // this frame.
        if(m_isGround == false && inputBackFlag && checkMotion(HASH_JUMP_DOWN)) {
            if(checkRayHitClimbWall(0.0f)) {        // 壁走り判定.
                actionClimbWall();
                isEffectiveActivity = false;
            } else if(checkRayHitWall()) {          // 壁掴まり判定.
                actionGrabWall();
                isEffectiveActivity = false;
            }
        }

        // ジャンプ処理.
        if(m_jumpCount < 2 && isEffectiveActivity && isInputA == false && isInputX == false && isInputL ==false && StPadController.getTrigger(StPadController.KEY_CUSTOM.B)) {
            gravity = m_gravity;

            m_move.y = m_jumpPower;
            m_jumpCount += 1;

            playerEfOne(PlayerSetEffectManager.EF_ID.JUMP);
        }

        // 上方向にいる場合
        // ジャンプボタン押しっぱなし判定.
        if(m_move.y > 0) {
            if(StPadController.getHold(StPadController.KEY_CUSTOM.B) == false) {
                gravity += 30.0f;
            }
        }

        // ダッシュ処理.
        if(m_dashCount < 2 && isEffectiveActivity == true) {
            if(
                StPadController.getTrigger(StPadController.KEY_CUSTOM.R)
                ||
				m_command.checkCommand(m_co66, 20)
				||
				m_command.checkCommand(m_co44, 20)
            ) {
                actionDash();
                m_dashCount += 1;
            }
        }

        // スライディング処理.
        if(m_isGround == true && isEffectiveActivity == true) {
            // Sliding needs the stick held down together with the attack trigger on the ground.
            if(StPadController.getHold(StPadController.KEY_CUSTOM.STICK_L_DOWN) && isInputA) {
                actionSliding();
            }
        }

        // 恐竜玉キャンセル.
        if(m_isGround && checkAttackMotion()) {
            if(StPadController.getTrigger(StPadController.KEY_CUSTOM.B)) {
                actionKemuridama();
            }
        }

        // 移動アニメ.
        if(m_animationMove) {
            // Animation-driven velocity uses base gravity. The flag is cleared every frame, so an
            // event must set it again for each frame it should apply.
            gravity = m_gravity;

            if(m_scale.x < 0) {
                m_animationMoveVel.x *= -1.0f;
            }

            m_move.x += m_animationMoveVel.x;
            m_move.y += m_animationMoveVel.y;
        }
        m_animationMove = false;

        // 移動.
        if(isEffectiveActivity) {
            // Stick speed is added on top of any animation velocity in x.
            m_move.x += stickLeft.x * m_speed;
        }

        // 重力.
        m_move.y -= gravity * m_deltatime;
        m_move.z = 0.0f;

        // 〇〇処理付加.
        if(checkDashMotion()) {
            m_move.x = 0.0f;
            m_move.y = 0.0f;

            m_time_dash += m_deltatime;
            if(m_time_dash >= m_time_dash_max) {
                m_time_dash = 0.0f;

                resetAnim();
            } else {
                isEffectiveActivity = false;

                if(m_scale.x > 0) {
                    m_move += transform.right*3.0f*m_speed;
                } else {
                    m_move -= transform.right*3.0f*m_speed;
                }
                m_move.z = 0.0f;
            }
        }
        // Sliding replaces x with 2x speed in the facing direction and subtracts gravity once more
        // this frame. While a ceiling is overhead the timer cannot end the slide, so it continues
        // until there is headroom.
        if(checkSlidingMotion()) {
            m_move.x = 0.0f;
            m_move.y -= gravity * m_deltatime;

            m_time_sliding += m_deltatime;

            if(checkRayHitCelling()) {
                
            } else if(m_time_sliding >= m_time_sliding_max) {
                resetAnim();
            }

            isEffectiveActivity = false;

            if(m_scale.x > 0) {
                m_move.x += 2.0f*m_speed;
            } else {
                m_move.x -= 2.0f*m_speed;
            }
        }

        // An attack during attack_07 inside the window starts the drop and returns early, skipping
        // stop, slow and facing. If no target is found, sp_mozuotoshi leaves the state unchanged.
        if(m_time_sp > 0.0f) {
            m_time_sp -= m_deltatime;

            if(isInputA && checkMotion(HASH_ATTACK_07)) {
                sp_mozuotoshi();
                return;
            }
        }
        // Stop and slow act after all other movement, so they override dash and slide velocity for
        // this frame.
        if(m_time_stop > 0.0f) {
            m_time_stop -= m_deltatime;

            m_move.x = 0.0f;
            m_move.y = 0.0f;
        }
        if(m_time_slow > 0) {
            m_time_slow -= m_deltatime;

            // 50%ダウン.
            m_move /= 2;
        }

        // Facing only changes in the general branch. Wall-grab, air-attack and air-shot motions
        // keep the current facing.
        if(checkGrabWallMotion()) {
            m_move.x = 0.0f;
            m_move.y = 0.0f;
        } else if(checkAttackAirMotion()) {
        } else if(checkShotAirMotion()) {
        } else if(m_isSlide) {      // スライディング時は単純に前方向へ滑る.
            m_move.x += m_scale.x * 4.0f;

            if(m_move.y < -5.0f) {
                m_move.y = -5.0f;
            }
                
        }
        else {                      // 一般.
            // Facing flips by negating m_scale.x and writing it to the transform. Ray, dash and
            // shot directions all follow that sign.
            if(m_move.x > 0.0f && m_scale.x < 0) {      // 反転 左→右.
                m_scale.x *= -1;
                transform.localScale = m_scale;
            }
            else if(m_move.x < 0.0f && m_scale.x > 0) { // 反転 右→左.
                m_scale.x *= -1;
                transform.localScale = m_scale;
            }
        }
    }

    /// <summary>
    /// ステート：壁掴まり.
    /// </summary>
    public void stateGrabWall()
    {
        if(StPadController.getTrigger(StPadController.KEY_CUSTOM.X)) {
            m_animator.SetBool("shotBoolF", true);
        }

        if(StPadController.getTrigger(StPadController.KEY_CUSTOM.ZR)) {
            m_animator.SetBool("shotBoolB", true);
        }

        if(StPadController.getTrigger(StPadController.KEY_CUSTOM.ZL)) {
            m_lockOnCursor.corsorMove(-1);
        }

        // Hanging holds the player still and sets jump and dash counts to 1, leaving one of each
        // after leaving the wall.
        m_move.x = 0.0f;
        m_move.y = 0.0f;

        m_jumpCount = 1;
        m_dashCount = 1;
        m_time_dash = 0.0f;
        m_time_sliding = 0.0f;

        // Example: after 2 s of hanging the timer clamps at 2 and the player drops. actionGrabWall
        // then refuses to grab until a grounded frame resets the timer.
        m_time_grab += m_deltatime;
        if(m_time_grab >= m_time_grab_max) {
            m_time_grab = m_time_grab_max;
            m_animator.Play("jump_down",0,0);
            m_state = STATE.NORMAL;
        } else {
            // Jumping off adds jump power to a vertical speed that was just zeroed, so it starts
            // at full jump power.
            if(StPadController.getTrigger(StPadController.KEY_CUSTOM.B)) {
                m_move.y += m_jumpPower;

                m_animator.Play("jump_up",0,0);

                m_state = STATE.NORMAL;
            }
        }
    }

    /// <summary>忍者走り.</summary>
    public void stateClimbWall()
    {
        if(StPadController.getTrigger(StPadController.KEY_CUSTOM.X)) {
            m_animator.SetBool("shotBoolF", true);
        }

        if(StPadController.getTrigger(StPadController.KEY_CUSTOM.ZR)) {
            m_animator.SetBool("shotBoolB", true);
        }
        
        if(StPadController.getTrigger(StPadController.KEY_CUSTOM.ZL)) {
            m_lockOnCursor.corsorMove(-1);
        }

        Vector2 stickLeft = StPadController.getStickL();
        // Same 0.3 dead zone as stateNormal, applied here to vertical input.
        if(StMath.Abs(stickLeft.y) < 0.3f) {
            stickLeft.y = 0.0f;
        }

        m_move.x = 0.0f;
        m_move.y = 0.0f;

        m_jumpCount = 1;
        m_dashCount = 1;
        // Unlike hanging, climbing resets the grab timer, so the full 2 s hang is available again
        // afterwards.
        m_time_grab = 0.0f;
        m_time_dash = 0.0f;
        m_time_sliding = 0.0f;

        // ジャンプ.
        if(StPadController.getTrigger(StPadController.KEY_CUSTOM.B)) {
            m_move.y += m_jumpPower;

            m_animator.Play("jump_up",0,0);

            m_state = STATE.NORMAL;
        }

        // 左から下に移動判定.
        if(checkRayHitClimbWall(0.0f)) {
            if(checkGrabWallMotion()) {
                m_move.y += stickLeft.y * m_speed * 0.5f;

                m_shotCount = 0;
            }
        } else {
            m_animator.Play("jump_down",0,0);

            m_state = STATE.NORMAL;
        }
    }

    /// <summary>恐竜玉状態.</summary>
    public void stateKemuridama()
    {
        m_move.x = 0.0f;
        m_move.y = 0.0f;

        // When the smoke-ball motion ends, the state returns to NORMAL and the layer goes back to
        // PLAYER, so Update's layer selection runs again. Until then only animation velocity moves
        // the player.
        if(checkKemuridamaMotion() == false) {
            m_state = STATE.NORMAL;
            gameObject.layer = LayerManager.PLAYER;
        } else {
            if(m_animationMove) {
                if(m_scale.x < 0) {
                    m_animationMoveVel.x *= -1.0f;
                }

                m_move.x = m_animationMoveVel.x;
                m_move.y = m_animationMoveVel.y;
            }
            m_animationMove = false;
        }
    }

    /// <summary>モズ落とし.</summary>
    public void stateMozuotoshi()
    {
        switch(m_phaseSp) {
            case 0: // 待機.
                {
                    // Phase 0 freezes the player, hides the sprite and reuses m_time_sp as a 0.2 s
                    // delay.
                    m_move.x = 0.0f;
                    m_move.y = 0.0f;
                    m_move.z = 0.0f;

                    // 少し待つ.
                    m_time_sp = 0.2f;

                    ef_playAttache(6);

                    m_renderer.enabled = false;

                    ++m_phaseSp;
                }
                break;
            case 1: // 開始.
                {
                    m_time_sp -= m_deltatime;
                    if(m_time_sp <= 0.0f) {
                        // Teleports onto the target, offset 0.4 units to the right when facing
                        // left and to the left when facing right. It then shows the dummy at unit
                        // scale and launches upward at 14.
                        m_targetPosition = m_target.transform.localPosition;

                        transform.localPosition = m_targetPosition;

                        if(m_scale.x < 0) {
                            transform.localPosition += new Vector3(0.4f, 0.0f, 0.0f);
                        } else {
                            transform.localPosition += new Vector3(-0.4f, 0.0f, 0.0f);
                        }

                        m_charaDummy.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                        m_charaDummy.SetActive(true);

                        m_move.y = 14.0f;
                        ++m_phaseSp;
                    }
                }
                break;
            case 2: // 上昇.
                {
                    // Rises with a deceleration of 40, so the apex comes after 14 / 40 = 0.35 s.
                    // Player and target are moved by the same step.
                    m_move.y -= 40.0f * m_deltatime;

                    transform.localPosition += m_move * m_deltatime;
                    m_targetPosition += m_move * m_deltatime;

                    // Runs once at the apex: flipping the dummy's y scale negative makes this
                    // check false afterwards. The target is flipped too, and the slash effect
                    // starts.
                    if(m_charaDummy.transform.localScale.y > 0.0f && m_move.y <= 0.0f) {
                        m_controllEf = m_peMan.oneShot(PlayerSetEffectManager.EF_ID.SLASH_AIR_01);

                        m_charaDummy.transform.localScale = new Vector3(m_charaDummy.transform.localScale.x, -m_charaDummy.transform.localScale.y, 1.0f);

                        m_target.transform.localScale = new Vector3(m_target.transform.localScale.x, -m_target.transform.localScale.y, 1.0f);
                    }

                    // When the target falls back to the saved y, it is clamped there. The shake
                    // and impact effect play only if the slash effect is still held.
                    if(m_targetPosition.y <= m_savePosition.y) {
                        if(m_controllEf != null) {
                            m_controllEf.stop();
                            m_controllEf = null;

                            GameSceneManager.m_cameraShake.shake(0.3f, 5);

                            ef_playOther(1);
                        }

                        m_targetPosition.y = m_savePosition.y;
                        ++m_phaseSp;
                    }

                    m_target.transform.localPosition = m_targetPosition;
                }
                break;
            case 3: // 終了.
                {
                    // Restores the saved position, the controller and the sprite, flips the target
                    // back, re-enables its controller and applies damage with a null parameter.
                    transform.localPosition = m_savePosition;

                    m_cc.enabled = true;
                    m_renderer.enabled = true;

                    m_charaDummy.SetActive(false);

                    m_target.transform.localScale = new Vector3(m_target.transform.localScale.x, -m_target.transform.localScale.y, 1.0f);
                    m_target.GetComponent<CharacterController>().enabled = true;
                    m_target.GetComponent<CharacterBase>().damage(null);

                    resetAnim();
                    m_state = STATE.NORMAL;
                }
                break;
        }
    }

    /// <summary>ダメージ.</summary>
    public void stateDamage()
    {
        m_move.x = 0.0f;
        m_move.y = 0.0f;

        // ノックバック.
        if(m_attackParamRecieve != null) {
            // Knockback velocity applies only while the push-back timer is positive. The damage
            // timer alone decides when control returns.
            m_time_pushBack -= m_deltatime;
            if(m_time_pushBack > 0.0f) {

                m_move.x = m_attackParamRecieve.m_pushBack.x;
                m_move.y = m_attackParamRecieve.m_pushBack.y;
            }
        }

        m_time_damage -= m_deltatime;
        if(m_time_damage <= 0.0f) {
            m_state = STATE.NORMAL;

            resetAnim();
        }
    }

    /// <summary>イベント：会話の命令（AC_MOVE_X、AC_ANIM）で動く（inferred: EnemyBaseEa.stateEventと同じ）.</summary>
    public void stateEvent()
    {
        // Event movement is consumed once, so a command must set it again for each frame of
        // motion.
        m_move.x = EVENT_MOVE.x;
        EVENT_MOVE = Vector3.zero;

        if(m_isGround && !m_isGroundRay) {
            m_move.y = 0.0f;
        }

        // Each animation command plays once and is cleared; jump_up also gives jump velocity.
        if(EVENT_ANIM != string.Empty) {
            m_animator.Play(EVENT_ANIM, 0, 0.0f);
            if(EVENT_ANIM == "jump_up") {
                m_move.y = m_jumpPower;
            }
            EVENT_ANIM = string.Empty;
        }

        m_move.y -= m_gravity * m_deltatime;

        // Facing follows the direction of event movement, as in stateNormal's general branch.
        if((m_move.x > 0.0f && m_scale.x < 0.0f) || (m_move.x < 0.0f && m_scale.x > 0.0f)) {
            m_scale.x *= -1.0f;
            transform.localScale = m_scale;
        }
    }

    /// <summary>向いてる方向に壁があるかチェック.</summary>
    public bool checkRayHitWall()
    {
        Vector3 vecRight = new Vector3(1.0f, 0.0f, 0.0f);
        if(m_scale.x <= 0) {
            vecRight.x *= -1.0f;
        }

        // Line cast of RAY_GRAB (0.3 units) from the center in the facing direction, against the
        // given layer mask.
        if(Physics.Linecast(m_position, m_position + vecRight * RAY_GRAB, 256)) {
            return true;
        }

        return false;
    }

    /// <summary>向いてる方向に壁があるかチェック.</summary>
    public bool checkRayHitClimbWall(float offset=0.0f)
    {
        Vector3 position = m_position;
        // The 0.3 vector is scaled by RAY_GRAB, so this ray reaches only 0.09 units. The offset
        // raises the ray's start point.
        Vector3 vecRight = new Vector3(0.3f, 0.0f, 0.0f);
        if(m_scale.x <= 0) {
            vecRight.x *= -1.0f;
        }

        position.y += offset;

        if(Physics.Linecast(position, position + vecRight * RAY_GRAB, 16777216)) {
            return true;
        }

        return false;
    }

    /// <summary>上方向に天井があるかチェック.</summary>
    public bool checkRayHitCelling()
    {
        // Looks RAY_HEAD (0.5 units) straight up; used to keep a slide going under low ceilings.
        if(Physics.Linecast(m_position, m_position + VEC_UP * RAY_HEAD, 256)) {
            return true;
        }
        
        return false;
    }

    // 後ろの敵をチェック.
    public Transform getEnemyTransformNearBack()
    {
        Transform result = null;
        float nearDistance = 1000000.0f;
        float nowDistance = 0.0f;

        // 迎撃用なので直近後ろを探す.
        Vector3 vecCheckPos = transform.localPosition;
        
        // The reference point shifts 5 units toward a held stick beyond 0.05. Example: player at x
        // = 2 holding right gives x = 7, so an enemy at 6 beats one at 0.
        if(StPadController.getStickL().x > 0.05f) {
            vecCheckPos.x += 5.0f;
        } else if(StPadController.getStickL().x < -0.05f) {
            vecCheckPos.x -= 5.0f;
        }

        List<CharacterBase> listCharaTemp = GameSceneManager.m_eListB;

        // Picks the nearest on-camera character in the list and returns null if none qualifies.
        for(int i=0; i<listCharaTemp.Count; ++i) {
            // 敵の位置が画面内かどうか.
            if(listCharaTemp[i].checkCameraIn() == false) {
                continue;
            }

            nowDistance = Vector3.Distance(vecCheckPos, listCharaTemp[i].transform.localPosition);
            if(result == null || nearDistance > nowDistance) {
                nearDistance = nowDistance;
                result = listCharaTemp[i].transform;
            }
        }

        return result;
    }

    /// <summary>状態をリセット.</summary>
    public override void resetAnim()
    {
        m_animator.Play("wait_01");
        // Update(0) applies the wait motion immediately, so motion checks later in the same frame
        // see it.
        m_animator.Update(0);

        m_attackCollision.reset();
        changeCharaSize(CHARA_SIZE.NORMAL);
    }
    
    /// <summary>キャラクターサイズ変更.</summary>
    public void changeCharaSize(CHARA_SIZE size)
    {
        // With no size table nothing changes, and m_ccSizeIndex keeps its old value.
        if(m_ccStateCenter.Count <= 0) {
            return;
        }

        m_ccSizeIndex = size;

        int key = (int)size;

        // ステートセット.
        m_cc.center = (Vector3)m_ccStateCenter[key];
        // The three tables are indexed by the enum's integer value and must hold an entry for each
        // size used.
        m_cc.radius = m_ccStateRadius[key];
        m_cc.height = m_ccStateHeight[key];
    }

    public void playerEfOne(PlayerSetEffectManager.EF_ID id)
    {
        m_peMan.oneShot(id);
    }

    // 掴まり実行.
    public void actionGrabWall()
    {
        // Refuses to grab once the hang time is used up; the player keeps falling in stateNormal.
        if(m_time_grab >= m_time_grab_max) {
            return;
        }

        m_animator.Play("grab_01",0,0);
        m_animator.Update(0);
        m_state = STATE.GRAB_WALL;
    }

    // 忍者走り実行.
    public void actionClimbWall()
    {
        m_animator.Play("grab_01",0,0);
        m_animator.Update(0);
        m_state = STATE.CLIMB;
    }

    // 巻物落とし実行.
    public void actionRollingSlash()
    {
        m_animator.Play("attack_06",0,0);     
    }

    // ダッシュ実行.
    public void actionDash()
    {
        // Only starts the motion and effect; stateNormal's dash-motion branch then supplies the
        // velocity and timing.
        m_animator.Play("dash_air",0,0);

        playerEfOne(PlayerSetEffectManager.EF_ID.DASH);
    }

    // スライディング実行.
    public void actionSliding()
    {
        m_animator.Play("sliding_01",0,0);
        // Sliding uses the smaller collider until resetAnim or leaving the ground restores NORMAL.
        changeCharaSize(CHARA_SIZE.SLIDING);
    }

    // 恐竜玉実行.
    public void actionKemuridama()
    {
        m_animator.Play("kemuridama_01",0,0);
        m_state = STATE.KEMURIDAMA;
        // The INVINCIBLE layer stops Update from choosing a layer until stateKemuridama restores
        // PLAYER.
        gameObject.layer = LayerManager.INVINCIBLE;
    }


    // 外部操作.

    /// <summary>敵の攻撃を食らう処理.</summary>
    public override void damage(AttackParam ap)
    {
        // A hit during the guard motion is ignored completely: no state change, no popup and no
        // combo reset.
        if(checkMotion(HASH_GUARD)) {
            return;
        }

		// In a no-shift motion the state is kept, but the popup and combo reset below still
		// happen. A null parameter gives the default 0.2 s damage time and no knockback.
		if(checkNoShiftDamageMotion() == false) {
			m_attackParamRecieve = ap;

            m_state = STATE.DAMAGE;
            m_time_damage = m_time_damage_max;

            m_animator.Play("damage_01",0,0);

            if(m_attackParamRecieve != null) {
                m_time_damage = m_attackParamRecieve.m_damageTime;
                m_time_pushBack = m_attackParamRecieve.m_pushBackTime;
            }
		}

        // The integer Random.Range excludes the upper bound, so the shown value is 1 to 14.
        GameSceneManager.m_damageManager.popDamage(transform.localPosition, Random.Range(1, 15), false);
        GameSceneManager.COMBO_COUNT = 0;
    }

    /// <summary>モスで落とし.</summary>
    public void sp_mozuotoshi()
    {
        // Without a target from the attack collision, nothing changes and stateNormal continues.
        m_target = m_attackCollision.getTarget();
        if(m_target == null) {
            return;
        }
       
        m_state = STATE.MOZUOTOSHI;
        m_phaseSp = 0;

        m_savePosition = transform.localPosition;
        // Both controllers are disabled so the drop phases can move the transforms directly; phase
        // 3 re-enables them.
        m_cc.enabled = false;
        m_target.GetComponent<CharacterController>().enabled = false;

    }

    public override bool isGround()
    {
        return m_isGround;
    }

    public override void resetMoveX(float x)
    {
        m_move.x = x;
    }

    public override void resetMoveY(float y)
    {
        m_move.y = y;
    }

    public override void stopMove(float t)
    {
        // Sets the timer and zeroes velocity at once; stateNormal keeps zeroing it until the timer
        // runs out.
        m_time_stop = t;

        m_move.x = 0.0f;
        m_move.y = 0.0f;
    }

    public override void slowMove(float t)
    {
        m_time_slow = t;

        m_move.x = 0.0f;
        m_move.y = 0.0f;
    }

    /// <summary>コンボ継続フラグ.</summary>
    public override void combo_enable(int flag)
    {
        // Any nonzero flag enables the combo; the animator's combo bool mirrors it.
        m_comboEnable = (flag==0) ? false : true;

        m_animator.SetBool("combo", m_comboEnable);
    }

    /// <summary>特殊継続フラグ.</summary>
    public override void sp_enable(float time)
    {
        m_time_sp = time;
    }

    /// <summary>攻撃判定セット.</summary>
    public override void collision_attack(float time)
    {
        m_attackCollision.attack(time);
    }

    /// <summary>攻撃判定タイミングで利用する攻撃パラメーターセット.</summary>
    public override void setParam_Attack(int paramIndex)
    {
        AttackParam ap = new AttackParam();

        // Builds a fresh parameter from the shared list by index; an index outside the list is not
        // checked here.
        ap.setup(GameSceneManager.m_paramManager.m_listAttackParam[paramIndex]);

        if(ap.m_swingSe >= 0) {
            GameSceneManager.playSe(ap.m_swingSe);
        }

        // 後ろ方向への攻撃
        if(m_scale.x < 0) {
            ap.m_pushBack.x *= -1.0f;
        }

        m_attackCollision.setAttackParam(ap);
    }

    public override void ef_play(int id)
    {
        m_peMan.oneShot((PlayerSetEffectManager.EF_ID)id);
    }

    public override void ef_playAttache(int id)
    {
        m_peMan.oneShot((PlayerSetEffectManager.EF_ID)id);
    }

    /// <summary>
    /// Unlike ef_play, this plays through EffectManager at the current world position.
    /// </summary>
    public override void ef_playOther(int id)
    {
        Vector3 pos = transform.position;
        EffectManager.playOneShot(id, pos);
    }

    public override void shot(int id)
    {
		// id 0 fires in the facing direction. During the climb-wall shot motion it fires the other
		// way from 0.4 units behind the facing.
		if(id == 0) {		// 前方.
            Vector3 vec = new Vector3(1.0f, 0.0f, 0.0f);
            Vector3 offset = new Vector3(0.0f, 0.0f, 0.0f);

            if(m_scale.x < 0) {
                vec.x *= -1;
            }

            if(checkShotClimbMotion()) {
                vec.x *= -1;

                offset.x = -0.4f;
                if(m_scale.x < 0) {
                    offset.x *= -1;
                }
            }

            m_bullet.shurikenOffset(vec, m_speed*1.3f, 3.0f, offset);
        } else {			// 背後.
            // Any other id aims at the lock-on target, or else the nearest enemy from
            // getEnemyTransformNearBack, from the offset muzzle. With neither, it fires along +z.
            Vector3 vec = new Vector3(0.0f, 0.0f, 1.0f);
            Vector3 offset = new Vector3(0.0f, 0.0f, 0.0f);

            if(checkShotClimbMotion()) {
                offset.x = -0.5f;
                if(m_scale.x < 0) {
                    offset.x *= -1;
                }
            }

            // ねらう目標(ロックオン優先後は裏).
            Transform targetTransform = m_lockOnCursor.getTargetTransform();
            if(targetTransform == null) {
                targetTransform = getEnemyTransformNearBack();
            }

            if(targetTransform != null) {
                vec = targetTransform.localPosition - (transform.localPosition + offset);
                vec.Normalize();
            }

            m_bullet.shurikenOffset(vec, m_speed*1.3f, 3.0f, offset);
		}

        // Every shot counts toward m_shotCountMax, whichever direction was used.
        ++m_shotCount;
    }

    public override float getTimeGrab()
    {
        return m_time_grab;
    }

    public override float getTimeGrabMax()
    {
        return m_time_grab_max;
    }
}
