/*
 * Runs one scripted enemy each frame. Update culls it while it is off camera, and may send it back
 * to its start through the respawn component; otherwise it detects ground, dispatches on m_state,
 * hands the velocity m_move to the CharacterController and steps the hand-driven Animator. In
 * STATE.NORMAL, execEnemyAction walks m_ea.data one entry at a time: each ea_ handler writes
 * m_move or plays an animation, then sets m_eaShitNext when its entry is finished. damage() puts
 * the enemy into STATE.DAMAGE or STATE.MIGAWARI; stateDamage leads back to NORMAL or on to
 * STATE.DEATH, whose phases end in setupRespawnWait or Destroy. GameSceneManager registration is
 * keyed by m_lineFront, and Start must run first because it caches the components and the first
 * action entry.
 */
using UnityEngine;
using System.Collections.Generic;
using Talvenor;

/// <summary>
/// Base enemy whose virtual ea_ handlers, state handlers and hooks such as showHpUI and
/// eaEventShiftReset are meant to be overridden per enemy type.
/// </summary>
public class EnemyBaseEa : CharacterBase {

	/// <summary>
	/// Copied from StTime.DELTA_TIME only on frames that get past the off-camera return in Update.
	/// Every state timer and action timer below advances by this value.
	/// </summary>
	protected float					m_deltatime;
	
	protected float					m_speed		= 2.0f;
	protected float					m_jumpPower	= 12.0f;
	/// <summary>
	/// Subtracted from m_move.y once per second of frame time in stateNormal, stateDeath and
	/// stateEvent. Start sets it to 0 for flying enemies.
	/// </summary>
	protected float					m_gravity	= DEFAULT_GRAVITY;

	protected bool					m_cameraIn;
	/// <summary>
	/// Set by regist(true) from the sign of z, where z &lt;= 0 means front. It picks the
	/// GameSceneManager list, makes Update pin z to 0, and selects the branch taken by
	/// ea_MOVE_PLAYER.
	/// </summary>
	protected bool					m_lineFront;
	/// <summary>
	/// In units per second. Update multiplies it by DELTA_TIME before passing it to
	/// CharacterController.Move.
	/// </summary>
	protected Vector3				m_move	= new Vector3();		// velocity
	protected bool					m_isGround;
	/// <summary>
	/// True when only the short downward linecast found ground. In that case the state handlers do
	/// not zero m_move.y, so gravity keeps pulling the enemy until the controller itself reports
	/// grounded.
	/// </summary>
	protected bool					m_isGroundRay;
	protected bool					m_isGround_Old;
	protected Transform				m_spriteTransform;
	protected CharacterController	m_cc;
	protected SpriteRenderer		m_renderer;
	/// <summary>
	/// Last attack received through damage(). stateDamage reads its push-back vector for knockback.
	/// </summary>
	protected AttackParam			m_attackParamRecieve;
	protected int					m_phaseDamage;
	protected int					m_phaseDeath;
	protected int					m_phaseMigawari;
	protected	float				m_time_damage				= 0;
	protected	float				m_time_damage_max			= 0.2f;
	/// <summary>
	/// Multiplier on how fast the stun timer runs down. Each damage() call adds 0.05, and each
	/// NORMAL frame puts it back to 1. Example: three hits without a NORMAL frame between them give
	/// 1.15, so a 0.2 s stun lasts about 0.174 s.
	/// </summary>
	protected	float				m_time_damage_correct_mag	= 1.0f;
	protected	float				m_time_pushBack				= 0;
	protected	float				m_time_pushBack_max			= 0.2f;
	/// <summary>
	/// Reach added to the controller radius in checkRayHitPlayerAttack. With a radius of 0.5 the
	/// probe is 1.25 units long.
	/// </summary>
	protected	float				m_rangeAttack				= 0.75f;
	/// <summary>
	/// Seconds of forced standstill, consumed by execMoveStop.
	/// </summary>
	protected	float				m_time_stop					= 0;
	/// <summary>
	/// Seconds of slowed movement, consumed by execMoveSlow.
	/// </summary>
	protected	float				m_time_slow					= 0;
	/// <summary>
	/// Time spent in phase 0 of stateMigawari. It is cleared when that state finishes.
	/// </summary>
	protected	float				m_time_migawari				= 0;

	/// <summary>
	/// Summoned enemies always count as in camera, are destroyed rather than parked for respawn,
	/// and are skipped by forcedRespawn and eventCameraInKill.
	/// </summary>
	protected bool					m_summon		= false;
	/// <summary>
	/// While this master's HP is at or below zero, stateNormal sends the summon into the silent
	/// death phase.
	/// </summary>
	protected CharacterBase			m_summonMaster	= null;
	
	/// <summary>
	/// Recorded in Start. resetPlacement restores it; it is also the reference for the
	/// forced-respawn distance, the ea_MOVE_AREA_LR bounds and calcCameraInStart.
	/// </summary>
	protected Vector3				m_positionStart	= new Vector3();
	protected Vector3				m_scaleStart	= new Vector3();
	protected CharacterRespawn		m_cRespawn;

	/// <summary>
	/// Layer at Start, put back by resetPlacement. It is the only way out of
	/// LayerManager.INVINCIBLE apart from stateMigawari.
	/// </summary>
	protected int					m_layerStart;

	/// <summary>
	/// Set on every on-camera frame. An off-camera respawn attempt is allowed only after the enemy
	/// has been seen, and each attempt clears the flag again.
	/// </summary>
	protected bool					m_respawnActive	= false;

	/// <summary>
	/// Generator this enemy is removed from when a summon is destroyed.
	/// </summary>
	protected EnemyGenerater		m_eGenerater = null;			// 親

	// ------------------------------
	[SerializeField]
	protected EnemyAction			m_ea;							// 敵の指示
	/// <summary>
	/// Stack of open loops. COMMAND_LOOP_S pushes an entry and COMMAND_LOOP_E pops the last one, so
	/// nested loops unwind innermost first.
	/// </summary>
	protected List<EaLoopData>		m_eaLoop = new List<EaLoopData>();
	/// <summary>
	/// Entry of m_ea.data at m_eaIndex. It changes only when an advance is processed or on a reset.
	/// </summary>
	protected EnemyActionData		m_eaNow;						// 現在の処理
	protected EnemyActionData.COMMAND	m_eaCommand;				// 次の指示
	protected bool					m_eaDamageSkip;
	/// <summary>
	/// Request to advance to the next entry. It is consumed at the top of the next pass of the loop
	/// in execEnemyAction, which may come in the same frame or the next one.
	/// </summary>
	protected bool					m_eaShitNext;
	/// <summary>
	/// Set to true at the start of each loop pass. A handler clears it when the following entry
	/// should run in the same frame.
	/// </summary>
	protected bool					m_eaBreak;
	/// <summary>
	/// Set when the index runs past the end of m_ea.data. It stops all actions until resetEa.
	/// </summary>
	protected bool					m_eaEnd;						// 行動停止
	
	protected int					m_eaIndex;
	protected int					m_eaPhase;
	/// <summary>
	/// Elapsed time of the current timed command. It can start below zero because of the random
	/// delay added to move commands.
	/// </summary>
	protected float					m_eaTime		= 0;
	/// <summary>
	/// Time spent touching a wall. Past 1 s it makes the move commands give up or turn round.
	/// </summary>
	protected float					m_eaTimeWall		= 0;
	/// <summary>
	/// Interval timer for re-facing the player every 0.5 s in ea_MOVE_PLAYER.
	/// </summary>
	protected float					m_eaTimeRef		= 0;
	
	/// <summary>
	/// While true, execEnemyAction runs eaAutoAttack instead of the current command.
	/// </summary>
	protected bool					m_eaAutoAttack	= false;
	protected int					m_eaAutoAttackPhase = 0;
	/// <summary>
	/// Time accumulated toward m_ea.TIME_AUTO_ATTACK. Set back to 0 when an auto attack is
	/// triggered.
	/// </summary>
	protected float					m_eaAutoAttackInterval = 0;

	[SerializeField]
	protected bool					m_flying		= false;		// 飛行型フラグ true=浮いている

	// --------------------------------
	[SerializeField]
	protected bool					m_eventEnemyFlag;				// イベントで使用される敵フラグ true：自然消滅しない
	/// <summary>
	/// Starts as a copy of m_eventEnemyFlag. While true, damage is ignored and no actions run;
	/// shiftEvent clears it.
	/// </summary>
	protected bool					m_eventEnemyWait;				// イベントでの配置待ちフラグ
	
	// =========================================================
	// 
	// =========================================================
	// ---------------------------------------------------------
	/**
	*	@brief Start
	*/
	// ---------------------------------------------------------
	void Start () 
	{
		m_charaEvent.setup( this );

		if( m_flying )
		{
			// With zero gravity the per-frame gravity subtraction has no effect, and stateEvent
			// skips it for flying enemies anyway.
			m_gravity = 0;
		}
		// The sprite must be the first child, because the renderer and the animator are both taken
		// from it.
		m_spriteTransform	= transform.GetChild( 0 );					// スプライトオブジェクト
		m_transform			= transform;								// 座標
		m_cc				= GetComponent<CharacterController>();		// コリジョン
		m_renderer			= m_spriteTransform.GetComponent<SpriteRenderer>();		// スプライトレンダラー
		m_animator			= m_spriteTransform.GetComponent<Animator>();			// アニメーター
		// The Animator does not advance on its own. Update steps it with StTime.DELTA_TIME only
		// when checkAnimetionUpdateState allows, so animation follows game time.
		m_animator.enabled	= false;
		m_renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;

		m_position	= m_transform.position;
		m_scale		= m_transform.localScale;

		m_cRespawn	= GetComponent<CharacterRespawn>();

		// Taken before resetParam and regist, so respawning returns to the placed position and
		// scale.
		m_positionStart	= m_position;
		m_scaleStart	= m_scale;

		m_layerStart	= gameObject.layer;

		// m_ea must have at least one data entry; an empty list throws here.
		m_eaNow	= m_ea.data[ 0 ];

		resetParam();
		// Registers in the front or back list according to the current z.
		regist( true );

		// Event enemies start out waiting: no damage and no actions until shiftEvent.
		m_eventEnemyWait = m_eventEnemyFlag;				// イベント配置待ち設定
	}

	// ---------------------------------------------------------
	/**
	*	@brief Update
	*/
	// ---------------------------------------------------------
	void Update()
	{
		// Worked out every frame, even when the frame returns early, so checkCameraIn stays
		// current.
		m_cameraIn	= calcCameraIn();

		// Damage, death and having fallen below the hole line keep the enemy updating off camera,
		// so a hit, a fall or a death still finishes.
		if( checkForcedActiveState() )
		{
			// 強制メインアップデート
		}
		else
		if( ! m_cameraIn )
		{
			// カメラ外
			if( m_respawnActive )
			{
				// Off camera after being seen: once the centres are more than 8 units from the
				// player, one respawn attempt is made. forcedRespawn can still decline it.
				if( getDistPlayer() > 8.0f )
				{
					m_respawnActive = false;
					forcedRespawn();
				}
			}
			// Off-camera frames skip movement, animation and every timer.
			return;
		}
		m_respawnActive = true;

		m_deltatime	= StTime.DELTA_TIME;
		// Taken from the last Move call of the previous frame.
		m_isGround	= m_cc.isGrounded;
		m_isGroundRay	= false;

		// When the controller says airborne, a 0.2-unit downward linecast from the pivot can still
		// count as ground. This lets actions that need ground start just before landing.
		if( ! m_isGround )
		{
			// 足下を球判定
			if( Physics.Linecast( m_transform.position, m_transform.position - m_transform.up * 0.2f, GameSceneManager.LAYER_MASK_GROUND ) )
			{
				m_isGround		= true;
				m_isGroundRay	= true;
			}
		}

		// The layer follows the grounded state unless it is INVINCIBLE.
		layerControl();

		// Only NORMAL runs the action list, and it runs after stateNormal has zeroed m_move.x, so
		// the ea_ handlers set horizontal speed afresh each frame.
		switch( m_state )
		{
		case STATE.NORMAL :		stateNormal();		execEnemyAction();	break;
		case STATE.DAMAGE :		stateDamage();								break;
		case STATE.MIGAWARI :	stateMigawari();							break;
		case STATE.DEATH :		stateDeath();								break;
		case STATE.EVENT :		stateEvent();								break;
		}

		// Parameters are set before the Animator is stepped further down, so transitions see this
		// frame's values.
		m_animator.SetFloat( "moveX", m_move.x );
		m_animator.SetFloat( "moveY", m_move.y );
		m_animator.SetFloat( "moveZ", m_move.z );
		m_animator.SetBool( "isGround", m_isGround );
		m_animator.SetBool( "lineFront", m_lineFront );
		
		// Skipped while the controller is disabled, for example during respawn wait, so the object
		// does not move.
		if( m_cc.enabled )
		{
			m_cc.Move( m_move * StTime.DELTA_TIME );
		}
		
		// Read back after Move so collisions are reflected in m_position.
		m_position	= m_transform.position;
		
		// Front-line enemies are held on z = 0 whatever the movement did.
		if( m_lineFront )
		{
			m_position.z = 0;
			m_transform.position = m_position;
		}
		
		// Centre point used for distance checks, damage popups and pickups.
		m_center	= m_position;
		m_center.y	+= m_centerHeight;

		if( checkAnimetionUpdateState() )
		{
			m_animator.Update( StTime.DELTA_TIME );
		}

		// Cleared at the end of each frame. A value set by damageOnly can be seen only until then.
		m_damageAttribute	= 0;
	}

	// ---------------------------------------------------------
	/**
	*	@brief HP表示
	*/
	// ---------------------------------------------------------
	public virtual void showHpUI()
	{
	}

	// ---------------------------------------------------------
	/**
	*	@brief 敵の設定情報
	*/
	// ---------------------------------------------------------
	public virtual void setEnemyData( GameParam_Status status, EnemyAction ea, bool summon = false )
	{
		// Replaces the status, action list and summon flag. resetParam reads m_param and
		// Start/resetEa index m_ea.data, so these values take effect from the next of those calls.
		m_param		= status;
		m_ea		= ea;
		m_summon	= summon;
	}

	// ---------------------------------------------------------
	/**
	*	@brief 召喚主の登録
	*/
	// ---------------------------------------------------------
	public virtual void setSummonMaster( CharacterBase master )
	{
		m_summonMaster = master;
	}

	// ---------------------------------------------------------
	/**
	*	@brief イベント用フラグの設定。
	*	falseでイベントで配置しても自然消滅するようになる
	*/
	// ---------------------------------------------------------
	public virtual void setEnemyEventFlag( bool flag )
	{
		// false lets an enemy placed by an event respawn and be removed like any other.
		m_eventEnemyFlag	= flag;
	}

	// ---------------------------------------------------------
	/**
	*	@brief レイヤーコントロール
	*/
	// ---------------------------------------------------------
	public virtual void layerControl()
	{
		// INVINCIBLE stays set here. Only resetPlacement and stateMigawari move the object out of
		// it.
		if( gameObject.layer != LayerManager.INVINCIBLE )
		{
			if( m_isGround )
			{
				gameObject.layer = LayerManager.ENEMY;
			}
			else
			if( m_move.y > 0 )
			{
				gameObject.layer = LayerManager.ENEMY_AIR_DOWN;
			}
			else
			{
				gameObject.layer = LayerManager.ENEMY_AIR_DOWN;
			}
		}
	}

	// ---------------------------------------------------------
	/**
	*	@brief カメラに入っているかを調べる
	*/
	// ---------------------------------------------------------
	public virtual bool calcCameraIn()
	{
		// Summons skip the test, so Update never culls them or forces them to respawn.
		if( m_summon )
		{
			return true;
		}
		Vector3 p;
		Vector4 pos;

		p = m_position;
		// Projects the position with the shaken camera's view-projection matrix into clip space.
		// The w == 0 check prevents a division by zero.
		pos	= GameSceneManager.m_cameraShake.MATRIX_VP * new Vector4( p.x, p.y, p.z, 1 );

		if( pos.w == 0 )
		{
			return false;
		}
		
		// Dividing by w gives normalized device coordinates, where -1..1 is the screen. OFFSET
		// widens that window: x = 1.3 still counts as in, 1.5 does not.
		float x	= pos.x / pos.w;
		float y	= pos.y / pos.w;
		float z	= pos.z / pos.w;
		
		const float OFFSET = 1.4f;

		if( x < -OFFSET )
		{
			return false;
		}
		if( x > +OFFSET )
		{
			return false;
		}
		// The bottom edge has 0.3 more margin, so y down to -1.7 counts as in.
		if( y < -OFFSET - 0.3f )
		{
			return false;
		}
		if( y > +OFFSET )
		{
			return false;
		}

		if( z < -OFFSET )
		{
			return false;
		}
		if( z > +OFFSET )
		{
			return false;
		}
		return true;
	}

	// ---------------------------------------------------------
	/**
	*	@brief カメラに入っているかを調べる（初期位置version）
	*/
	// ---------------------------------------------------------
	public virtual bool calcCameraInStart()
	{
		Vector3 p;
		Vector4 pos;

		// Same projection, but using the start position and a wider margin of 2.5. Example: a
		// start point at x = 2.0 in device coordinates, off screen, still passes.
		p = m_positionStart;
		pos	= GameSceneManager.m_cameraShake.MATRIX_VP * new Vector4( p.x, p.y, p.z, 1 );
		
		if( pos.w == 0 )
		{
			return false;
		}
		
		float x	= pos.x / pos.w;
		float y	= pos.y / pos.w;
		float z	= pos.z / pos.w;
		
		const float OFFSET = 2.5f;		// 見えない状態でカリングしておきたい
		
		if( x < -OFFSET )		return false;
		if( x > +OFFSET )		return false;
		if( y < -OFFSET )		return false;
		if( y > +OFFSET )		return false;
		if( z < -OFFSET )		return false;
		if( z > +OFFSET )		return false;
		return true;
	}

	// ---------------------------------------------------------
	/**
	*	@brief カメラ外にいれば描画などをとめてパフォーマンスと上げる
	*/
	// ---------------------------------------------------------
	public virtual void cameraInObjectControl()
	{
		// Switches the whole GameObject on or off by visibility. Unity does not call Update on an
		// inactive object, so turning it back on depends on another caller.
		m_cameraIn	= calcCameraIn();

		if( m_cameraIn )
		{
			if( ! gameObject.activeSelf )
			{
				gameObject.SetActive( true );
			}
		}
		else
		{
			if( gameObject.activeSelf )
			{
				gameObject.SetActive( false );
			}
		}
	}

	// ---------------------------------------------------------
	/**
	*	@brief カメラに入っているか
	*/
	// ---------------------------------------------------------
	public override bool checkCameraIn()
	{
		return m_cameraIn;
	}

	// ---------------------------------------------------------
	/**
	*	@brief 地面にいるか
	*/
	// ---------------------------------------------------------
	public override bool isGround()
	{
		return m_isGround;
	}

	// ---------------------------------------------------------
	/**
	*	@brief カメラ側のlineにいるか
	*/
	// ---------------------------------------------------------
	public override bool checkLineFront()
	{
		return m_lineFront;
	}
	
	// ---------------------------------------------------------
	/**
	*	@brief スプライトの反転
	*/
	// ---------------------------------------------------------
	public override void spriteFlipX( bool flag )
	{
		m_renderer.flipX = flag;
	}

	// ---------------------------------------------------------
	/**
	*	@brief スプライトの上下反転
	*/
	// ---------------------------------------------------------
	public override void spriteFlipY( bool flag )
	{
		m_renderer.flipY = flag;
	}

	// ---------------------------------------------------------
	/**
	*	@brief マテリアルの変更
	*/
	// ---------------------------------------------------------
	public override void changeMaterial( int id )
	{
		// Index into the enemy manager's material list. resetPlacement uses 0.
		m_renderer.material = GameSceneManager.m_enemyManager.m_materialList[ id ];
	}

	// ---------------------------------------------------------
	/**
	*	@brief パラメーターのリセット
	*/
	// ---------------------------------------------------------
	public override void resetParam()
	{
		// With no status, hp is left as it is and speed and jump keep their field defaults of 2
		// and 12.
		if( m_param == null )
		{
			return;
		}
		
		m_hpNow		= getHpMax();
		m_speed		= getSpeed();
		m_jumpPower	= getJumpPower();
	}

	// ---------------------------------------------------------
	/**
	*	@brief 初期座標の取得
	*/
	// ---------------------------------------------------------
	public Vector3 getStartPosition()
	{
		return m_positionStart;
	}

	// ---------------------------------------------------------
	/**
	*	@brief x座標の移動量の強制設定
	*/
	// ---------------------------------------------------------
	public override void resetMoveX( float x )
	{
		m_move.x = x;
	}

	// ---------------------------------------------------------
	/**
	*	@brief y座標の移動量の強制設定
	*/
	// ---------------------------------------------------------
	public override void resetMoveY( float y )
	{
		m_move.y = y;
	}

	// ---------------------------------------------------------
	/**
	*	@brief 一定時間移動を止める
	*/
	// ---------------------------------------------------------
	public override void stopMove( float t )
	{
		// Counted down in execMoveStop during NORMAL. damage() clears it.
		m_time_stop = t;
		m_move.x	= 0;
		m_move.y	= 0;
	}

	// ---------------------------------------------------------
	/**
	*	@brief 一定時間移動をゆっくりにする
	*/
	// ---------------------------------------------------------
	public override void slowMove( float t )
	{
		// Counted down in execMoveSlow during NORMAL. damage() clears it too.
		m_time_slow = t;
		m_move.x	= 0;
		m_move.y	= 0;
	}

	// ---------------------------------------------------------
	/**
	*	@brief アニメーションのリセット
	*/
	// ---------------------------------------------------------
	public override void resetAnim()
	{
		m_animator.Play( "idle_01" );
		// The Animator is disabled, so Update(0) is needed to apply the idle pose at once.
		m_animator.Update( 0 );
		
		m_charaEvent.resetAttack();
	}

	// ---------------------------------------------------------
	/**
	*	@brief eaの初期化
	*/
	// ---------------------------------------------------------
	public virtual void resetEa()
	{
		// Returns the action list to its first entry without waiting for the current command.
		m_eaShitNext	= false;
		m_eaEnd			= false;

		m_eaIndex		= 0;
		m_eaPhase		= 0;

		m_eaNow	= m_ea.data[ 0 ];
	}

	// ---------------------------------------------------------
	/**
	*	@brief 配置の初期化
	*/
	// ---------------------------------------------------------
	public virtual void resetPlacement()
	{
		// Undoes what setupRespawnWait switched off, then puts position, scale, layer and state
		// back to their Start values.
		m_cc.enabled					= true;
		m_renderer.enabled				= true;
		m_charaEvent.transform.localPosition	= new Vector3();
		
		m_position		= m_positionStart;
		m_scale			= m_scaleStart;

		gameObject.layer = m_layerStart;

		// Written straight to the transform, not through the controller, so the return is a
		// teleport that cannot be blocked.
		m_transform.position	= m_position;
		m_transform.localScale	= m_scale;

		m_state			= STATE.NORMAL;

		// resetEa picks entry 0 and resetNextAction then zeroes its phase and timers, so the list
		// restarts cleanly.
		resetEa();
		resetNextAction();
		resetAnim();

		changeMaterial( 0 );
		resetAnim();
		resetParam();
		// Re-registers with the line decided by the start z.
		regist( true );
	}

	// ---------------------------------------------------------
	/**
	*	@brief 再配置まで待機(機能停止)
	*/
	// ---------------------------------------------------------
	public virtual void setupRespawnWait()
	{
		// Summons are unregistered, removed from their generator and destroyed rather than parked.
		if( m_summon )
		{
			regist( false );
			generaterRemove();
			Destroy( gameObject );
			return;
		}
		// Parks the enemy: no collision, no sprite, no Update while the component is disabled, and
		// no registration. Bringing it back is left to the respawn component.
		m_cc.enabled		= false;
		m_renderer.enabled	= false;
		enabled				= false;
		m_cameraIn			= false;
		regist( false );
	}

	// ---------------------------------------------------------
	/**
	*	@brief 強制リスポーン(カメラ外のみリスポーン)
	*/
	// ---------------------------------------------------------
	public virtual void forcedRespawn()
	{
		// Declines for event enemies, for summons and for enemies less than 10 units from their
		// start. Example: start (0,0,0) and position (6,0,8) are exactly 10 apart, so the respawn
		// goes ahead.
		if( m_eventEnemyFlag )
		{
			return;
		}

		if( m_summon )
		{
			return;
		}
		if( Vector3.Distance( m_positionStart, m_position ) < 10.0f )
		{
			return;
		}
		// Invincible first, so nothing hits the enemy while it is parked.
		gameObject.layer = LayerManager.INVINCIBLE;

		m_cRespawn.active();
		setupRespawnWait();
	}

	// ---------------------------------------------------------
	/**
	*	@brief カメラ外でも動かすかのチェック
	*/
	// ---------------------------------------------------------
	public virtual bool checkForcedActiveState()
	{
		// Any of these cases keeps Update running off camera.
		if( m_state == STATE.DAMAGE )
		{
			return true;
		}
		
		if( m_state == STATE.DEATH )
		{
			return true;
		}
		
		if( m_position.y <= GameSceneManager.HOLE_DOWN_Y )
		{
			return true;
		}
		return false;
	}

	// ---------------------------------------------------------
	/**
	*	@brief 登録
	*/
	// ---------------------------------------------------------
	public virtual void regist( bool flag )
	{
		// z <= 0 counts as the front line. Example: z = 0 is front, z = 0.5 is back.
		if( flag )
		{
			if( m_position.z <= 0 )
			{
				m_lineFront = true;
			}
			else
			{
				m_lineFront = false;
			}
			GameSceneManager.registEnemy( m_lineFront, this );
		}
		else
		{
			// Unregisters using the current flag, which has to match the list it was registered
			// in.
			GameSceneManager.registOutEnemy( m_lineFront, this );
		}
	}

	// ---------------------------------------------------------
	/**
	*	@brief 再登録
	*/
	// ---------------------------------------------------------
	public virtual void reRegistLineF()
	{
		// Leaves the old list before the flag changes, then joins the front list.
		// ea_MOVE_LINE_FRONT does the same through regist.
		GameSceneManager.registOutEnemy( m_lineFront, this );
		m_lineFront = true;
		GameSceneManager.registEnemy( m_lineFront, this );
	}

	// ---------------------------------------------------------
	/**
	*	@brief 再登録
	*/
	// ---------------------------------------------------------
	public virtual void reRegistLineB()
	{
		// Mirror of reRegistLineF for the back list.
		GameSceneManager.registOutEnemy( m_lineFront, this );
		m_lineFront = false;
		GameSceneManager.registEnemy( m_lineFront, this );
	}

	// ---------------------------------------------------------
	/**
	*	@brief イベントに遷移
	*/
	// ---------------------------------------------------------
	public override void shiftEvent( bool flag )
	{
		// Inactive enemies ignore event changes.
		if( ! gameObject.activeSelf )
		{
			return;
		}
		
		// Restarts idle from its first frame, so event scenes begin in a known pose.
		m_animator.Play( "idle_01", 0, 0 );

		if( flag )
		{
			m_state = STATE.EVENT;
		}
		else
		{
			m_state = STATE.NORMAL;
		}

		// Any shift, into or out of an event, ends the initial wait, so the enemy can then be hit
		// and act.
		m_eventEnemyWait = false;
	}

	// ---------------------------------------------------------
	/**
	*	@brief 壁に当たっているかどうか
	*/
	// ---------------------------------------------------------
	public bool checkRayHitWall( float size = 0.2f )
	{
		// Horizontal probe 1 unit above the pivot, in the facing direction given by the sign of
		// m_scale.x. Length is radius plus size: radius 0.5 gives 0.7.
		float distance = m_cc.radius + size;
		Vector3 vec = m_position;
		vec.y		+= 1;
		Vector3 dir	= new Vector3( 1, 0, 0 );
		// A scale of exactly 0 counts as facing left.
		if( m_scale.x <= 0 )
		{
			dir.x *= -1;
		}
		if( Physics.Linecast( vec, vec + dir * distance, ( 1 << 8 ) | ( 1 << 25 ) ) )
		{
			return true;
		}
		return false;
	}

	// ---------------------------------------------------------
	/**
	*	@brief 地面にあたっているか
	*/
	// ---------------------------------------------------------
	public bool checkRayHitFloor( float size = 0.2f )
	{
		// Probe straight down from the pivot for size units.
		float distance = size;
		Vector3 vec = m_position;
		Vector3 dir	= new Vector3( 0, -1, 0 );
		
		if( Physics.Linecast( vec, vec + dir * distance, ( 1 << 8 ) | ( 1 << 22 ) | ( 1 << 25 ) ) )
		{
			return true;
		}
		return false;
	}

	// ---------------------------------------------------------
	/**
	*	@brief 上にあたっているか
	*/
	// ---------------------------------------------------------
	public bool checkRayHitCelling( float size = 0.2f )
	{
		// Probe straight up from the pivot for size units.
		float distance = size;
		Vector3 vec = m_position;
		Vector3 dir	= new Vector3( 0, +1, 0 );
		
		if( Physics.Linecast( vec, vec + dir * distance, ( 1 << 8 ) | ( 1 << 22 ) | ( 1 << 25 ) ) )
		{
			return true;
		}
		return false;
	}
	// ---------------------------------------------------------
	/**
	*	@brief プレイヤーにあたっているかどうか
	*/
	// ---------------------------------------------------------
	public virtual bool checkRayHitPlayer()
	{
		// Contact probe at 0.5 height, reaching 0.2 beyond the radius in the facing direction.
		// ea_MOVE_PLAYER uses it to decide that the enemy has arrived.
		float distance	= m_cc.radius + 0.2f;
		Vector3 vec		= m_position;
		vec.y		+= 0.5f;
		
		int layer		= ( 1 << 9 ) | ( 1 << 20 ) | ( 1 << 21 );
		
		Vector3 dir		= new Vector3( 1, 0, 0 );
		if( m_scale.x <= 0 )
		{
			dir.x *= -1;
		}
		if( Physics.Linecast( vec, vec + dir * distance, layer ) )
		{
			return true;
		}
		return false;
	}

	// ---------------------------------------------------------
	/**
	*	@brief プレイヤーにあたっているかどうか
	*/
	// ---------------------------------------------------------
	public virtual bool checkRayHitPlayerAttack()
	{
		// Same probe as checkRayHitPlayer but reaching m_rangeAttack beyond the radius. It gates
		// attacks and auto attacks.
		float distance	= m_cc.radius + m_rangeAttack;
		Vector3 vec		= m_position;
		vec.y		+= 0.5f;
		
		int layer		= ( 1 << 9 ) | ( 1 << 20 ) | ( 1 << 21 );
		
		Vector3 dir		= new Vector3( 1, 0, 0 );
		if( m_scale.x <= 0 )
		{
			dir.x *= -1;
		}
		if( Physics.Linecast( vec, vec + dir * distance, layer ) )
		{
			return true;
		}
		return false;
	}
	
	// ---------------------------------------------------------
	/**
	*	@brief ステート処理:ノーマル
	*/
	// ---------------------------------------------------------
	public virtual void stateNormal()
	{
		// Horizontal speed is cleared every frame. Movement continues only when a handler such as
		// an ea_ command writes m_move.x again.
		float gravity = m_gravity;

		m_move.x	= 0;
		// Vertical speed is reset only on controller-confirmed ground, then gravity is applied.
		// Example: gravity 20 and dt 0.016 add -0.32 per frame.
		if( m_isGround && ! m_isGroundRay )
		{
			m_move.y	= 0;
		}
		m_move.y	-= gravity * m_deltatime;
		m_move.z	= 0;

		// イベントからのモーション移動
		if( m_charaEvent.MOVE_FLAG )
		{
			Vector3 v	= m_charaEvent.MOVE_VELOCITY;
			gravity		= m_gravity;

			if( m_scale.x < 0 )
			{
				v.x *= -1;
			}
			
			m_move.x	+= v.x;
			m_move.y	+= v.y;
		}
		m_charaEvent.MOVE_FLAG = false;

		// Stop and slow timers act on the speed built up so far this frame.
		execMoveStop();
		execMoveSlow();

		// Pushes the current facing to the transform.
		m_transform.localScale = m_scale;

		// The stun speed-up applies only to a run of hits that has no NORMAL frame between them.
		resetDamageTimeMag();

		// Falling below the hole line parks the enemy for respawn; summons are destroyed instead.
		if( m_position.y <= GameSceneManager.HOLE_DOWN_Y )
		{
			// リスポーン
			m_cRespawn.active();
			setupRespawnWait();
		}

		// 召喚主が死亡したら一緒に死亡
		if( m_summon && m_summonMaster != null && m_summonMaster.getHpNow() <= 0 )
		{
			m_state = STATE.DEATH;
			m_phaseDeath	= 10;
		}

		// May put the enemy into the silent death during events.
		eventCameraInKill();
	}

	// ---------------------------------------------------------
	/**
	*	@brief ステート処理:ダメージ
	*/
	// ---------------------------------------------------------
	public virtual void stateDamage()
	{
		// With the controller disabled, for example after downSmash, the stun does not advance.
		if( ! m_cc.enabled )
		{
			return;
		}
		
		m_move.x = 0;
		m_move.y = 0;
		m_move.z = 0;

		// Knockback lasts m_time_pushBack seconds: the attack's push vector scaled by this enemy's
		// knockback factors.
		if( m_attackParamRecieve != null )
		{
			m_time_pushBack -= m_deltatime;
			if( m_time_pushBack > 0 )
			{
				m_move.x = m_attackParamRecieve.m_pushBack.x * m_param.m_nockback_x;
				m_move.y = m_attackParamRecieve.m_pushBack.y * m_param.m_nockback_y;
			}
		}
		
		// Example: 0.3 s left, multiplier 1.1, dt 0.02 gives 0.022 less per frame.
		m_time_damage -= m_deltatime * m_time_damage_correct_mag;
		if( m_time_damage <= 0 )
		{
			// HP exactly 0, which damage() clamps to, goes to DEATH at whatever m_phaseDeath
			// holds, normally 0.
			if( getHpNow() == 0 )
			{
				m_state			= STATE.DEATH;
			}
			else
			{
				resetAnim();
				m_state			= STATE.NORMAL;
			}
		}

		// Auto attack is cancelled on every damage frame, so it starts again from phase 0
		// afterwards.
		resetAutoAttack();
	}

	// ---------------------------------------------------------
	/**
	*	@brief ステート処理:デス
	*/
	// ---------------------------------------------------------
	public virtual void stateDeath()
	{
		// Same gravity handling as stateNormal, so a dying enemy still falls.
		float gravity = m_gravity;

		m_move.x	= 0;
		if( m_isGround && ! m_isGroundRay )
		{
			m_move.y	= 0;
		}
		m_move.y	-= gravity * m_deltatime;
		m_move.z	= 0;

		// Phases 0 to 1 are the normal death with voice and drops; 10 to 11 are the silent
		// removal. Each pair waits for m_downFinish before parking or destroying.
		switch( m_phaseDeath )
		{
		case 0:		// ダウン
			gameObject.layer = LayerManager.INVINCIBLE;
			m_animator.Play( "down_01", 0, 0 );
			
			GameSceneManager.playVoice( getVoiceDown() );

			m_phaseDeath++;
			break;
		case 1 :	// ダウンアニメ終了フラグ
			if( m_downFinish )
			{
				// リスポーン
				m_cRespawn.active();
				// Flags are reset so a later death starts again at phase 0.
				setupRespawnWait();

				m_downFinish	= false;
				m_phaseDeath	= 0;
				// Event enemies report to the event manager, which moves to its next order, and
				// are destroyed.
				if( m_eventEnemyFlag )
				{
					// イベント発生時は死んだら消える
					GameSceneManager.m_eventManager.removeActionEventChara( this );
					GameSceneManager.m_eventManager.eventNextOrder();
					Destroy( gameObject );
				}

				// アイテム生成
				GameSceneManager.m_spiritManager.createMoney( m_param.m_spirit, getCenter(), false, -1 );
				GameSceneManager.killCountAdd( 1 );
			}
			break;

		case 10 :	// カメラ外で即死フェーズ
			// Entered from summon-master death, summonDestroy(false) and eventCameraInKill.
			gameObject.layer = LayerManager.INVINCIBLE;
			m_animator.Play( "down_01", 0, 0 );

			m_phaseDeath++;
			break;

		case 11 :
			if( m_downFinish )
			{
				// リスポーン
				m_cRespawn.active();
				setupRespawnWait();
				
				m_downFinish	= false;
				m_phaseDeath	= 0;

				if( m_eventEnemyFlag )
				{
					// イベント発生時は死んだら消える
					GameSceneManager.m_eventManager.removeActionEventChara( this );
					GameSceneManager.m_eventManager.eventNextOrder();
					Destroy( gameObject );
				}
			}
			break;
		}
	}

	// ---------------------------------------------------------
	/**
	*	@brief ステート処理:ダウンスマッシュ
	*/
	// ---------------------------------------------------------
	public virtual void stateDownSmash()
	{
		switch( m_phaseDeath )
		{
		case 0 :
			break;
		}
	}

	// ---------------------------------------------------------
	/**
	*	@brief ステート処理:みがわり
	*/
	// ---------------------------------------------------------
	public virtual void stateMigawari()
	{
		// Phase 0 holds for more than 1 s, phase 1 lifts the controller 2 units and resets the
		// animation, and phase 2 reveals the enemy and returns to NORMAL. That is at least 1 s
		// plus two frames.
		m_move.x = 0;
		m_move.y = 0;
		m_move.z = 0;
		
		switch( m_phaseMigawari )
		{
		case 0 :	// 待機
			m_time_migawari += m_deltatime;
			if( m_time_migawari > 1.0f )
			{
				m_phaseMigawari++;
			}
			break;
			
		case 1 :	// 上昇と待機アニメ
			// A direct displacement, not a velocity, so the lift happens in a single step that
			// collisions can cut short.
			m_cc.Move( new Vector3( 0, 2, 0 ) );
			resetAnim();
			m_phaseMigawari++;
			break;
			
		case 2 :	// 完了
			// Leaves INVINCIBLE, which migawari() set, and shows the sprite it hid.
			setLayer( LayerManager.ENEMY_AIR_DOWN );
			spriteRendererEnable( true );
				
			m_move.x = 0;
			m_move.y = 0;
			
			m_position	= m_transform.localPosition;
			
			EffectManager.playOneShot( EffectManager.SMOKE, m_position );
			
			m_state			= STATE.NORMAL;
				
			// Counters are cleared here so the next STATE.MIGAWARI starts fresh.
			m_time_migawari	= 0;
			m_phaseMigawari = 0;
			break;
		}
	}

	// ---------------------------------------------------------
	/**
	*	@brief ステート処理:イベント
	*/
	// ---------------------------------------------------------
	public virtual void stateEvent()
	{
		float gravity = m_gravity;

		// EVENT_MOVE is taken once and then zeroed, so event logic has to supply it every frame.
		// Its y part is used only by flying enemies.
		m_move.z	= 0;
		m_move.x	= EVENT_MOVE.x;
		if( m_flying )
		{
			m_move.y = EVENT_MOVE.y;
		}
		
		EVENT_MOVE.x = 0;
		EVENT_MOVE.y = 0;
		EVENT_MOVE.z = 0;
		
		if( m_isGround && ! m_isGroundRay )
		{
			m_move.y		= 0;
		}

		// An event animation is played once and then cleared. "jump_up" also applies jump speed
		// and the jump effect.
		if( EVENT_ANIM != string.Empty )
		{
			m_animator.Play( EVENT_ANIM, 0, 0 );
			
			if( EVENT_ANIM == "jump_up" )
			{
				gravity		= m_gravity;

				m_move.y	= m_jumpPower;
				m_charaEvent.ef_playAttache( PlayerSetEffectManager.EF_ID.JUMP );
			}
			EVENT_ANIM = string.Empty;
		}
		
		// Flying enemies keep the event's vertical speed and get no gravity.
		if( ! m_flying )
		{
			m_move.y		-= gravity * m_deltatime;
		}
		
		// Faces the direction of horizontal movement. With x = 0 the facing is left as it is.
		if( m_move.x > 0 && m_scale.x < 0 )
		{
			m_scale.x *= -1;
			m_transform.localScale = m_scale;
		}
		else
		if( m_move.x < 0 && m_scale.x > 0 )
		{
			m_scale.x *= -1;
			m_transform.localScale = m_scale;
		}
	}

	// ---------------------------------------------------------
	/**
	*	@brief 動きを止める
	*/
	// ---------------------------------------------------------
	public virtual void execMoveStop()
	{
		// Example: stopMove(0.5) holds x and y at 0 for about 0.5 s of NORMAL frames.
		if( m_time_stop > 0 )
		{
			m_time_stop -= m_deltatime;
			m_move.x	= 0;
			m_move.y	= 0;
		}
	}

	// ---------------------------------------------------------
	/**
	*	@brief ゆっくり移動させる
	*/
	// ---------------------------------------------------------
	public virtual void execMoveSlow()
	{
		if( m_time_slow > 0 )
		{
			m_time_slow	-= m_deltatime;
			// Horizontal speed is cut to a third and vertical to two thirds. Example: x = 3
			// becomes 1.
			m_move.x 	/= 3.0f;
			m_move.y 	/= 1.5f;
		}
	}
		
	// ---------------------------------------------------------
	/**
	*	@brief ダメージ
	*/
	// ---------------------------------------------------------
	public override void damage( AttackParam ap )
	{
		// Rejected, in this order, while waiting for an event, while an event is active and in
		// no-damage states.
		if( m_eventEnemyWait )
		{
			return;
		}

		if( checkEventActive() )
		{
			// イベントチェック
			return;
		}
		
		if( checkNoDamageState() )
		{
			return;
		}

		// Only a grounded-type enemy that is alive and not already stunned can avoid a positive
		// hit. getValueI1 acts as a percentage: 25 triggers on Random.Range results 0 to 24 out of
		// 0 to 99.
		if( ! m_flying && getHpNow() > 0 && m_time_damage <= 0 )
		{
			if( ap.m_damage > 0 && getValueI1() > 0 )
			{
				// みがわりが発動するか
				if( Random.Range( 0, 100 ) < getValueI1() )
				{
					migawari();
					return;
				}
			}
		}

		// Kept so stateDamage can apply the knockback.
		m_attackParamRecieve	= ap;
		int damage				= m_attackParamRecieve.m_damage;
		
		// A hit cancels stop, slow and any attack in progress.
		m_time_stop		= 0;
		m_time_slow		= 0;
		m_charaEvent.resetAttack();
		
		addDamageTimeMag();

		// HP is clamped at 0, so the checks for getHpNow() == 0 can detect death.
		m_hpNow	-= damage;
		if( m_hpNow <= 0 )
		{
			m_hpNow = 0;
		}
		
		m_state			= STATE.DAMAGE;
		// The default stun is replaced just below by the attack's time multiplied by the status
		// factor. Example: 0.4 × 0.5 = 0.2 s.
		m_time_damage	= m_time_damage_max;

		m_animator.Play( "damage_01", 0, 0 );
		
		if( m_attackParamRecieve != null )
		{
			m_time_damage	= m_attackParamRecieve.m_damageTime		* m_param.m_damage_time;
			m_time_pushBack	= m_attackParamRecieve.m_pushBackTime	* m_param.m_nockback_time;
			
			if( m_attackParamRecieve.m_hitShake > 0 )
			{
				GameSceneManager.m_cameraShake.shake( 0.1f, m_attackParamRecieve.m_hitShake );
			}
		}

		// Zero-damage hits still stun and knock back, but give no skill gauge, popup or combo.
		if( damage > 0 )
		{
			// スキルゲージアップ
			GameSceneManager.m_spiritManager.createSkill( 1, getCenter() );

			// ダメージ表示
			GameSceneManager.m_damageManager.popDamage( m_center, damage, false );
			GameSceneManager.comboAdd( 1 );
		}

		// ダウンスマッシュ判定
		if( m_attackParamRecieve != null && getHpNow() == 0 && m_attackParamRecieve.m_smash != 0 )
		{
			downSmash( m_attackParamRecieve );
		}
		
		GameSceneManager.playVoice( getVoiceDamage() );
	}

	// ---------------------------------------------------------
	/**
	*	@brief m_updateTimeの速度アップ
	*/
	// ---------------------------------------------------------
	public virtual void addDamageTimeMag()
	{
		m_time_damage_correct_mag += 0.05f;
	}

	// ---------------------------------------------------------
	/**
	*	@brief m_updateTimeをリセット
	*/
	// ---------------------------------------------------------
	public virtual void resetDamageTimeMag()
	{
		m_time_damage_correct_mag = 1.0f;
	}

	// ---------------------------------------------------------
	/**
	*	@brief m_updateTimeの速度アップ(XX)
	*/
	// ---------------------------------------------------------
	public virtual void damageTimtMagAdd()
	{
		m_time_damage_correct_mag += 0.02f;
	}

	// ---------------------------------------------------------
	/**
	*	@brief ダメージ効果だけ
	*/
	// ---------------------------------------------------------
	public virtual void damageOnly( int ap, int attribute = 0 )
	{
		// Takes HP without stun, animation or a state change. The attribute is stored until the
		// end of the next Update.
		m_hpNow	-= ap;
		
		if( m_hpNow <= 0 )
		{
			m_hpNow = 0;
		}
		m_damageAttribute	= attribute;
	}

	// ---------------------------------------------------------
	/**
	*	@brief ダウンスマッシュ
	*/
	// ---------------------------------------------------------
	public void downSmash( AttackParam ap )
	{
		// Event enemies are not knocked away and go through the normal death.
		if( m_eventEnemyFlag )
		{
			return;
		}

		// Parks the enemy at once, lets the character event play the smash, and pays out the same
		// drop and kill count as the normal death.
		regist( false );
		gameObject.layer = LayerManager.INVINCIBLE;
		
		// リスポーン
		m_cRespawn.active();
		setupRespawnWait();
		
		m_charaEvent.downSmash( ap );

		GameSceneManager.m_spiritManager.createMoney( m_param.m_spirit, getCenter(), false, -1 );
		GameSceneManager.killCountAdd( 1 );
	}
	
	// ---------------------------------------------------------
	/**
	*	@brief みがわり
	*/
	// ---------------------------------------------------------
	public virtual void migawari()
	{
		// Effect shown half a unit above the pivot.
		Vector3 v	= m_position + new Vector3( 0, 0.5f, 0 );

		EffectManager.playOneShot( EffectManager.MIGAWARI_01, v );

		m_phaseMigawari	= 0;
		
		// Invisible and invincible from here until phase 2 of stateMigawari.
		m_state			= STATE.MIGAWARI;
		
		setLayer( LayerManager.INVINCIBLE );	

		spriteRendererEnable( false );
		resetAnim();
		
		m_charaEvent.resetAttack();
	}

	// ---------------------------------------------------------
	/**
	*	@brief ジャンプ
	*/
	// ---------------------------------------------------------
	public virtual void jump()
	{
		// Adds to the current vertical speed rather than setting it.
		m_move.y += m_jumpPower;
	}
	
	// ---------------------------------------------------------
	/**
	*	@brief CharacterControllerありのポジション代入
	*/
	// ---------------------------------------------------------
	public override void setPosition( Vector3 pos )
	{
		if( m_cc == null )
		{
			return;
		}
		// Moves through the controller so collisions can stop it, but m_position takes the target
		// anyway until Update reads the transform back.
		m_cc.Move( pos - m_position );
		m_position = pos;
	}

	// ---------------------------------------------------------
	/**
	*	@brief プレイヤーから自分への距離を計算
	*/
	// ---------------------------------------------------------
	public virtual float getDistPlayer()
	{
		// Distance between centres, not pivots.
		return Vector3.Distance( GameSceneManager.m_player.getCenter(), m_center );
	}

	// ---------------------------------------------------------
	/**
	*	@brief プレイヤーの方向を向く
	*/
	// ---------------------------------------------------------
	public virtual void dirPlayer()
	{
		// With no player, the facing is left unchanged.
		if( GameSceneManager.m_player == null )
		{
			return;
		}
		
		// A player directly above faces the enemy left.
		if( GameSceneManager.m_player.getPosition().x - m_position.x > 0 )
		{
			m_scale.x = StMath.Abs( m_scale.x );
		}
		else
		{
			m_scale.x = - StMath.Abs( m_scale.x );
		}
		m_transform.localScale	= m_scale;
	}

	// ---------------------------------------------------------
	/**
	*	@brief 召喚者の摩天体に消す
	*/
	// ---------------------------------------------------------
	public virtual void summonDestroy( bool fast = true )
	{
		// fast destroys at once, and only summons. Otherwise any enemy not already dying starts
		// the silent death.
		if( fast )
		{
			if( m_summon )
			{
				regist( false );
				generaterRemove();
				Destroy( gameObject );
			}
		}
		else
		{
			if( m_state != STATE.DEATH )
			{
				m_state			= STATE.DEATH;
				m_phaseDeath	= 10;
			}
		}
	}

	// ---------------------------------------------------------
	/**
	*	@brief イベント時にカメラ外で死亡させる
	*/
	// ---------------------------------------------------------
	public virtual void eventCameraInKill()
	{
		// Kills only during an event that is not EVENT_NONE_STOP, and never summons or event
		// enemies.
		if( ! GameSceneManager.EVENT )
		{
			return;
		}

		if( GameSceneManager.EVENT_NONE_STOP )
		{
			return;
		}
		if( m_summon )
		{
			return;
		}

		if( m_eventEnemyFlag )
		{
			return;
		}
		
		// Also only while PLAY_TIME is above 0. It is called from stateNormal, so it affects
		// enemies that are updating in NORMAL.
		if( GameSceneManager.PLAY_TIME <= 0 )
		{
			// プレイターの行動が可能
			return;
		}
		m_state			= STATE.DEATH;
		m_phaseDeath	= 10;
	}

	// ---------------------------------------------------------
	/**
	*	@brief ダメージ無効設定
	*/
	// ---------------------------------------------------------
	public override bool checkNoDamageState()
	{
		// みがわり中はダメージを無効にする
		if( m_state == STATE.MIGAWARI )
		{
			// Attacks that land during STATE.MIGAWARI are ignored.
			return true;
		}
		return false;
	}

	// ---------------------------------------------------------
	/**
	*	@brief 登録時のエネミージェネレータをセットする
	*/
	// ---------------------------------------------------------
	public virtual void setEnemyGenerater( EnemyGenerater g )
	{
		m_eGenerater = g;
	}

	// ---------------------------------------------------------
	/**
	*	@brief 消去時にジェネレータから削除
	*/
	// ---------------------------------------------------------
	public virtual void generaterRemove()
	{
		if( m_eGenerater == null )
		{
			return;
		}
		m_eGenerater.removeEnemy( this );
	}

	// ==============================================
	// EA
	// ==============================================

	// ---------------------------------------------------------
	/**
	*	@brief 敵の行動指示処理を実行
	*/
	// ---------------------------------------------------------
	public virtual void execEnemyAction()
	{
		// An active event stops the list and calls the reset hook every frame it lasts.
		if( checkEventActive() )
		{
			// イベントチェック
			eaEventShiftReset();
			return;
		}
		
		if( m_eventEnemyWait )
		{
			return;
		}

		if( ! m_cameraIn )
		{
			return;
		}

		if( m_eaEnd )
		{
			return;
		}
		
		// Called each frame the list runs.
		showHpUI();
		
		// Each pass may advance to the next entry and then runs one handler. Handlers that clear
		// m_eaBreak, such as the loop and jump-back commands, let the next entry run in the same
		// frame; others end the frame.
		while( true )
		{
			m_eaBreak = true;
			
			// 列の切り替え
			if( m_eaShitNext )
			{
				// Phase and timers are cleared before the index moves, so each entry starts at
				// phase 0.
				m_eaShitNext	= false;
		
				resetNextAction();
				m_eaIndex++;

				// Keeps a long jump-back inside the list. Example: index 1 with COMMAND_BACK value
				// 3 gives -3, the increment makes it -2, and the clamp makes it 0.
				if( m_eaIndex < 0 )
				{
					m_eaIndex = 0;
				}
					
				// Running past the end stops the enemy until resetEa.
				if( m_eaIndex < m_ea.data.Count )
				{
					m_eaNow = m_ea.data[ m_eaIndex ];
				}
				else
				{
					// 列の終わりで行動停止
					m_eaEnd = true;
					break;
				}
				
				// 移動系アクションは少しランダム待機値を設ける
				if( checkMoveEa( m_eaNow.m_command ) && m_ea.RANDOM_TIME_MOVE > 0 )
				{
					m_eaTime -= Random.Range( 0.0f, m_ea.RANDOM_TIME_MOVE );
				}
			}

			// 自動攻撃
			if( m_eaAutoAttack )
			{
				if( ! eaAutoAttack() )
				{
					resetAutoAttack();
				}
				break;
			}
			
			// A command without a case here does nothing and does not advance.
			switch( m_eaNow.m_command )
			{
			case EnemyActionData.COMMAND.WAIT :				ea_WAIT();					break;
			case EnemyActionData.COMMAND.DIR :				ea_DIR();					break;
			case EnemyActionData.COMMAND.DIR_PLAYER :		ea_DIR_PLAYER();			break;
			
			case EnemyActionData.COMMAND.MOVE_FRONT :		ea_MOVE_FRONT();			break;
			case EnemyActionData.COMMAND.MOVE_PLAYER :		ea_MOVE_PLAYER();			break;
			case EnemyActionData.COMMAND.MOVE_WALL :		ea_MOVE_WALL();				break;
			case EnemyActionData.COMMAND.MOVE_AREA_LR :		ea_MOVE_AREA_LR();			break;
			case EnemyActionData.COMMAND.MOVE_LINE_FRONT :	ea_MOVE_LINE_FRONT();		break;
			case EnemyActionData.COMMAND.MOVE_LINE_BACK :	ea_MOVE_LINE_BACK();		break;
			case EnemyActionData.COMMAND.MOVE_JUMP :		ea_MOVE_JUMP();				break;
			
			case EnemyActionData.COMMAND.ATTACK_01 :		ea_ATTACK_01();				break;
			case EnemyActionData.COMMAND.ATTACK_02 :		ea_ATTACK_02();				break;
			case EnemyActionData.COMMAND.ATTACK_03 :		ea_ATTACK_03();				break;
			
			case EnemyActionData.COMMAND.SHOT_01 :			ea_SHOT_01();				break;
			case EnemyActionData.COMMAND.SHOT_02 :			ea_SHOT_02();				break;
			case EnemyActionData.COMMAND.SHOT_03 :			ea_SHOT_03();				break;
			
			case EnemyActionData.COMMAND.RANDOM_01 :		ea_RANDOM_01();				break;
			case EnemyActionData.COMMAND.RANDOM_02 :		ea_RANDOM_02();				break;
			
			case EnemyActionData.COMMAND.BRANCH_01 :		ea_BRANCH_01();				break;
			case EnemyActionData.COMMAND.BRANCH_02 :		ea_BRANCH_02();				break;
			
			case EnemyActionData.COMMAND.COMMAND_BACK :		ea_COMMAND_BACK();			break;
			case EnemyActionData.COMMAND.COMMAND_LOOP_S :	ea_COMMAND_LOOP_S();		break;
			case EnemyActionData.COMMAND.COMMAND_LOOP_E :	ea_COMMAND_LOOP_E();		break;
			}
			
			if( m_eaBreak )
			{
				break;
			}
		}
	}
	
	// =======================================
	// 
	// =======================================
	// ---------------------------------------------------------
	/**
	*	@brief 行動のリセット
	*/
	// ---------------------------------------------------------
	public void resetNextAction()
	{
		// Timers are zeroed before the random move delay is subtracted, so that delay persists.
		m_eaPhase	= 0;
		m_eaTime	= 0;
		m_eaTimeWall	= 0;		// 壁に張り付いている時間
		m_eaTimeRef		= 0;
	}

	// ---------------------------------------------------------
	/**
	*	@brief 移動系アクションかチェック
	*/
	// ---------------------------------------------------------
	public bool checkMoveEa( EnemyActionData.COMMAND c )
	{
		switch( c )
		{
		// These commands get the random delay in execEnemyAction. Line moves and jumps do not.
		case EnemyActionData.COMMAND.MOVE_PLAYER :
		case EnemyActionData.COMMAND.MOVE_FRONT :
		case EnemyActionData.COMMAND.MOVE_PATTERN :
		case EnemyActionData.COMMAND.MOVE_WALL :
		case EnemyActionData.COMMAND.MOVE_AREA_LR :
			return true;
		}
		return false;
	}

	// =======================================
	// 実行
	// =======================================
	// ---------------------------------------------------------
	/**
	*	@brief 待機
	*/
	// ---------------------------------------------------------
	public virtual void ea_WAIT()
	{
		switch( m_eaPhase )
		{
		case 0 :
			// Waits m_time seconds. It can also start an auto attack, which then runs before the
			// entry advances.
			m_eaTime	+= m_deltatime;
			if( m_eaTime >= m_eaNow.m_time )
			{
				m_eaShitNext	= true;
			}
			
			if( m_ea.FLAG_AUTO_ATTACK && m_isGround && eaCheckAutoAttack() )
			{
				// 自動攻撃の発動チャック
				m_eaAutoAttack = true;
			}
			break;
		}
	}

	// ---------------------------------------------------------
	/**
	*	@brief 向きの設定
	*	0 で反転
	*	0以下で左向き
	*	0以上で右向き
	*/
	// ---------------------------------------------------------
	public virtual void ea_DIR()
	{
		// m_valueI 0 flips the facing, a positive value faces right (positive scale) and a
		// negative value faces left. Finishes in one frame.
		if( m_eaNow.m_valueI == 0 )
		{
			m_scale.x = -m_scale.x;
		}
		else
		if( m_eaNow.m_valueI > 0 )
		{
			m_scale.x = StMath.Abs( m_scale.x );
		}
		else
		{
			m_scale.x = - StMath.Abs( m_scale.x );
		}

		m_transform.localScale	= m_scale;
		m_eaShitNext			= true;
	}

	// ---------------------------------------------------------
	/**
	*	@brief プレイヤーの方向を向く
	*/
	// ---------------------------------------------------------
	public virtual void ea_DIR_PLAYER()
	{
		// A player at the same x makes the enemy face left.
		if( GameSceneManager.m_player.getPosition().x - m_position.x > 0 )
		{
			m_scale.x = StMath.Abs( m_scale.x );
		}
		else
		{
			m_scale.x = - StMath.Abs( m_scale.x );
		}

		m_transform.localScale	= m_scale;
		m_eaShitNext			= true;
	}

	// ---------------------------------------------------------
	/**
	*	@brief プレイヤーに移動する
	*/
	// ---------------------------------------------------------
	public virtual void ea_MOVE_PLAYER()
	{
		// Non-flying enemies in the air pause the command, and its timer stops too.
		if( ! m_flying && ! m_isGround )
		{
			return;
		}
		
		Vector3 pp = GameSceneManager.m_player.getPosition();

		// Front line: a timed chase that ends on contact. Back line: an untimed approach that ends
		// within 0.5 units horizontally.
		if( m_lineFront )
		{
			switch( m_eaPhase )
			{
			case 0 :
				m_eaTime += m_deltatime;
				if( m_eaTime >= m_eaNow.m_time )
				{
					// 行動終了
					m_eaShitNext	= true;
				}
				else
				{
					m_eaTimeRef += m_deltatime;
					// Re-faces every 0.5 s rather than every frame, so the enemy can overshoot a
					// little.
					if( m_eaTimeRef > 0.5f )
					{
						m_eaTimeRef	= 0;
						if( pp.x - m_position.x > 0 )
						{
							m_scale.x = Mathf.Abs( m_scale.x );
						}
						else
						{
							m_scale.x = - Mathf.Abs( m_scale.x );
						}
					}
					
					// At a wall it jumps if allowed. Otherwise it gives up after more than 1 s
					// against the wall.
					if( checkRayHitWall( 0.2f ) )
					{
						// 壁　バックステップ or 攻撃
						if( m_ea.FLAG_WALL_JUMP )
						{
							// 壁をジャンプして超えようとする
							if( m_isGround )
							{
								m_move.y	+= m_jumpPower;
							}
						}
						else
						{
							m_eaTimeWall	+= m_deltatime;
							if( m_eaTimeWall > 1.0f )
							{
								// 強制行動終了
								m_eaShitNext	= true;
								break;
							}
						}
					}

					// On contact it finishes without setting m_move.x, so it stands still for this
					// frame.
					if( checkRayHitPlayer() )
					{
						// 攻撃する位置まで移動できた
						// 攻撃開始
						m_eaShitNext = true;
					}
					else
					{
						// 向いてる方向に向かって移動
						m_move.x = m_speed * m_scale.x;
					}
				}
				break;
			}
		}
		else
		{
			switch( m_eaPhase )
			{
			case 0 :
				// Faces the player every frame and still walks on the frame it arrives.
				if( pp.x - m_position.x > 0 )
				{
					m_scale.x = Mathf.Abs( m_scale.x );
				}
				else
				{
					m_scale.x = - Mathf.Abs( m_scale.x );
				}
				
				if( Mathf.Abs( pp.x - m_position.x ) <= 0.5f )
				{
					// プレイヤーの方向を向いて接近完了
					m_eaShitNext	= true;
				}

				// 向いてる方向に向かって移動
				m_move.x = m_speed * m_scale.x;
				break;
			}
		}
	}

	// ---------------------------------------------------------
	/**
	*	@brief  前に移動する
	*/
	// ---------------------------------------------------------
	public virtual void ea_MOVE_FRONT()
	{
		if( ! m_flying && ! m_isGround )
		{
			return;
		}
		
		switch( m_eaPhase )
		{
		case 0 :
			// Time running out wins over auto attack, and auto attack wins over walking.
			m_eaTime += m_deltatime;
			if( m_eaTime >= m_eaNow.m_time )
			{
				// 行動終了
				m_eaShitNext	= true;
			}
			else
			if( m_ea.FLAG_AUTO_ATTACK && m_isGround && eaCheckAutoAttack() )
			{
				// 自動攻撃の発動チャック
				m_eaAutoAttack = true;
			}
			else
			{
				// 向いてる方向に向かって移動
				if( checkRayHitWall( 0.2f ) )
				{
					// Jumps while grounded. After more than 1 s at the wall it turns each frame
					// until the wall is no longer hit, which resets the timer.
					if( m_ea.FLAG_WALL_JUMP )
					{
						if( m_isGround )
						{
							m_move.y	+= m_jumpPower;
						}
						
						m_eaTimeWall	+= m_deltatime;
						if( m_eaTimeWall > 1.0f )
						{
							// 壁に張り付いてたら逆
							m_scale.x = - m_scale.x;
						}
					}
					else
					if( m_ea.FLAG_WALL_REF )
					{
						// 壁に当たったら反転
						m_scale.x	= - m_scale.x;
					}
				}
				else
				{
					// 反転リセット
					m_eaTimeWall	= 0;
				}

				// Walks in the facing direction at m_speed, scaled by the size of m_scale.x.
				m_move.x = m_speed * m_scale.x;
			}
			break;
		}
	}

	// ---------------------------------------------------------
	/**
	*	@brief 壁に当たって停止
	*/
	// ---------------------------------------------------------
	public virtual void ea_MOVE_WALL()
	{
		if( ! m_flying && ! m_isGround )
		{
			return;
		}
		
		switch( m_eaPhase )
		{
		case 0 :
			// Ends on time or on touching a wall, but still walks during the frame the wall is
			// hit.
			m_eaTime += m_deltatime;
			if( m_eaTime >= m_eaNow.m_time )
			{
				// 行動終了
				m_eaShitNext	= true;
			}
			else
			{
				// 向いてる方向に向かって移動
				if( checkRayHitWall( 0.2f ) )
				{
					// 壁に当たったら行動終了
					m_eaShitNext	= true;
				}

				m_move.x = m_speed * m_scale.x;
			}
			break;
		}
	}

	// ---------------------------------------------------------
	/**
	*	@brief 指定ラインまで移動
	*/
	// ---------------------------------------------------------
	public virtual void ea_MOVE_LINE_FRONT()
	{
		if( ! m_flying && ! m_isGround )
		{
			return;
		}
		
		switch( m_eaPhase )
		{
		case 0 :
			// m_time of 0 or less means no time limit.
			if( m_eaNow.m_time > 0 )
			{
				m_eaTime += m_deltatime;
				if( m_eaTime >= m_eaNow.m_time )
				{
					// 行動終了
					m_eaShitNext	= true;
					break;
				}
			}
			
			// On reaching z <= 0 it leaves its old registration, switches to the front line and
			// registers again.
			if( m_position.z <= 0 )
			{
				// 座標補正
				regist( false );
				m_move.z		= 0;
				m_lineFront		= true;

				// 行動終了
				m_eaShitNext	= true;
				regist( true );
			}
			else
			{
				// 向いてる方向に向かって移動
				m_move.z = - m_speed * 1.5f;
			}
			break;
		}
	}
	
	// ---------------------------------------------------------
	/**
	*	@brief 指定ラインまで移動
	*/
	// ---------------------------------------------------------
	public virtual void ea_MOVE_LINE_BACK()
	{
	}

	// ---------------------------------------------------------
	/**
	*	@brief レーン内で左右を往復する
	*/
	// ---------------------------------------------------------
	public virtual void ea_MOVE_AREA_LR()
	{
		if( ! m_flying && ! m_isGround )
		{
			return;
		}
		
		switch( m_eaPhase )
		{
		case 0 :
			// On timeout it also clears m_eaBreak, so the next entry runs in this same frame.
			m_eaTime += m_deltatime;
			if( m_eaTime >= m_eaNow.m_time )
			{
				// 行動終了
				m_eaShitNext = true;
				m_eaBreak	= false;
			}
			else
			if( m_ea.FLAG_AUTO_ATTACK && m_isGround && eaCheckAutoAttack() )
			{
				// 自動攻撃の発動チャック
				m_eaAutoAttack = true;
			}
			else
			{
				// Wall handling is the same as in ea_MOVE_FRONT.
				if( checkRayHitWall( 0.2f ) )
				{
					// 壁　指定反転法 or ジャンプ
					if( m_ea.FLAG_WALL_JUMP )
					{
						// 壁をジャンプして超えようとする
						if( m_isGround )
						{
							m_move.y	+= m_jumpPower;
						}
						
						m_eaTimeWall	+= m_deltatime;
						if( m_eaTimeWall > 1.0f )
						{
							// 壁に張り付いてたら逆
							m_scale.x = - m_scale.x;
						}
					}
					else
					if( m_ea.FLAG_WALL_REF )
					{
						m_scale.x	= - m_scale.x;
					}
				}
				else
				{
					m_eaTimeWall = 0;
				}

				// Patrols between start x - m_valueF1 and start x + m_valueF2. Example: start 10,
				// F1 3, F2 2 turns right below 7 and left above 12. These bounds override a wall
				// turn made in the same frame.
				if( m_position.x < m_positionStart.x - m_eaNow.m_valueF1 )
				{
					m_scale.x =  Mathf.Abs( m_scale.x );
				}
				else
				if( m_position.x > m_positionStart.x + m_eaNow.m_valueF2 )
				{
					m_scale.x = - Mathf.Abs( m_scale.x );
				}

				// 向いてる方向に向かって移動
				m_move.x = m_speed * m_scale.x;
			}
			break;
		}
	}
	
	// ---------------------------------------------------------
	/**
	*	@brief ジャンプ
	*/
	// ---------------------------------------------------------
	public virtual void ea_MOVE_JUMP()
	{
		// Waits until grounded, then adds the jump once and advances.
		if( ! m_isGround )
		{
			return;
		}
		
		switch( m_eaPhase )
		{
		case 0 :
			m_move.y += m_jumpPower;
			m_eaShitNext = true;
			break;
		}
	}

	// ---------------------------------------------------------
	/**
	*	@brief 攻撃
	*/
	// ---------------------------------------------------------
	public virtual void ea_ATTACK_01()
	{
		if( ! m_isGround )
		{
			return;
		}
		
		switch( m_eaPhase )
		{
		case 0 :
			// With FLAG_ATTACK_NEAR and the player out of reach, the attack is skipped and the
			// next entry runs in the same frame.
			if( m_ea.FLAG_ATTACK_NEAR )
			{
				if( ! checkRayHitPlayerAttack() )
				{
					m_eaShitNext	= true;
					m_eaBreak		= false;
					break;
				}
			}
			// Phase 1 waits for checkIdleMotion, which ends the attack.
			m_animator.Play( "attack_01", 0, 0 );
			m_eaPhase++;
			break;
			
		case 1:
			if( checkIdleMotion() )
			{
				m_eaShitNext = true;
			}
			break;
		}
	}

	// ---------------------------------------------------------
	/**
	*	@brief 攻撃
	*/
	// ---------------------------------------------------------
	public virtual void ea_ATTACK_02()
	{
		if( ! m_isGround )
		{
			return;
		}
		
		switch( m_eaPhase )
		{
		case 0 :
			// When out of reach it is skipped like ea_ATTACK_01, but m_eaBreak stays set, so the
			// next entry runs next frame.
			if( m_ea.FLAG_ATTACK_NEAR )
			{
				if( ! checkRayHitPlayerAttack() )
				{
					m_eaShitNext	= true;
					break;
				}
			}
			m_animator.Play( "attack_02", 0, 0 );
			m_eaPhase++;
			break;
			
		case 1:
			if( checkIdleMotion() )
			{
				m_eaShitNext = true;
			}
			break;
		}
	}

	// ---------------------------------------------------------
	/**
	*	@brief 攻撃
	*/
	// ---------------------------------------------------------
	public virtual void ea_ATTACK_03()
	{
	}

	// ---------------------------------------------------------
	/**
	*	@brief 遠距離攻撃
	*/
	// ---------------------------------------------------------
	public virtual void ea_SHOT_01()
	{
		if( ! m_flying && ! m_isGround )
		{
			return;
		}
		
		switch( m_eaPhase )
		{
		case 0 :
			// Front-line enemies play shot_01 and back-line ones shot_02.
			if( m_position.z <= 0 )
			{
				m_animator.Play( "shot_01", 0, 0 );
			}
			else
			{
				m_animator.Play( "shot_02", 0, 0 );
			}
			m_eaPhase++;
			break;
			
		case 1:
			if( checkIdleMotion() )
			{
				m_eaShitNext = true;
			}
			break;
		}
	}

	// ---------------------------------------------------------
	/**
	*	@brief 遠距離攻撃2
	*/
	// ---------------------------------------------------------
	public virtual void ea_SHOT_02()
	{
		if( ! m_flying && ! m_isGround )
		{
			return;
		}
		
		switch( m_eaPhase )
		{
		case 0 :
			m_animator.Play( "shot_03", 0, 0 );
			m_eaPhase++;
			break;
			
		case 1:
			if( checkIdleMotion() )
			{
				m_eaShitNext = true;
			}
			break;
		}
	}

	// ---------------------------------------------------------
	/**
	*	@brief 遠距離攻撃3
	*/
	// ---------------------------------------------------------
	public virtual void ea_SHOT_03()
	{
	}

	
	// ---------------------------------------------------------
	/**
	*	@brief ランダムに行動1
	*/
	// ---------------------------------------------------------
	public virtual void ea_RANDOM_01()
	{
	}

	// ---------------------------------------------------------
	/**
	*	@brief ランダムに行動2
	*/
	// ---------------------------------------------------------
	public virtual void ea_RANDOM_02()
	{
	}

	// ---------------------------------------------------------
	/**
	*	@brief 条件分岐①
	*/
	// ---------------------------------------------------------
	public virtual void ea_BRANCH_01()
	{
	}

	// ---------------------------------------------------------
	/**
	*	@brief 条件分岐②
	*/
	// ---------------------------------------------------------
	public virtual void ea_BRANCH_02()
	{
	}
	
	// ---------------------------------------------------------
	/**
	*	@brief 戻る
	*/
	// ---------------------------------------------------------
	public virtual void ea_COMMAND_BACK()
	{
		// The advance adds 1, so subtracting valueI + 1 jumps back valueI entries. Example: index
		// 5 and value 2 give 2, then 3 after the increment.
		m_eaIndex -= m_eaNow.m_valueI + 1;
		m_eaShitNext = true;
		m_eaBreak = false;							// 再度EA処理を探す
	}

	// ---------------------------------------------------------
	/**
	*	@brief ループ開始
	*/
	// ---------------------------------------------------------
	public virtual void ea_COMMAND_LOOP_S()
	{
		// Records the marker's own index. Jumps from COMMAND_LOOP_E therefore land just after it,
		// and the marker does not run again.
		EaLoopData d = new EaLoopData();
		d.m_index	= m_eaIndex;
		d.m_count	= m_eaNow.m_valueI;
		m_eaLoop.Add( d );
		
		m_eaShitNext	= true;
		m_eaBreak		= false;							// 再度EA処理を探す
	}
	
	// ---------------------------------------------------------
	/**
	*	@brief ループ終了
	*/
	// ---------------------------------------------------------
	public virtual void ea_COMMAND_LOOP_E()
	{
		// COMMAND_LOOP_E with no open loop throws here. Example: count 3 runs the body three
		// times; count 0 or 1 runs it once.
		EaLoopData d = m_eaLoop[ m_eaLoop.Count - 1 ];
		d.m_count--;
		if( d.m_count > 0 )
		{
			m_eaIndex = d.m_index;
		}
		else
		{
			m_eaLoop.Remove( d );
		}
		
		m_eaShitNext		= true;
		m_eaBreak			= false;				// 再度EA処理を探す
	}

	// ---------------------------------------------------------
	/**
	*	@brief 自動攻撃
	*/
	// ---------------------------------------------------------
	public virtual bool eaAutoAttack()
	{
		// Plays attack_01 once, then returns true until idle, after which false makes the caller
		// reset.
		switch( m_eaAutoAttackPhase )
		{
		case 0 :
			m_animator.Play( "attack_01", 0, 0 );
			m_eaAutoAttackPhase++;
			break;
			
		case 1:
			if( checkIdleMotion() )
			{
				return false;
			}
			break;
		}
		return true;
	}
	
	// ---------------------------------------------------------
	/**
	*	@brief 自動攻撃チェック
	*/
	// ---------------------------------------------------------
	public virtual bool eaCheckAutoAttack()
	{
		// Without an action list, auto attack is never started.
		if( m_ea == null )
		{
			return false;
		}
		
		// The interval grows only on frames when a handler asks. Once it is past TIME_AUTO_ATTACK,
		// each ask checks range, and a hit starts the attack and resets the interval.
		if( m_eaAutoAttackInterval <= m_ea.TIME_AUTO_ATTACK )
		{
			m_eaAutoAttackInterval += StTime.DELTA_TIME;
			return false;
		}
		
		if( checkRayHitPlayerAttack() )
		{
			m_eaAutoAttackInterval = 0;
			return true;
		}
		return false;
	}
	
	// ---------------------------------------------------------
	/**
	*	@brief イベント時にEA初期化
	*/
	// ---------------------------------------------------------
	public virtual void eaEventShiftReset()
	{
	}
	
	// ---------------------------------------------------------
	/**
	*	@brief 自動攻撃リセット
	*/
	// ---------------------------------------------------------
	public virtual void resetAutoAttack()
	{
		// Clears both fields so the next auto attack starts with the animation at phase 0.
		m_eaAutoAttackPhase	= 0;
		m_eaAutoAttack		= false;
	}
	
	// ---------------------------------------------------------
	/**
	*	@brief 条件分岐・ループ用
	*/
	// ---------------------------------------------------------
	public class EaLoopData
	{
		/// <summary>
		/// Index of the COMMAND_LOOP_S entry, plus the passes still to run.
		/// </summary>
		public int	m_index;
		public int	m_count;
	}
}
