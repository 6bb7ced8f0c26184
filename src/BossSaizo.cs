/*
 * Runs a boss enemy each frame. Update skips everything while off camera, then finds ground
 * contact from the CharacterController or a short downward linecast and sets the collision layer.
 * It dispatches on m_state, with NORMAL also running the enemy action script, then sends the
 * movement to the animator, moves the controller and steps the disabled animator by hand. The
 * action routines pick random animations and run small phase machines. The grab-and-slam move
 * turns off both characters' controllers and drives transforms directly. BossSaizoEvent builds
 * attack parameters with the power bonus added.
 */
using UnityEngine;
using Talvenor;


public class BossSaizo : BossBase
{

	/// <summary>
	/// Slide time for ea_ATTACK_01 phase 10; it is reset to 0 once it passes 0.5 s.
	/// </summary>
	float m_timeSliding;
	/// <summary>
	/// The same object as m_charaEvent, cast in Start, used for MOVE_STICK_FLAG and getAttackParam.
	/// </summary>
	BossSaizoEvent m_saizoEvent;

	protected int m_phaseSp;
	/// <summary>
	/// Timer shared by the slam, the auto-attack countdown and the guard window; each sets it
	/// before use, and sp_enable can overwrite it at any time.
	/// </summary>
	protected float m_time_sp;
	/// <summary>
	/// Set by damage when a hit lands during the guard motion; ea_ATTACK_01 clears it when the
	/// guard starts and reads it in phase 20.
	/// </summary>
	protected bool m_guard_hit;
	protected GameObject m_target;
	protected CharacterBase m_targetChara;
	protected Vector3 VEC_UP = new Vector3( 0.0f, 1.0f, 0.0f );
	/// <summary>
	/// Start-to-target offset from slam phase 0; moving at 5× this per second for 0.2 s covers 5 ×
	/// 0.2 = 1 times the distance.
	/// </summary>
	protected Vector3 m_moveSp;
	protected Vector3 m_targetPosition = new Vector3();

	void Start()
	{
		// setup must run before the cast, and the cast throws if m_charaEvent is not a
		// BossSaizoEvent.
		m_charaEvent.setup( this );
		m_saizoEvent = (BossSaizoEvent)m_charaEvent;

		if ( m_flying )
		{
			// With zero gravity, the gravity term in stateNormal and stateDeath adds nothing.
			m_gravity = 0;
		}

		m_spriteTransform	= transform.GetChild( 0 );
		m_transform = transform;
		m_cc		= GetComponent<CharacterController>();
		m_renderer	= m_spriteTransform.GetComponent<SpriteRenderer>();
		m_animator	= m_spriteTransform.GetComponent<Animator>();
		// Disabled so the animator only advances through the manual m_animator.Update calls, which
		// use StTime.DELTA_TIME.
		m_animator.enabled = false;
		m_renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;

		m_position	= m_transform.position;
		m_scale		= m_transform.localScale;

		m_cRespawn = GetComponent<CharacterRespawn>();

		m_positionStart	= m_position;
		m_scaleStart	= m_scale;
		m_layerStart	= this.gameObject.layer;


		m_eaNow = m_ea.data[0];



		resetParam();
		regist( true );

		// While this copy of the event flag is true, damage returns at once.
		m_eventEnemyWait = m_eventEnemyFlag;

	}
	
	// Update is called once per frame
	void Update()
	{
		// Off camera there is no movement, state change or animation.
		m_cameraIn = calcCameraIn();
		if ( !m_cameraIn ) return;

		m_deltatime	= StTime.DELTA_TIME;
		m_isGround	= m_cc.isGrounded;

		m_isGroundRay = false;
		// When the controller reports no ground, a 0.1-unit linecast against the stage and wave
		// layers can still count as ground; m_isGroundRay marks that case so vertical speed is not
		// zeroed.
		if ( !m_isGround )
		{
			if ( Physics.Linecast( m_transform.position, m_transform.position - m_transform.up * 0.1f, ( 1 << StConstants.LAYERS.STAGE_COLLIDER ) | ( 1 << StConstants.LAYERS.WAVE ) ) )
			{
				m_isGround = true;
				m_isGroundRay = true;
			}
		}
		
		layerControl();

		// 状態チェック
		switch ( m_state )
		{
		case STATE.NORMAL:
			stateNormal();
			// Enemy actions run only in NORMAL, after stateNormal has rebuilt m_move, so they can
			// add to it.
			execEnemyAction();
			break;
		case STATE.DAMAGE:
			stateDamage();
			break;
		case STATE.DEATH:
			stateDeath();
			break;
		case STATE.MIGAWARI:
			stateMigawari();
			break;
		case STATE.MOZUOTOSHI:
			stateMozuotoshi();
			break;
		case STATE.EVENT:
			stateEvent();
			break;
		}
		
		// 移動値をアニメーターへ送る
		m_animator.SetFloat( "moveX", m_move.x );
		m_animator.SetFloat( "moveY", m_move.y );
		m_animator.SetFloat( "moveZ", m_move.z );
		m_animator.SetBool( "isGround", m_isGround );
		m_animator.SetBool( "lineFront", m_lineFront );


		// Move
		if ( m_cc.enabled ) { m_cc.Move( m_move * StTime.DELTA_TIME ); }
		
		// 座標とスプライト設定
		m_position = m_transform.position;
		
		// Front-line characters are pinned to z = 0 after the move.
		if ( m_lineFront )
		{
			m_position.z = 0;
			m_transform.position = m_position;
		}
		
		m_center = m_position;
		m_center.y += m_centerHeight;
		
		// アニメーション
		m_animator.Update( StTime.DELTA_TIME );
	}

	public override void layerControl()
	{
		// HIT_NONE, set on death, is never changed here.
		if ( gameObject.layer != StConstants.LAYERS.HIT_NONE )
		{
			// During the sliding motion the layer set by ea_ATTACK_01 phase 10 is kept.
			if ( checkExcludeLayerChangeMotion() )
			{


			}
			else
			{
				if ( m_isGround )
				{
					gameObject.layer = StConstants.LAYERS.ENEMY_GROUND_AIR_ATTACK;
				}
				else
				{
					// Either sign of m_move.y gives ENEMY_ATTACK.
					if ( m_move.y > 0 )
					{
						gameObject.layer = StConstants.LAYERS.ENEMY_ATTACK;
					}
					else
					{
						gameObject.layer = StConstants.LAYERS.ENEMY_ATTACK;
					}
				}	
			}
		}
	}
	#region : state

	public override void stateNormal()
	{
		float gravity = m_gravity;
		
		// x and z start from zero each frame, while y keeps accumulating gravity; with gravity 20
		// at 0.016 s per frame, y drops 0.32 per frame.
		m_move.x = 0.0f;
		
		// Vertical speed is reset only for controller-detected ground, not for ground found only
		// by the ray.
		if ( m_isGround && m_isGroundRay == false )
		{
			m_move.y = 0.0f;
		}
		m_move.y -= gravity * m_deltatime;
		
		m_move.z = 0.0f;
		
		if ( m_charaEvent.MOVE_FLAG )
		{
			Vector3 vel = m_charaEvent.MOVE_VELOCITY;

			gravity = m_gravity;

			// Event velocity is authored facing right and mirrored when scale.x is negative.
			if ( m_scale.x < 0 ) { vel.x *= -1.0f; }
			
			m_move.x += vel.x;
			m_move.y += vel.y;
		}
		else if ( m_saizoEvent.MOVE_STICK_FLAG )
		{
			Vector3 vel = m_charaEvent.MOVE_VELOCITY;
			
			gravity = m_gravity;

			if ( m_scale.x < 0 ) { vel.x *= -1; }
			
			m_move.x += vel.x;
			m_move.y += vel.y;
		}
		
		// Both flags are consumed each frame, so the event must raise them every frame to keep
		// moving.
		m_saizoEvent.MOVE_STICK_FLAG	= false;
		m_charaEvent.MOVE_FLAG			= false;
		
		
		
		// 空中時、自動で反転
		if ( ( !m_isGround ) && checkAirMoveMotion() )
		{
			// When airborne in an air motion, a wall within 0.2 flips facing, and horizontal speed
			// becomes m_speed in the facing direction, replacing the event velocity.
			if ( checkRayHitWall( 0.2f ) )
			{
				m_scale.x *= -1;
			}
			m_move.x = m_speed * m_scale.x;
		}
		
		
		execMoveStop();
		execMoveSlow();
		
		// 反転処理
		m_transform.localScale = m_scale;



		// ダメージ
		if ( checkDamageMotionPossible() )
		{
			// Damage state starts only when grounded and hittable, and only when HP has fallen to
			// the next weaken threshold or the hit was a knockdown.
			if ( ( m_nextWeakenHp >= getHpNow() ) || m_damageAttribute == ATTR.KNOCK_DOWN )
			{
				m_state = STATE.DAMAGE;
			}
		}
		// It is cleared even when no transition happened, so a knockdown taken in the air does not
		// carry over to landing.
		m_damageAttribute = 0;//ノックダウン特殊処理はここだけ
	}
	
	public override void stateDamage()
	{
		// The controller is disabled during the slam, and this state then does nothing.
		if ( !m_cc.enabled ) return;

		m_move.x	= 0.0f;
		m_move.y	= 0.0f;
		m_move.z	= 0.0f;



		// ダメージフェーズ
		switch ( m_phaseDamage )
		{
		case 0:
			m_charaEvent.resetAttack();
			
			m_phaseDamage++;
			break;
			
		case 1:
			
			// At zero HP the stagger lasts a fixed 1 s before the switch to DEATH.
			m_time_damage = 1.0f;
			if ( getHpNow() > 0 )
			{
				m_time_damage = getDamageTime();
			}
			
			
			GameSceneManager.playVoice( getVoiceDamage() ); 
			m_animator.Play( "damage_01", 0, 0.0f );
			m_phaseDamage++;
			break;
			
		case 2:
			m_time_damage -= m_deltatime;
			if ( m_time_damage <= 0.0f )
			{
				// On survival the next weaken threshold advances, so the next stagger needs more
				// damage.
				if ( getHpNow() == 0 )
				{
					m_state = STATE.DEATH;
				}
				else
				{
					resetAnim();
					m_state = STATE.NORMAL;
					changeNextWeakenHp();
					shiftDmageNextAction();
				}
				m_phaseDamage = 0;
			}
			break;
		}
		
	}

	public override void stateDeath()
	{
		float gravity = m_gravity;
		
		m_move.x = 0.0f;
		
		if ( m_isGround && m_isGroundRay == false )
		{
			m_move.y = 0.0f;
		}
		m_move.y -= gravity * m_deltatime;

		m_move.z = 0.0f;
		
		
		
		switch ( m_phaseDeath )
		{
		case 0:
			// Phase 0 runs once: it counts the kill, drops money scaled by the combo count saved
			// in damage, and makes the body unhittable.
			GameSceneManager.killCountAdd( 1 );
			GameSceneManager.m_spiritManager.createMoney( getSpirit(), m_center, true, m_breakTimeComboCount );
			gameObject.layer = StConstants.LAYERS.HIT_NONE;
			m_animator.Play( "down_01", 0, 0.0f );
			m_phaseDeath++;
			break;
			
		case 1:
			// After the down animation, phase 2 does nothing further; event enemies also notify
			// the event manager.
			if ( checkAnimEnd() == true )
			{
				m_phaseDeath++;
				if ( m_eventEnemyFlag )
				{
					GameSceneManager.m_eventManager.removeActionEventChara( this );
					GameSceneManager.m_eventManager.eventNextOrder();
				}
			}
			break;
		}
		
	}

	public override void stateMigawari()
	{
		m_move.x		= 0.0f;
		m_move.y		= 0.0f;
		
		switch ( m_phaseMigawari )
		{
		case 0:
			// The boss stays hidden for just over 0.5 s before it reappears.
			m_time_migawari += m_deltatime;
			if ( m_time_migawari > 0.5f )
			{
				m_phaseMigawari++;
			}
			break;
		case 1:
			Vector3 playerCenter	= GameSceneManager.m_player.getCenter();
			Vector3 playerScale		= GameSceneManager.m_player.getScale();
			
			// Moves by the delta to 1.5 units behind the player's facing; with the player facing
			// right (scale.x 1) it lands at playerCenter.x − 1.5, facing the same way.
			m_cc.Move( playerCenter - m_position + new Vector3( playerScale.x * -1.5f, 0.0f, 0.0f ) );
			m_scale.x = playerScale.x;
			m_transform.localScale = m_scale;
			resetAnim();
			
			m_phaseMigawari++;
			break;
		case 2:
			EffectManager.playOneShot( EffectControll.ATTACHE_PARAM.WARP, m_position );
			setLayer( StConstants.LAYERS.ENEMY_ATTACK );
			spriteRendererEnable( true );
			m_move.x = 0.0f;
			m_move.y = 0.0f;
			m_position = m_transform.localPosition;
			// State returns to NORMAL here, so phase 3 runs only if stateMigawari is entered again
			// with the phase still at 3.
			m_state = STATE.NORMAL;
			m_time_migawari = 0.0f;
			m_phaseMigawari++;
			break;
		case 3:
			if ( checkIdleMotion() == true )
			{
				resetAnim();
				m_state = STATE.NORMAL;
				m_time_migawari = 0.0f;
				m_phaseMigawari = 0;
			}
			break;
		}
	}

	public void stateMozuotoshi()
	{
		// Works on localPosition directly because sp_mozuotoshi disabled the controller.
		Vector3 pos	= m_transform.localPosition;
		
		switch ( m_phaseSp )
		{
		case 0:
			// 初期化
			m_move.x	= 0.0f;
			m_move.y	= 0.0f;
			m_move.z	= 0.0f;
			m_targetPosition = m_target.transform.localPosition;

			// Stops 0.4 short on the boss's side of the target: facing right gives target.x − 0.4.
			if ( m_scale.x < 0 ) { m_targetPosition += new Vector3(  0.4f, 0.0f, 0.0f ); }
			else				 { m_targetPosition += new Vector3( -0.4f, 0.0f, 0.0f ); }
			
			m_moveSp.x = m_targetPosition.x - pos.x;
			m_moveSp.y = m_targetPosition.y - pos.y;
			m_moveSp.z = 0.0f;
			m_time_sp = 0.0f;

			m_phaseSp++;
			break;
			
		case 1:
			// 飛び上がり
			pos += m_moveSp * 5.0f * m_deltatime;
			
			m_time_sp += m_deltatime;
			
			if ( m_time_sp >= 0.2f )
			{
				// After 0.2 s the position snaps to the target to remove leftover error.
				pos = m_targetPosition;
				m_phaseSp++;
			}
			
			m_transform.localPosition = pos;
			break;
			
		case 2:
			// 叩き落とし
			m_move.x = 0;
			// Launch upward at 12; phase 3 subtracts 40 per second, so it reaches the apex after
			// 0.3 s and speed is capped at −20.
			m_move.y = 12;
			m_move.z = 0;
			
			m_charaEvent.ef_playAttacheInt( 31 );
			GameSceneManager.playSe( 30 );
			m_phaseSp++;
			break;
			
		case 3:
			m_move.y -= 40.0f * m_deltatime;
			if ( m_move.y < -20.0f )
			{
				m_move.y = -20.0f;
			}
			pos += m_move * m_deltatime;
			
			// At the apex both sprites flip upside down once and rise by one unit.
			if ( m_move.y <= 0 && m_renderer.flipY == false )
			{
				m_renderer.flipY	= true;
				m_targetChara.spriteFlipY( true );
				++pos.y;
			}
			
			// The linecast starts at m_position, which Update refreshes from the transform every
			// frame.
			if ( checkRayMozuotoshGround() )
			{
				m_charaEvent.ef_playAttacheInt( 4 );
				GameSceneManager.m_cameraShake.shake( 0.3f, 5 );

				pos.y			+= 0.15f;
				m_phaseSp++;
			}
			m_transform.localPosition = pos;
			// The victim is carried 0.4 ahead in the facing direction.
			m_target.transform.localPosition = pos + ( new Vector3( 0.4f, 0, 0 ) * m_scale.x );
			break;
			
		case 4:
			// 演出終了 ダメージ処理
			m_time_sp	= 0;
			// Re-enables both controllers before applying throw damage; m_phaseSp stays at 4 until
			// sp_mozuotoshi resets it.
			m_cc.enabled = true;
			m_renderer.flipY = false;
			m_targetChara.spriteFlipY( false );
			m_target.GetComponent<CharacterController>().enabled = true;
			
			m_targetChara.damage( m_saizoEvent.getAttackParam( AP.B_THROW ) );
			GameSceneManager.playSe( 40 );
			m_targetChara			= null;
			resetAnim();
			m_state = STATE.NORMAL;
			
			break;
		}
		
	}	
	#endregion


	public override void damage( AttackParam ap )
	{
		// Hits are ignored while the boss waits on an event, during an active event or once HP is
		// already zero.
		if ( m_eventEnemyWait ) return;
		if ( checkEventActive() ) return;
		if ( getHpNow() <= 0 ) { return; }

		// A guarded hit deals no damage and only raises the flag.
		if ( checkGuardMotion() )
		{
			m_guard_hit = true;
			return;
		}
		
		m_attackParamRecieve = ap;
		setDamageAttribute( m_attackParamRecieve );
		
		
		int damage = m_attackParamRecieve.m_damage;
		m_time_stop = 0.0f;
		m_time_slow = 0.0f;
		m_charaEvent.resetAttack();

		// HP is clamped at 0; the switch to DAMAGE happens later in stateNormal.
		m_hpNow -= damage;

		// 死亡チェック
		if ( m_hpNow <= 0 )
		{
			m_hpNow = 0;
			GameSceneManager.m_cutInManager.finishCutIn();
			m_breakTimeComboCount	= GameSceneManager.COMBO_COUNT;
		}
		
		// Zero-damage hits still clear the stop/slow timers and reset the attack, but give no
		// popup or combo.
		if ( damage > 0 )
		{
			GameSceneManager.m_spiritManager.createSkill( 1, getCenter() );
			GameSceneManager.m_damageManager.popDamage( m_center, damage, false );
			GameSceneManager.comboAdd( 1 );
		}
	}

	public override bool checkDamageMotionPossible()
	{
		if ( gameObject.layer == StConstants.LAYERS.HIT_NONE ) { return false; }
		if ( !m_isGround ) { return false; }
		return true;
	}
	
	public bool checkRayMozuotoshGround()
	{
		// Ground within 0.5 units below counts as impact.
		if ( Physics.Linecast( m_position, m_position - ( VEC_UP * 0.5f ), ( 1 << StConstants.LAYERS.STAGE_COLLIDER ) | ( 1 << StConstants.LAYERS.WAVE ) ) )
		{
			return true;
		}
		
		return false;
	}
	
	public bool checkTargetThrowEnable()
	{
		// 攻撃対象の存在チェック
		m_target = m_charaEvent.getAttackTarget();
		if ( m_target == null ) { return false; }
		
		CharacterBase chrB	= m_target.GetComponent<CharacterBase>();
		if ( chrB == null ) { return false; }
		if ( chrB.checkDamageMotion() == false ) { return false; }
		
		return true;
	}


	public void sp_mozuotoshi()
	{
		m_target = m_charaEvent.getAttackTarget();
		if ( m_target == null ) { return; }
		
		m_animator.Play( "sp_mozuotoshi", 0, 0.0f );
		// Updating by zero applies the new animation at once, since the animator is stepped only
		// by hand.
		m_animator.Update( 0.0f );
		m_state			= CharacterBase.STATE.MOZUOTOSHI;
		m_phaseSp = 0;

		// With the controllers off, positions come only from stateMozuotoshi.
		m_cc.enabled	= false;
		
		m_isGround		= false;
		
		m_target.GetComponent<CharacterController>().enabled	= false;
		m_targetChara = m_target.GetComponent<CharacterBase>();
		
		m_charaEvent.ef_playAttacheInt( 0 );
		GameSceneManager.playSe( 12 );
	}
	


	public override void combo_enable( int flag )
	{
		m_comboEnable = ( flag != 0 ) ? true : false;
		m_animator.SetBool( "combo", m_comboEnable );
	}
	

	public override void sp_enable( float time )
	{
		m_time_sp = time;
	}

	public bool checkAirMoveMotion()
	{
		AnimatorStateInfo stateInfo = m_animator.GetCurrentAnimatorStateInfo( 0 );
		
		if ( ( stateInfo.fullPathHash == HASH_ATTACK_AIR_01 ) || 
		     ( stateInfo.fullPathHash == HASH_ATTACK_AIR_02 ) || 
		     ( stateInfo.fullPathHash == HASH_ATTACK_AIR_03 ) || 
		     ( stateInfo.fullPathHash == HASH_ATTACK_AIR_04 ) || 
		     ( stateInfo.fullPathHash == HASH_SHOT_AIR_01 ) || 
		     ( stateInfo.fullPathHash == HASH_JUMP_UP ) || 
		     ( stateInfo.fullPathHash == HASH_JUMP_DOWN ) || 
		     ( stateInfo.fullPathHash == HASH_JUMP_TOP ) )
		{
			return true;
		}
		return false;
	}

	/*
	 * 特定のモーション中にレイヤー変更が行われるのを防止
	 */
	public bool checkExcludeLayerChangeMotion()
	{
		AnimatorStateInfo stateInfo = m_animator.GetCurrentAnimatorStateInfo( 0 );
		
		if ( stateInfo.fullPathHash == HASH_SLIDING )
		{
			return true;
		}
		
		return false;
	}

	public override bool eaAutoAttack()
	{
		// Returns true while the attack continues and false when it ends.
		switch ( m_eaAutoAttackPhase )
		{
		case 0:
			m_animator.SetInteger( "combo_count", Random.Range( 0, 3 ) );

			// Range(0, 5) gives 0–4; 3 and 4 fall to default, so attack_01 has a 2-in-5 chance.
			int rnd = Random.Range( 0, 5 );
			switch ( rnd )
			{
			case 0: m_animator.Play( "attack_05", 0, 0.0f ); break;
			case 1:
				m_animator.Play( "attack_04", 0, 0.0f ); 
				m_time_sp = 1.0f;
				m_eaAutoAttackPhase = 10;
				return true;	// 10へ（breakでは下の++で11になり進まない）
			case 2: m_animator.Play( "attack_sp_03", 0, 0.0f ); break;
			default: m_animator.Play( "attack_01", 0, 0.0f ); break;
			}

			m_eaAutoAttackPhase++;
			break;
			
		case 1:
			if ( checkIdleMotion() == true )
			{
				return false;
			}
			break;

		case 10:
			m_time_sp -= m_deltatime;
			// The countdown from 1.0 to 0.1 gives 0.9 s; if the target can't be thrown, it falls
			// back to waiting for idle.
			if ( m_time_sp <= 0.1f )
			{
				if ( checkTargetThrowEnable() )
				{
					sp_mozuotoshi();
					return false;
				}
				m_eaAutoAttackPhase = 1;
			}
			break;
		}

		return true;
	}

	public override void ea_DIR_PLAYER()
	{
		if ( !m_isGround ) { return; }

		// When the x positions are equal, the boss faces left.
		if ( GameSceneManager.m_player.getPosition().x - m_position.x > 0.0f )
		{
			m_scale.x = StMath.Abs( m_scale.x );
		}
		else
		{
			m_scale.x = - StMath.Abs( m_scale.x );
		}
		m_transform.localScale = m_scale;

		m_eaShitNext = true;
	}

	public override void ea_ATTACK_01()
	{
		if ( !m_isGround ) { return; }

		switch ( m_eaPhase )
		{
		case 0:
			m_animator.SetInteger( "combo_count", Random.Range( 0, 3 ) );

			// Range(0, 4) gives 0–3, so default covers only 3.
			int rnd = Random.Range( 0, 4 );
			switch ( rnd )
			{
			case 0: m_animator.Play( "attack_05", 0, 0.0f ); break;
			case 1:
				m_animator.Play( "sliding_01", 0, 0.0f ); 
				m_eaPhase = 10;
				return;	// 10へ（breakでは下の++で11になり進まない）
			case 2: 
				m_animator.Play( "guard_01", 0, 0.0f );
				m_time_sp = 0.0f;
				m_guard_hit = false;
				m_eaPhase = 20;
				return;	// 20へ
			default: m_animator.Play( "attack_01", 0, 0.0f ); break;
			}

			m_eaPhase++;
			break;
			
		case 1:
			if ( checkIdleMotion() == true )
			{
				m_eaShitNext = true;
			}
			break;

		case 10:
			gameObject.layer = StConstants.LAYERS.ENEMY_ATTACK;
			// stateNormal zeroes m_move.x each frame, so the slide is a steady 1.5 × m_speed in
			// the facing direction.
			m_move.x += m_speed * m_scale.x * 1.5f;
			m_timeSliding += m_deltatime;
			if ( m_timeSliding > 0.5f )
			{
				m_timeSliding = 0.0f;
				resetAnim();
				m_eaShitNext = true;
			}
			break;

		case 20:
			m_time_sp += m_deltatime;
			// The guard lasts up to 2 s; a guarded hit triggers, with even odds, a counterattack
			// or the substitution escape.
			if ( m_time_sp > 2.0f )
			{
				resetAnim();
				m_eaShitNext = true;
			}
			else if ( m_guard_hit )
			{
				if ( Random.Range( 0, 2 ) == 0 )
				{
					m_animator.Play( "attack_sp_02", 0, 0.0f );
				}
				else
				{
					migawari();
				}
				m_eaPhase = 1;
			}
			break;
		}
	}

	public override void ea_SHOT_01()
	{
		switch ( m_eaPhase )
		{
		case 0:
			// An air shot sets m_eaShitNext at once instead of waiting for idle.
			if ( m_isGround )
			{
				m_animator.Play( "shot_01", 0, 0.0f );
			}
			else
			{
				m_animator.Play( "shot_air_01", 0, 0.0f ); 
				m_eaShitNext = true;
				break;
			}
			m_eaPhase++;
			break;
			
		case 1:
			if ( checkIdleMotion() == true )
			{
				m_eaShitNext = true;
			}
			break;
		}
	}
}


public class BossSaizoEvent : PSaizoEvent
{
	public override void setParam_Attack( int paramIndex )
	{
		AttackParam ap = new AttackParam();
		// The global attack table is used when this event has no list of its own.
		if ( m_apList == null || m_apList.Count == 0 )
		{
			ap.setup( GameSceneManager.m_paramManager.m_listAttackParam[ paramIndex ] );
		}
		else
		{
			ap.setup( m_apList[ paramIndex ] );
		}

		if ( ap.m_swingSe >= 0 )
		{
			GameSceneManager.playSe( ap.m_swingSe );
		}
		// Pushback is authored facing right and mirrored for left facing.
		if( m_charaBase.getScale().x < 0 )
		{
			ap.m_pushBack.x *= -1;
		}
		//攻撃力を上乗せ
		ap.m_damage += m_charaBase.getPowAdd();
		
		m_attackCollision.setAttackParam( ap );
	}
	
	public override void shot( int id )
	{
		float speed = 6.0f;
		Vector3 scale = m_charaBase.getScale();
		GameObject bullet;
		int model = 0;

		// Only id 0 fires; other ids create nothing, and the default speed of 6 is unused.
		if ( id == 0 )
		{
			speed = m_charaBase.getSpeedBullet1();
			Vector3 direction = new Vector3( 1.0f, 0, 0 );
			if( scale.x < 0 ) { direction.x *= -1; }
			// In the climb motion, the direction is flipped again.
			if( m_charaBase.checkShotClimbMotion() ){direction.x *= -1;}
			bullet = m_bullet.bulletPowPlus( model, direction, speed * 1.3f, 3.0f, m_charaBase.getPowAdd() );
			m_charaBase.shotCount( 1 );
		}
	}
	public override void guardStart()
	{
	}

	public override AttackParam getAttackParam( int id )
	{
		AttackParam ap = new AttackParam();
		if( m_apList == null || m_apList.Count == 0 )
		{
			// Same source choice as setParam_Attack, but no swing sound and no pushback mirroring.
			ap.setup( GameSceneManager.m_paramManager.m_listAttackParam[ id ] );
		}
		else
		{
			ap.setup( m_apList[ id ] );
		}
		//攻撃力を上乗せ
		ap.m_damage += m_charaBase.getPowAdd();
		return ap;
	}
}
