/*
 * Drives a summoned fighter that appears beside the player, follows them, jumps over obstacles,
 * attacks nearby enemies and leaves after a time limit. Start places it, and Update runs each
 * frame in a fixed order: it refreshes grounding, picks the collision layer, dispatches on
 * m_state, sends m_move to the animator and the CharacterController, then re-syncs m_position and
 * m_center. In NORMAL, stateNormal applies friction and gravity, then calls act_attack, act_move
 * and act_jump; each act_ method is a small phase machine kept in its own m_phaseAct field across
 * frames. damage switches to DAMAGE, stateDamage returns to NORMAL through resetState, and
 * SUMMON_OUT hides the fighter and destroys it after a delay.
 */
using UnityEngine;
using System.Collections.Generic;
using Talvenor;

//召喚キャラクター戦士
public class SummonFighterBase : SummonCharacterBase
{
    /// <summary>
    /// Behaviour mode read by Update each frame; SUMMON_IN lasts a single frame before NORMAL, and
    /// TRANSFAR_PLAYER has no case in Update's switch, so in that state only the shared grounding,
    /// layer, animator and movement steps run.
    /// </summary>
    public enum STATE
    {
        SUMMON_IN,
        NORMAL,
        DAMAGE,
        TRANSFAR_PLAYER,
        SUMMON_OUT,
    }

    protected Vector3 VEC_UP = new Vector3(0,1,0);
    protected float RAY_HEAD = 1f;
    /// <summary>
    /// Distance between centers beyond which act_move starts a warp, but only while the player is
    /// grounded and this fighter is in one of the animations accepted by checkWarpPlayerMotion.
    /// </summary>
    protected float CONVENE_DIST = 9f;//この距離以上離れるとワープする

    /// <summary>
    /// Moves the fighter; the wall, enemy and ceiling ray lengths all derive from its radius, and
    /// while it is disabled Update skips both grounding and movement.
    /// </summary>
    protected CharacterController m_cc;

    //移動
    protected float m_centerHeight = 0.5f;//補助
    /// <summary>
    /// Horizontal speed written into m_move.x whenever act_move walks; the sign comes from
    /// m_scale.x.
    /// </summary>
    protected float m_speed = 5.0f;//移動速度
    /// <summary>
    /// Upward speed set by act_jump; with m_gravity 30 a jump from rest peaks after 12/30 = 0.4 s.
    /// </summary>
    protected float m_jumpPower = 12f;//ジャンプ力
    protected float m_gravity = 30f;//重力
    /// <summary>
    /// Seconds spent in NORMAL after which the fighter leaves, as soon as it is also in an idle
    /// animation.
    /// </summary>
    protected float m_summonTimeMax = 40f;//最大召喚時間
    /// <summary>
    /// With 2, act_jump allows one ground jump and one air jump before landing resets m_jumpCount.
    /// </summary>
    protected int m_jumpCountMax = 2;//ジャンプ回数
    /// <summary>
    /// When true, Update pins z to 0 every frame, and the animator receives it as lineFront.
    /// </summary>
    protected bool m_lineFront = true;//視点位置

    /// <summary>
    /// Velocity in units per second; Update passes m_move times the frame delta to the controller,
    /// so the state and act methods steer only through this field.
    /// </summary>
    protected Vector3 m_move = new Vector3();
    protected Vector3 m_moveSp = new Vector3();//プレイヤーとの差

    //プレイヤー設定
    protected float m_waitPlayerDist = 1.5f;

    protected STATE m_state;
    /// <summary>
    /// Step of stateSummonOut: 0 hides the fighter and starts the exit effect, 1 waits before
    /// destroying it.
    /// </summary>
    protected int m_phaseStateSummonOut;//0

    //ダメージ時のノックバック処理
    protected bool m_knockBackEnable = true;

    /// <summary>
    /// Counts NORMAL time toward m_summonTimeMax; stateSummonOut resets it and reuses it as the
    /// exit timer.
    /// </summary>
    protected float m_summonTime;//召喚時間
    protected int m_jumpCount;//0=ジャンプ,1=空中ジャンプ
    /// <summary>
    /// m_isGroundRay marks grounding found only by the short downward ray; in that case Update
    /// keeps m_move.y, and stateNormal uses plain gravity instead of the fivefold value.
    /// </summary>
    protected bool m_isGround;//着地
    protected bool m_isGroundRay;//着地

    protected CharacterBase m_player;//プレイヤー

    /// <summary>
    /// Phases of act_move, act_jump and act_attack; each is returned to 0 by its own method once
    /// its sequence ends.
    /// </summary>
    protected int m_phaseActMove;//0
    protected int m_phaseActJump;//0
    protected int m_phaseActAttack;//0

    /// <summary>
    /// Set to 1 by act_move when a target is above; act_jump then jumps on an eligible frame and
    /// clears it.
    /// </summary>
    protected int m_targetJumpOrder;

    /// <summary>
    /// Time walked while near the player; act_move keeps walking until it reaches 0.3 s, and only
    /// the chase branch resets it to 0.
    /// </summary>
    protected float m_intervalMove;//(趣味)maxでジャンプを行う
    protected float m_intervalJump;//趣味
    protected float m_intervalAttack;
    /// <summary>
    /// Cooldown after a facing change; setIntervalScaleX ignores turns while it is above 0, and
    /// stateNormal counts it down.
    /// </summary>
    protected float m_intervalDir;//振り向く時間
    /// <summary>
    /// While above 0, act_move does not chase the player even when far; it is refilled to 0.5 s
    /// when it runs out near the player and is counted down otherwise.
    /// </summary>
    protected float m_intervalChaseP;//追従

    /// <summary>
    /// Nearest on-screen enemy, refreshed by act_attack in phase 0 and read by act_move to steer.
    /// </summary>
    protected CharacterBase m_target;

    // Use this for initialization
    void Start()
    {
        // Must run first, because the lines below use the cached transform, renderer and event
        // references that setup fills in.
        setup();

        //プレイヤー前方に出す
        m_transform.localPosition = GameSceneManager.m_player.transform.localPosition;
        Vector3 pos = GameSceneManager.m_player.getPosition();
        Vector3 scale = GameSceneManager.m_player.getScale();
        // Raises the ray origin by one unit so the side probes run above the player's feet.
        pos.y ++;

        // Prefers the side the player faces, with positive x scale meaning right: it tries 1.5
        // units that way, then the opposite side, and if both rays hit a summon-forbidding layer
        // it spawns one unit straight above the player. Every branch resets the x scale to 1.
        if( scale.x > 0 )
        {
            if( !checkRayHitSummonHindrance( pos,new Vector3(1,0,0),1.5f ) )
            {
                m_transform.localPosition += new Vector3(1,0.5f,0);
                m_transform.localScale = new Vector3(1,1,1);
            }
            else if( !checkRayHitSummonHindrance( pos,new Vector3(-1,0,0),1.5f ) )
            {
                m_transform.localPosition += new Vector3(-1,0.5f,0);
                m_transform.localScale = new Vector3(1,1,1);
            }
            else
            {
                m_transform.localPosition += new Vector3(0,1,0);
                m_transform.localScale = new Vector3(1,1,1);
            }
        }
        else
        {
            if( !checkRayHitSummonHindrance( pos,new Vector3(-1,0,0),1.5f ) )
            {
                m_transform.localPosition += new Vector3(-1,0.5f,0);
                m_transform.localScale = new Vector3(1,1,1);
            }
            else if( !checkRayHitSummonHindrance( pos,new Vector3(1,0,0),1.5f ) )
            {
                m_transform.localPosition += new Vector3(1,0.5f,0);
                m_transform.localScale = new Vector3(1,1,1);
            }
            else
            {
                m_transform.localPosition += new Vector3(0,1,0);
                m_transform.localScale = new Vector3(1,1,1);
            }
        }

        // Effect 0 is the same one played again on exit and after a warp.
        m_charaEvent.effect(0);

        // Syncs the cached position and center with the new spot before the first Update casts
        // rays from m_position.
        m_position = m_transform.position;
        m_center = m_position;
        // With 0.5 s here the first attack can come sooner than after later attacks, which set a 1
        // s cooldown.
        m_intervalAttack = 0.5f;//初期攻撃は早いほうがいい気がする

        //位置ID取得
        m_followPositionID = GameSceneManager.getNextSummonFollowPositionID();
        // Each fighter takes a follow slot, and the wait distance grows one unit per slot; for
        // example, slot 0 waits within 2.5 units and slot 2 within 4.5, so several fighters settle
        // at different distances.
        m_waitPlayerDist = 2.5f + m_followPositionID * 1f;

        GameSceneManager.playSe(SE.WARP1);
    }

    // Update is called once per frame
    void Update()
    {
        // Fetches the player again if the reference is still null.
        if( m_player == null )
        {
            m_player = GameSceneManager.m_player;
        }

        m_cameraIn = calcCameraIn();//現在カメラに映っているかを返す

        // The game's own time step; it drives all movement integration and the manual animator
        // update at the end.
        m_deltatime = StTime.DELTA_TIME;

        //着地の判定
        if( m_cc.enabled )
        {
            m_isGround = m_cc.isGrounded;
            m_isGroundRay = false;

            // When the controller reports airborne, a 0.1-unit downward linecast against ground
            // still counts as landed, and m_isGroundRay records that the ray decided it.
            if( !m_isGround && Physics.Linecast(m_position, m_position - VEC_UP*0.1f,GameSceneManager.LAYER_MASK_GROUND) )
            {
                m_isGround = true;//つめの着地補助
                m_isGroundRay = true;
            }
        }

        // Only controller-confirmed grounding zeroes vertical speed; in the ray case m_move.y is
        // kept, so the fighter keeps moving down until the controller itself reports grounded.
        if( m_isGround && !m_isGroundRay )
        {
            m_move.y = 0;
        }

        // The layer is chosen from this frame's grounding and the previous frame's m_move.y,
        // before the state code changes m_move.
        updateLayer();

        switch( m_state )
        {
        case STATE.SUMMON_IN:
            //開始処理
            m_state = STATE.NORMAL;
            break;

        case STATE.NORMAL:
            stateNormal();
            break;

        case STATE.DAMAGE:
            stateDamage();
            break;

        case STATE.SUMMON_OUT:
            stateSummonOut();
            break;
        }

        //移動パラメータを代入
        m_animator.SetFloat( "moveX",m_move.x );
        m_animator.SetFloat( "moveY",m_move.y );
        m_animator.SetFloat( "moveZ",m_move.z );
        m_animator.SetBool( "isGround",m_isGround );
        m_animator.SetBool( "lineFront",m_lineFront );

        // While the controller is disabled, m_move has no effect on position.
        if( m_cc.enabled )
        {
            m_cc.Move(m_move*m_deltatime);
        }

        // Reads back where the controller actually ended up, since collisions may have stopped it
        // short.
        m_position = m_transform.position;
        // In front-line mode depth is forced back to 0 so the fighter stays on the z = 0 plane.
        if( m_lineFront )
        {
            m_position.z = 0;//防衛
            m_transform.position = m_position;
        }
        // m_center sits m_centerHeight above the feet; distances to the player and to targets are
        // measured from it.
        m_center = m_position;
        m_center.y += m_centerHeight;

        // The animator is disabled in setup and advanced here by hand with the same delta, after
        // this frame's parameters have been set.
        m_animator.Update(m_deltatime);
    }

    /// <summary>
    /// Caches the transform, child 0 as the sprite, its Animator and SpriteRenderer, and the
    /// CharacterController; the other methods rely on these fields being set.
    /// </summary>
    public override void setup()
    {
        //状態の追加
        m_transform = transform;
        m_transformSprite = m_transform.GetChild(0);
        m_animator = m_transformSprite.GetComponent<Animator>();
        m_animator.enabled = false;//これを手動にする
        m_renderer = m_transformSprite.GetComponent<SpriteRenderer>();
        m_renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;//影を作る
        m_position = m_transform.position;
        m_scale = m_transform.localScale;
        m_center = m_position;

        m_cc = GetComponent<CharacterController>();

        //アサイン
        m_player = GameSceneManager.m_player;
    }

    /// <summary>
    /// Chooses the collision layer from motion: grounded uses the ground layer, rising or with
    /// pass-through ground overhead uses the up layer, otherwise the down layer. A fighter on the
    /// NULL layer, hidden during exit or a warp, is left there so its collision stays off.
    /// </summary>
    public virtual void updateLayer()
    {
        //通常のコリジョンの時だけ行う
        if( gameObject.layer != (int)ECOLLISION.NULL )
        {
            if( m_isGround )
            {
                gameObject.layer = (int)ECOLLISION.COLLISION_SUMMON_GROUND;//地
            }
            else
            {
                if( m_move.y > 0 || checkRayThroughGround() )
                {
                    gameObject.layer = (int)ECOLLISION.COLLISION_SUMMON_UP;//上
                }
                else
                {
                    gameObject.layer = (int)ECOLLISION.COLLISION_SUMMON_DOWN;//下
                }
            }
        }
    }

    public override bool getLineFront()
    {
        return m_lineFront;
    }

    /// <summary>
    /// Sends the fighter straight into the exit sequence, skipping the summon timer and the idle
    /// check.
    /// </summary>
    public override void forcedReturn()
    {
        m_state = STATE.SUMMON_OUT;
    }

    //=================================================
    //レイヤー関連
    //=================================================
    public virtual bool checkRayHitWall( float size=0.2f )
    {
        // Casts horizontally in the facing direction from one unit above the feet, reaching
        // controller radius plus size; for example, radius 0.3 and size 0.2 give 0.5 units.
        float cs = m_cc.radius;
        float hitSize = cs+size;

        Vector3 position = m_position;
        position.y += 1f;

        Vector3 dir = new Vector3(1,0,0);
        // An x scale of 0 counts as facing left.
        if( m_scale.x <= 0 )
        {
            dir.x *= -1;
        }

        int mask=(1<<LayerManager.GROUND)|(1<<LayerManager.WALL_AREA);
        if( Physics.Linecast( position,position + dir*hitSize ,mask) ) {return true;}//衝突確認

        return false;
    }

    //足元にRayを打つ
    public virtual bool checkRayHitGround( float fsize=0.5f , float dsize=8f )
    {
        // Casts from the center, offset fsize units toward the facing, straight down dsize units;
        // with the defaults that is 0.5 ahead and 8 down, so false means there is no ground below
        // that point within 8 units.
        Vector3 position = m_center;
        position.x += fsize*m_scale.x;

        Vector3 rayDir = new Vector3(0,-dsize,0);

        int mask=GameSceneManager.LAYER_MASK_GROUND;
        if( Physics.Linecast( position,position + rayDir ,mask) ) {return true;}//衝突確認

        return false;
    }

    //頭上判定
    public virtual bool checkRayHitCelling( float size=1.5f )
    {
        // Two rays go up from the left and right edges of the controller radius, so a ceiling over
        // either edge counts; only the plain ground layer blocks.
        float cs = m_cc.radius;
        Vector3 position = m_position;//左方向
        Vector3 position2 = m_position;//右方向
        position.x -= cs;
        position2.x += cs;

        Vector3 rayDir = new Vector3(0,size,0);
        int mask=(1<<LayerManager.GROUND);

        if( Physics.Linecast(position, position + rayDir, mask) ) {return true;}//衝突確認
        if( Physics.Linecast(position2, position2 + rayDir, mask) ) {return true;}//衝突確認

        return false;
    }

    public virtual bool checkRayHitEnemy( float size=0.2f )
    {
        // The same probe as the wall check, but half a unit above the feet and against the three
        // enemy layers; act_attack uses size 2 as its reach.
        float cs = m_cc.radius;
        float hitSize = cs+size;

        Vector3 position = m_position;
        position.y += 0.5f;

        Vector3 dir = new Vector3(1,0,0);
        if( m_scale.x <= 0 )
        {
            dir.x *= -1;
        }

		int mask=(1<<LayerManager.ENEMY)|(1<<LayerManager.ENEMY_AIR_DOWN)|(1<<LayerManager.ENEMY_AIR_UP);
        if( Physics.Linecast( position,position + dir*hitSize ,mask) ) {return true;}//衝突確認

        return false;
    }

    public bool checkRayThroughGround()
    {
        // True when pass-through ground lies within RAY_HEAD (one unit) above the feet, which
        // makes updateLayer keep the up layer.
        if( Physics.Linecast(m_position,m_position+VEC_UP*RAY_HEAD,(1<<LayerManager.GROUND_THROUGH)) ) {return true;}
		return false;
	}

	public bool checkRayGroundPosition(Vector3 pos,float rayScale=1.0f )
    {
		// Reports whether ground lies within rayScale units directly below pos.
		if( Physics.Linecast( pos,pos-VEC_UP*rayScale,GameSceneManager.LAYER_MASK_GROUND) ) {return true;}//真下に衝突判定
		return false;
	}

	public bool checkRayHitSummonHindrance( Vector3 pos,Vector3 dir,float len )
    {
        // Start uses this to test a 1.5-unit spawn path against the layers where summons may not
        // appear.
        if( Physics.Linecast( pos,pos + dir*len ,GameSceneManager.CHARALAYER_FORBID_SUMMON) ) {return true;}//衝突確認
        return false;
    }

    //方向の切り替え
    public virtual void setIntervalScaleX( float x )
    {
        // Turn requests that arrive during the 0.5 s cooldown are dropped, so rapidly alternating
        // requests flip the fighter at most once every 0.5 s.
        if( m_intervalDir > 0 ) { return; }
        m_scale.x = x;
        m_intervalDir = 0.5f;
    }

    //ワープ外処理判別
    public bool checkWarpPlayerMotion()
    {
        // Only the five listed layer-0 animation hashes allow a warp, so a warp never starts
        // during any other animation, such as an attack or a damage reaction.
        AnimatorStateInfo current = m_animator.GetCurrentAnimatorStateInfo( 0 );//現在のステータス
        if( current.fullPathHash == HASH_IDLE_01 ||
            current.fullPathHash == HASH_IDLE_02 ||
            current.fullPathHash == HASH_RUN_01 ||
            current.fullPathHash == HASH_JUMP_UP ||
            current.fullPathHash == HASH_JUMP_DOWN )
        {
            return true;
        }
        return false;
    }

    //状態処理
    public virtual void stateNormal()
    {
        float gravity = m_gravity;

        m_summonTime += m_deltatime;

        // The fighter leaves only once it is past the time limit and in an idle animation; the
        // rest of this frame still runs, and the exit begins on the next Update.
        if( m_summonTime >= m_summonTimeMax && checkIdleMotion() )
        {
            m_state = STATE.SUMMON_OUT;
        }

        if( m_intervalDir > 0 )
        {
            m_intervalDir -= m_deltatime;
        }

        // After Update zeroes m_move.y on controller grounding, fivefold gravity keeps a downward
        // push; for example, -150 × 0.016 ≈ -2.4 per frame at 60 fps.
        if( m_isGround && !m_isGroundRay )
        {
            gravity *= 5;
        }

        // Horizontal friction: speeds beyond ±1 decay by 7 units/s², and anything within ±1 snaps
        // to 0; from a run speed of 5 the fighter coasts about 4/7 ≈ 0.57 s on frames it does not
        // walk.
        if( m_move.x > 1 )
        {
            m_move.x -= 7*m_deltatime;
        }
        else if( m_move.x < -1 )
        {
            m_move.x += 7*m_deltatime;
        }
        else
        {
            m_move.x = 0;
        }
        m_move.y-=gravity*m_deltatime;
        m_move.z = 0;
        // Fall speed is capped at 25 units/s.
        if( m_move.y <= -25 ){m_move.y = -25;}

        // While an attack is in progress act_attack returns true, which skips movement, jumping,
        // the scale write and the voice for this frame.
        if( act_attack() ) { return; }
        else
        {
            act_move();
            act_jump();
        }

        //スキル内のアニメーションで左右判定できない時用の対応
        m_transform.localScale = m_scale;

        callVoice();
    }

    public virtual void stateSummonOut()
    {
        // Phase 0 runs once: it hides the sprite, moves to the NULL layer so collisions stop and
        // updateLayer leaves it alone, plays effect 0 and restarts m_summonTime; phase 1 destroys
        // the object once more than 1.5 s have passed.
        switch(m_phaseStateSummonOut)
        {
        case 0:
            //描画をけして、エフェクトを発生させて終わり
            m_renderer.enabled = false;
            gameObject.layer = (int)ECOLLISION.NULL;//判定をなくす
            m_charaEvent.effect(0);
            m_summonTime = 0;
            ++m_phaseStateSummonOut;
            break;

        case 1:
            //終了まち
            m_summonTime += m_deltatime;
            if( m_summonTime > 1.5f )
            {
                Destroy(gameObject);
            }
            break;
        }
    }

    public virtual void stateDamage()
    {
        // While the controller is disabled the damage timers freeze, so the fighter stays in
        // DAMAGE until it is enabled again.
        if( !m_cc.enabled ) { return; }

        m_move.x = 0;
        m_move.y = 0;
        m_move.z = 0;

        // The hit's knockback velocity is applied only while the push-back timer runs, then the
        // fighter stands still until the damage timer ends; for example, push-back 0.2 and damage
        // 0.5 give 0.2 s of sliding and then 0.3 s of standing, with no gravity in either.
        if( m_attackParamRecieve != null )
        {
            m_time_pushBack -= m_deltatime;
            if( m_time_pushBack > 0 )
            {
                m_move.x = m_attackParamRecieve.m_pushBack.x;
                m_move.y = m_attackParamRecieve.m_pushBack.y;
            }
        }

        m_time_damage -= m_deltatime;
        if( m_time_damage <= 0 )
        {
            resetState();
        }
    }

    public virtual void resetState()
    {
        // Returns to NORMAL and restarts the idle animation; zeroing m_phaseActAttack drops an
        // interrupted attack, so the next act_attack starts again with the target search, while
        // the move and jump phases keep their values.
        m_state = STATE.NORMAL;
        m_animator.Play("idle_01",0,0);
        m_phaseActAttack = 0;//アニメーション初期化
    }

	/// <summary>
	/// Countdowns loaded from the received AttackParam in damage and consumed by stateDamage.
	/// </summary>
	float m_time_pushBack;
    float m_time_damage;

	/// <summary>
	/// The last hit received; it is stored even when knockback is disabled.
	/// </summary>
	AttackParam m_attackParamRecieve;

	public override void damage(AttackParam ap)
	{
		// Hits are ignored while already in DAMAGE, during exit, or while the sprite is hidden
		// during exit or a warp; with m_knockBackEnable false only the damage number appears and
		// the fighter keeps acting.
		if(m_state == STATE.DAMAGE ) return;
	    if(m_state == STATE.SUMMON_OUT) return;
	    if( !m_renderer.enabled ){return;}

		m_attackParamRecieve = ap;

        if( m_knockBackEnable )
        {
            m_state = STATE.DAMAGE;
		    m_time_damage = m_attackParamRecieve.m_damageTime;
		    m_time_pushBack = m_attackParamRecieve.m_pushBackTime;

		    m_animator.Play("damage_01",0,0);
            voiceDamage();//被ダメボイス

		    //プレイヤースキル考慮
		    m_charaEvent.reset_attack();
            // Also stops effect 0, the one played when appearing and after a warp.
            m_charaEvent.effectStop(0);
        }

        // The damage number appears at the fighter's center whether or not knockback was applied.
        GameSceneManager.m_damageManager.popDamage( m_center,m_attackParamRecieve.m_damage,true );
	}

    //プレイヤーへの距離
    public virtual float getPlayerDist()
    {
        // Straight-line distance between the two centers, compared with CONVENE_DIST in act_move.
        return Vector3.Distance( m_center,m_player.getCenter() );
    }

    public virtual float getPlayerDistX()
    {
        // Signed, positive when the player is to the right; it is measured from this fighter's
        // feet to the player's center.
        return m_player.getCenter().x - m_position.x;
    }

    public virtual float getPlayerDistY()
    {
        // Positive when the player's center is above this fighter's feet; act_jump jumps when it
        // exceeds 3 on the ground or 1.5 after one jump.
        return m_player.getCenter().y - m_position.y;
    }

    //近くの敵を取る
    public virtual CharacterBase getNearTarget( float n=6f )
    {
        // Returns the enemy in m_eCameraInListF whose local position is closest to this fighter's
        // center, or null for an empty list; on equal distances the earlier entry wins.
        CharacterBase target = null;
        float buff = n;
        float dist = 0;

        Vector3 thisPosition = m_center;

        //カメラの内部にいる
        List<CharacterBase> objectList = GameSceneManager.m_eCameraInListF;
        for( int i=0; i<objectList.Count; ++i )
        {
            //現在座標との距離を検知
            dist = Vector3.Distance( thisPosition, objectList[i].transform.localPosition );

            if( target == null || buff > dist )
            {
                buff = dist;
                target = objectList[i];
            }
        }
        return target;
    }

    /// <summary>
    /// The same nearest search, skipping enemies that do not report isGround.
    /// </summary>
    public virtual CharacterBase getNearTargetGround( float n=6f )
    {
        CharacterBase target = null;
        float buff = n;
        float dist = 0;

        Vector3 thisPosition = m_center;

        //カメラの内部にいる
        List<CharacterBase> objectList = GameSceneManager.m_eCameraInListF;
        for( int i=0; i<objectList.Count; ++i )
        {
            if( !objectList[i].isGround() ) {continue;}

            //現在座標との距離を検知
            dist = Vector3.Distance( thisPosition, objectList[i].transform.localPosition );

            if( target == null || buff > dist )
            {
                buff = dist;
                target = objectList[i];
            }
        }
        return target;
    }

    //カメラ外で遠い敵をかならず取る
    public virtual CharacterBase getBackTarget( float n=20f )
    {
        // The same nearest search, over m_eCameraInListB.
        CharacterBase target = null;
        float buff = n;
        float dist = 0;

        Vector3 thisPosition = m_center;

        //カメラの内部にいる
        List<CharacterBase> objectList = GameSceneManager.m_eCameraInListB;
        for( int i=0; i<objectList.Count; ++i )
        {
            //現在座標との距離を検知
            dist = Vector3.Distance( thisPosition, objectList[i].transform.localPosition );

            if( target == null || buff > dist )
            {
                buff = dist;
                target = objectList[i];
            }
        }
        return target;
    }

    /// <summary>
    /// The same nearest search over m_eCameraInListB, skipping enemies that are not in an idle
    /// animation.
    /// </summary>
    public virtual CharacterBase getBackIdleTarget( float n=20f )
    {
        CharacterBase target = null;
        float buff = n;
        float dist = 0;

        Vector3 thisPosition = m_center;

        //カメラの内部にいる
        List<CharacterBase> objectList = GameSceneManager.m_eCameraInListB;
        for( int i=0; i<objectList.Count; ++i )
        {
            if( !objectList[i].checkIdleMotion() ) {continue;}

            //現在座標との距離を検知
            dist = Vector3.Distance( thisPosition, objectList[i].transform.localPosition );

            if( target == null || buff > dist )
            {
                buff = dist;
                target = objectList[i];
            }
        }
        return target;
    }

    //通常行為
    //プレイヤー近くを追従する
    public virtual bool act_move()
    {
        // Phase 0 decides walking each frame, phase 1 performs a warp, and phase 2 makes the
        // fighter reappear on the next call and returns to 0; between those two calls the fighter
        // is hidden and ignores damage.
        switch( m_phaseActMove )
        {
        case 0:
            // A warp needs a grounded player and either the distance-and-animation condition or
            // m_forcedConveneFlag.
            if( m_player.isGround() )
            {
                if( (checkWarpPlayerMotion() && getPlayerDist() > CONVENE_DIST) || m_forcedConveneFlag )
                {
                    ++m_phaseActMove;
                    break;
                }
            }

            //地面が敵を感知したら一旦止まって仕様する
            if( !checkRayHitGround(0f) )
            {
                // With no ground within 8 units below the center, the fighter keeps running in its
                // facing direction instead of stopping.
                m_move.x = m_speed*m_scale.x;//落下を考慮
            }
            else
            {
                // Steering toward the target waits for the attack cooldown to end; the fighter
                // turns toward it, subject to the turn cooldown, with x and y measured center to
                // center.
                if( m_intervalAttack <= 0 && m_target != null )
                {
                    float x = m_target.getCenter().x - m_center.x;
                    float y = m_target.getCenter().y - m_center.y;
                    if( x > 0 ) { setIntervalScaleX( 1 ); }
                    else { setIntervalScaleX( -1 ); }

                    // Grounded target: if it is more than 0.5 above, the fighter is not rising and
                    // there is no ceiling within 2 units, a jump is ordered and m_move.x is left
                    // as it is; if it is more than 0.25 below, steering stops and the code falls
                    // through to following the player; otherwise the fighter walks toward it while
                    // it is over 1 unit away horizontally.
                    if( m_target.isGround() )
                    {
                        if( m_move.y <= 0 && y > 0.5f && !checkRayHitCelling( 2f ) )
                        {
                            //上に相手がいたらジャンプする
                            m_targetJumpOrder = 1;
                            break;
                        }
                        else if( y < -0.25f )
                        {
                            //下に地面があったら接近を停止
                        }
                        else if( StMath.Abs(x) > 1f )
                        {
                            //相手に向かって移動
                            m_move.x = m_speed*m_scale.x;
                            break;
                        }
                    }
                    else
                    {
                        // Airborne target: walk until within 1.5 units horizontally, then order a
                        // jump if it is more than 0.5 above.
                        if( StMath.Abs(x) > 1.5f )
                        {
                            //相手に向かって移動
                            m_move.x = m_speed*m_scale.x;
                            break;
                        }
                        else if( m_move.y <= 0 && y > 0.5f )
                        {
                            //宙にいる空中の相手にはフライをする
                            m_targetJumpOrder = 1;
                            break;
                        }
                    }
                }

                // Following the player: beyond m_waitPlayerDist with the chase delay expired, turn
                // and run toward them and clear m_intervalMove; for example, with slot 0 (2.5) a
                // player 3 units to the left makes the fighter face left and run at m_speed.
                float distX = getPlayerDistX();
                if( StMath.Abs(distX) > m_waitPlayerDist && m_intervalChaseP <= 0 )
                {
                    m_intervalMove = 0;
                    if( distX > 0 ) { setIntervalScaleX( 1 ); }
                    else { setIntervalScaleX( -1 ); }
                    m_move.x = m_speed*m_scale.x;
                }
                else//プレイヤーの十分に近くにいる
                {
                    if( m_intervalChaseP <= 0 )//常時の追従
                    {
                        m_intervalChaseP = 0.5f;
                    }
                    else
                    {
                        m_intervalChaseP -= m_deltatime;
                    }

                    // Near the player, the fighter still walks 0.3 s in its current facing after
                    // each chase, then stops.
                    if( m_intervalMove < 0.3f )//数秒ごとに
                    {
                        m_intervalMove += m_deltatime;
                        m_move.x = m_speed*m_scale.x;
                    }
                }
            }
            break;

        case 1:
            // Clearing the flag here means one request causes one warp.
            m_forcedConveneFlag = false;

            //エフェクト
            EffectManager.playOneShot( EffectManager.SMOKE,m_position );
            // A hidden sprite and the NULL layer make damage ignore hits and stop updateLayer
            // until phase 2 restores the ground layer.
            m_renderer.enabled = false;
            gameObject.layer = (int)ECOLLISION.NULL;//判定をなくす

            //移動するところ
            Vector3 pos = m_player.getCenter();
            pos.y += 1.5f;
            // Moves by the offset from this center to 1.5 units above the player's center; Move
            // still collides, so obstacles on the way can stop it short.
            m_cc.Move(pos - m_center);

            m_move.y = 0;//落下速度を0にする

            //ワープした最初の攻撃までの時間は短くないと、相手は離脱してしまう
            m_intervalAttack = 0.5f;

            ++m_phaseActMove;

            return true;

        case 2:
            //召喚エフェクト
            m_renderer.enabled = true;
            // Restores the ground layer directly; updateLayer refines it from the next Update on.
            gameObject.layer = (int)ECOLLISION.COLLISION_SUMMON_GROUND;//判定の復活
            GameSceneManager.playSe(SE.WARP1);
            m_charaEvent.effect(0);
            m_phaseActMove = 0;//進行を戻す
            break;
        }

        return false;
    }

    //ジャンプ行為
    public virtual bool act_jump()
    {
        // Phase 0 waits 0.3 s after the last jump, then checks the triggers; any trigger advances
        // to phase 1, which performs the jump on the next call.
        switch( m_phaseActJump )
        {
        case 0:
            if( m_intervalJump <= 0.3f )//無駄に置くジャンプ
            {
                m_intervalJump += m_deltatime;
            }
            else
            {
                //初期化
                if( m_isGround ) {m_jumpCount = 0;}
                else if( m_jumpCount == 0 ) {m_jumpCount = 1;}

                // Leaving the ground without jumping counts as the ground jump, so only the air
                // jump remains; once m_jumpCount reaches m_jumpCountMax no trigger is checked
                // until landing.
                if( m_jumpCount >= m_jumpCountMax ) {break;}

                float y = getPlayerDistY();

                // Triggers in priority order: the player more than 3 above while on the ground,
                // more than 1.5 above after one jump, a wall within radius+0.2 ahead, an enemy
                // that close while moving faster than 0.2, a ledge ahead when the player is not
                // below (y ≥ -0.1), or a jump ordered by act_move.
                if( m_jumpCount == 0 && getPlayerDistY() > 3 ) { ++m_phaseActJump; }
                else if( m_jumpCount == 1 && getPlayerDistY() > 1.5f ) { ++m_phaseActJump; }
                else if( checkRayHitWall(0.2f) ) { ++m_phaseActJump; }//モデリングに近づいたらジャンプ
                else if( checkRayHitEnemy(0.2f) && StMath.Abs(m_move.x) > 0.2f ) { ++m_phaseActJump; }//モデリングに近づいたらジャンプ
                else if( y >= -0.1f && !checkRayHitGround(0.5f) )
                {
                    ++m_phaseActJump;
                }
                else if(m_targetJumpOrder == 1)
                {
                    ++m_phaseActJump;
                }
            }
            break;

        case 1:
            // Clearing the order here means only a performed jump consumes it.
            m_targetJumpOrder = 0;

            // Sets the upward speed directly and overrides any fall speed, so an air jump also
            // reaches the full m_jumpPower.
            m_move.y = m_jumpPower;

            // Effect 1 marks the first jump and effect 2 the air jump.
            if( m_jumpCount == 0 ) {m_charaEvent.effect(1);}
            else {m_charaEvent.effect(2);}

            //音
            GameSceneManager.playSe(12);

            ++m_jumpCount;
            m_intervalJump = 0;
            m_phaseActJump = 0;//進行を戻す
            return true;
        }

        return false;
    }

    //攻撃行為
    public virtual bool act_attack()
    {
        // Phase 0 refreshes m_target and counts down the cooldown; once it is over and an enemy
        // lies within radius+2 ahead, phase 1 stops horizontal motion and plays attack_01; phase 2
        // holds until the animator is back in idle or jump-down, then sets a 1 s cooldown.
        switch( m_phaseActAttack )
        {
        case 0:
            m_target = getNearTarget();
            // The target is refreshed even during the cooldown, so act_move can steer toward it.
            if( m_intervalAttack > 0 )//攻撃演出のインターバル
            {
                m_intervalAttack -= m_deltatime;
            }
            else
            {
                // Needs both a target from the camera list and an enemy hit by the forward ray;
                // these may be different enemies.
                if( m_target != null && checkRayHitEnemy(2.0f) )
                {
                    ++m_phaseActAttack;
                    return true;
                }
            }
            break;

        case 1:
            m_move.x = 0;
            m_animator.Play("attack_01",0,0);
            voiceAttack();
            ++m_phaseActAttack;
            return true;

        case 2:
            if( checkIdleMotion() || checkJumpDownMotion() )
            {
                m_intervalAttack = 1f;
                m_phaseActAttack = 0;//進行を戻す
            }
            // Returning true every frame of phase 2 keeps the fighter from moving or jumping,
            // while friction and gravity still apply in stateNormal.
            return true;
        }

        return false;
    }
}
