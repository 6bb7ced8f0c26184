/*
 * Drives a summoned fighter that appears beside the player, stays near it and attacks through a
 * phase counter in act_attack. Each frame stateNormal ages the summon toward m_summonTimeMax and
 * clears m_move. If act_attack returns true it owns the frame; otherwise act_move and act_jump
 * steer toward the player. With an enemy within 4 units it dives at it (phases 1–5); otherwise it
 * takes a target from getBackIdleTarget and dives at it from above up to m_continueAttackCountMax
 * times (phases 10–14), then warps back. m_intervalAttack serves both as the cooldown and as the
 * timer inside each phase.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Talvenor;
using Random = UnityEngine.Random;

public class SummonUnno : SummonFighterBase
{
	//=============================================
	// member param
	//=============================================
	protected float m_intervalMoveY;
	/// <summary>
	/// Last vertical direction (+1 or -1) picked by act_jump, kept so the summon goes on drifting
	/// that way for up to 0.3 seconds inside the dead band.
	/// </summary>
	protected float m_moveDirY;
	/// <summary>
	/// Z rotation used while diving, from StMath.getAngle2D between target and center; phase 12
	/// replaces it with plus or minus 45.
	/// </summary>
	protected float m_attackAngle;
	protected Vector3 m_targetPos = new Vector3();
	protected Vector3 m_attackVec = new Vector3();
	/// <summary>
	/// Dives made in the current run of phases 12–14, reset in phase 10; reaching
	/// m_continueAttackCountMax ends the run in phase 14.
	/// </summary>
	protected int m_continueAttackCount;
	protected int m_continueAttackCountMax = 3;
	
	//=============================================
	/// <summary>
	/// Start
	/// </summary>
	//=============================================
	void Start()
	{
		setup();

		m_transform.localPosition = GameSceneManager.m_player.transform.localPosition;
		// Integer Random.Range excludes its max, so dir is 0 or 1: spawn 1 unit left facing right,
		// or 1 unit right with X scale mirrored, always 2 units above the player.
		int dir = UnityEngine.Random.Range(0,2);
		if( dir == 0 )
		{
			m_transform.localPosition += new Vector3(-1.0f,2.0f,0.0f);
			m_transform.localScale = new Vector3(1.0f,1.0f,1.0f);
		}
		else
		{
			m_transform.localPosition += new Vector3(1.0f,2.0f,0.0f);
			m_transform.localScale = new Vector3(-1.0f,1.0f,1.0f);
		}

		m_charaEvent.effect(0);
		// Position and center start at the same point, since later moves and warps are measured
		// from them.
		m_position = m_transform.position;
		m_center = m_position;

		//召喚音
		GameSceneManager.playSe(SE.WARP1);

		// Cooldown that act_attack phase 0 counts down before the first attack can start.
		m_intervalAttack = 2.0f;
	}
	
	//=============================================
	/// <summary>
	/// OnCollisionEnter
	/// </summary>
	//=============================================
	void OnCollisionEnter(Collision col)
	{
		// Only the homing dive of phase 2 reacts to collisions.
		if( m_phaseActAttack != 2 ){
			return;
		}
		// Hitting ground pushes m_intervalAttack past phase 2's 2-second limit, so the next update
		// ends the dive and moves on to phase 3.
		if (col.gameObject.layer == LayerManager.GROUND)
		{
			//地面に激突
			m_intervalAttack = 99.0f;
		}
	}
	
	//=============================================
	/// <summary>
	/// updateLayer
	/// Since the layer of the sunball and the layer of the summon ball are allocated independently, they are updated.
	/// </summary>
	//=============================================
	public override void updateLayer()
	{
		// HIDE is left alone so a hidden warp or jump keeps its layer until act_move or act_attack
		// restores SUMMON.
		if( gameObject.layer != Layer.HIDE )
		{
			gameObject.layer = Layer.SUMMON;
		}
	}

	//=============================================
	/// <summary>
	/// Set the level.
	/// </summary>
	//=============================================
	public override void setLv(int lv, int id=0)
	{
		base.setLv(lv, id);

		// The base setup runs first and this switch then overrides lifetime and speed; any level
		// outside 1–3 gets the level 1 values.
		switch( lv ){
		case 1:		// lv1
			m_summonTimeMax = 30.0f;
			m_speed = 4.5f;
			break;
		case 2:		// lv2
			m_summonTimeMax = 35.0f;
			m_speed = 5.0f;
			break;
		case 3:		// lv3
			m_summonTimeMax = 35.0f;
			m_speed = 5.5f;
			break;
		default:
			m_summonTimeMax = 30.0f;
			m_speed = 4.5f;
			break;
		}
	}

	//=============================================
	/// <summary>
	/// Stateの通常状態
	/// </summary>
	//=============================================
	public override void stateNormal()
	{
		//帰還期限を更新
		m_summonTime += m_deltatime;
		// The return also waits for a motion that allows it, so the summon can stay past
		// m_summonTimeMax while busy.
		if( m_summonTime >= m_summonTimeMax && checkSummonReturnPossibleMotion() )
		{
			m_state = STATE.SUMMON_OUT;
		}

		//方向転換のインターバル
		if( m_intervalDir > 0.0f )
		{
			m_intervalDir -= m_deltatime;
		}
		
		//移動量をリセット
		m_move.x = 0.0f;
		m_move.y = 0.0f;
		m_move.z = 0.0f;
		
		//攻撃
		if( act_attack() )
		{
			// When an attack phase owns the frame, movement, jump and voice are skipped, but
			// facing is still applied.
			m_transform.localScale = m_scale;
			return;
		}
		
		//移動
		act_move();
		
		//ジャンプ
		act_jump();
		
		//向きを決定
		m_transform.localScale = m_scale;	
		
		//吹き出し
		callVoice();
	}

	//=============================================
	/// <summary>
	/// Behaviors like entering the stage
	/// </summary>
	//=============================================
	public override bool act_move()
	{
		switch( m_phaseActMove )
		{
		case 0:
			//通常
			if( m_player.isGround() )
			{
				// A warp to the player starts only while the player is on ground, either when it
				// is more than CONVENE_DIST+1 away in a warp-ready motion or when forced.
				if( (checkWarpPlayerMotion() && getPlayerDist() > CONVENE_DIST+1.0f ) || m_forcedConveneFlag )
				{
					m_phaseActMove++;
					break;
				}
			}
			if( m_target == null )
			{
				//目的地が設定されていない場合
				float distX = getPlayerDistX();
				// Farther than 1.2 units and with no chase pause left, it runs toward the player
				// at full speed; otherwise it alternates 0.5-second pauses with a half-speed drift
				// of up to 0.3 seconds, and the pause also blocks a new chase.
				if( StMath.Abs(distX) > 1.2f && m_intervalChaseP <= 0.0f )
				{
					m_intervalMove = 0.0f;
					if( distX > 0.0f ){
						setIntervalScaleX(1.0f);
					}else{
						setIntervalScaleX(-1.0f);
					}
					m_move.x = m_speed*m_scale.x;
				}
				else
				{
					if( m_intervalChaseP <= 0.0f ){
						m_intervalChaseP = 0.5f;
					}else{
						m_intervalChaseP -= m_deltatime;
					}
					// A ceiling hit within 1.5 units keeps it moving at full speed toward the
					// player's side even inside the dead zone.
					if( checkRayHitCelling(1.5f) )
					{
						if( distX > 0.0f ){
							setIntervalScaleX(1.0f);
						}else{
							setIntervalScaleX(-1.0f);
						}
						m_move.x = m_speed*m_scale.x;
					}
					else if( m_intervalMove < 0.3f )
					{
						m_intervalMove += m_deltatime;
						m_move.x = m_speed/2.0f*m_scale.x;
					}
				}
			}
			break;
		// Warp out: hide the body and layer, then move the controller so the center lands 1.5
		// units above the player's center; case 2 shows it again on the next call.
		case 1:
			//ワープ離脱
			m_forcedConveneFlag = false;
			EffectManager.playOneShot(EffectManager.SMOKE,m_position);
			m_renderer.enabled = false;
			gameObject.layer = Layer.HIDE;

			Vector3 newPos = m_player.getCenter();
			newPos.y += 1.5f;
			m_cc.Move(newPos-m_center);
			
			m_phaseActMove++;
			return true;
		case 2:
			//ワープ登場
			m_renderer.enabled = true;
			gameObject.layer = Layer.SUMMON;
			GameSceneManager.playSe(SE.WARP1);
			m_charaEvent.effect(0);
			m_phaseActMove = 0;
			break;
		}
		return false;
	}

	//=============================================
	/// <summary>
	/// ジャンプ
	/// </summary>
	//=============================================
	public override bool act_jump()
	{
		switch( m_phaseActJump )
		{
		case 0:
			if( m_target == null )
			{
				//目的地が設定されていない場合
				float distY = getPlayerDistY();
				// Below -2 it moves down and above -1 it moves up; between them it keeps the last
				// direction for up to 0.3 seconds, so it tends to stay with distY in that band.
				if( distY < -2.0f )
				{
					m_moveDirY = -1.0f;
					m_move.y = m_moveDirY*(m_speed/2.0f);
					m_intervalMoveY = 0.0f;
				}
				else if( distY > -1.0f )
				{
					m_moveDirY = 1.0f;
					m_move.y = m_moveDirY*(m_speed/2.0f);
					m_intervalMoveY = 0.0f;
				}
				else if( m_intervalMoveY <= 0.3f )
				{
					m_intervalMoveY += m_deltatime;
					m_move.y = m_moveDirY*(m_speed/2.0f);
				}
			}
			break;
		}
		return false;
	}
	
	//=============================================
	/// <summary>
	/// 敵に攻撃をする
	/// </summary>
	//=============================================
	public override bool act_attack()
	{
		switch( m_phaseActAttack )
		{
		case 0:
			//対象選択
			m_target = getNearTarget(4.0f);
			
			//攻撃インターバル
			if( m_intervalAttack > 0.0f ){
				m_intervalAttack -= m_deltatime;
				break;
			}
			
			//対象あり
			if( m_target != null ){
				//経過
				m_animator.Play("attack_01",0,0.0f);
				voiceAttack();

				//乗っ取り後の方向を決定
				m_targetPos = m_target.getCenter();
				// Direction and angle are taken now, and phase 2 recomputes them each frame toward
				// the stored m_targetPos rather than the moving enemy.
				m_attackVec = m_targetPos - m_center;
				m_attackVec.Normalize();
				m_attackAngle = StMath.getAngle2D(m_targetPos,m_center);

				//方向転換のインターバル
				if( m_attackVec.x > 0.0f )
				{
					m_scale.x = 1.0f;
				}
				else
				{
					m_scale.x = -1.0f;
				}

				m_phaseActAttack++;
				return true;
			}
			//対象がいない場合はまだ乗っ取っていない墓石に行く
			m_move.x = 0.0f;
			m_target = getBackIdleTarget(20.0f);
			
			//対象あり
			if( m_target != null ){
				m_targetPos = m_target.getCenter();
				m_phaseActAttack=10;
				return true;
			}
			break;
		case 1:
			//手を上げる
			m_intervalAttack += m_deltatime;
			// After 0.2 seconds, tilt the body along the attack angle (plus 180 when facing
			// right), arm a 1.5 hit box and disable knockback.
			if( m_intervalAttack > 0.2f )
			{
				m_intervalAttack = 0.0f;
				if( m_scale.x > 0.0f ){
					m_transform.localEulerAngles = new Vector3(0.0f,0.0f,m_attackAngle+180.0f);
				}else{
					m_transform.localEulerAngles = new Vector3(0.0f,0.0f,m_attackAngle);
				}
				m_charaEvent.setParam_Attack(0);
				m_charaEvent.collision_attack(1.5f);
				m_phaseActAttack++;
				GameSceneManager.playSe(30);
				m_knockBackEnable = false;
			}
			return true;
		case 2:
			//タメ
			m_intervalAttack += m_deltatime;
			
			// Homes in on the stored target position at 1.5 times speed until within 0.5 units or
			// past 2 seconds.
			m_attackVec = m_targetPos - m_center;
			m_attackVec.Normalize();
			m_attackAngle = StMath.getAngle2D(m_targetPos,m_center);

			m_move.x = m_attackVec.x*m_speed*1.5f;
			m_move.y = m_attackVec.y*m_speed*1.5f;
			if( Vector3.Distance(m_center, m_targetPos) <= 0.5f || m_intervalAttack > 2.0f ){
				m_intervalAttack = 0.0f;
				m_phaseActAttack++;
			}
			return true;
		// Keeps the last direction for 0.3 seconds more, then clears the hit box; this phase
		// breaks instead of returning true, so act_move and act_jump also run and may overwrite
		// m_move.
		case 3:
			//ミサイルのように対象に飛んでいく
			m_move.x = m_attackVec.x*m_speed*1.5f;
			m_move.y = m_attackVec.y*m_speed*1.5f;
			
			//ぶつかった時のイベントを行う
			m_intervalAttack += m_deltatime;
			if( m_intervalAttack >= 0.3f )
			{
				m_animator.Play("jump_up_01",0,0.0f);
				m_charaEvent.reset_attack();
				m_intervalAttack = 0.0f;
				m_phaseActAttack++;
				GameSceneManager.playSe(58);
			}
			break;
		case 4:
			//座り直す
			m_transform.localEulerAngles = new Vector3(0.0f,0.0f,0.0f);
			m_phaseActAttack++;
			return true;
		// Rises at 0.75 times speed for 0.5 seconds, then sets a 2-second cooldown and goes back
		// to target selection.
		case 5:
			m_move.y += m_speed*0.75f;
			m_intervalAttack += m_deltatime;
			if( m_intervalAttack > 0.5f )
			{
				m_animator.Play("idle_01",0,0.0f);
				m_intervalAttack = 2.0f;
				m_phaseActAttack = 0;
				m_knockBackEnable = true;
			}
			return true;

		// Far-target attack: jump up hidden for 1 second, reappear above the target, then dive.
		case 10:
			//キング墓石に移動
			m_continueAttackCount = 0;
			GameSceneManager.playSe(58);
			m_animator.Play("jump_up_01",0,0.0f);
			gameObject.layer = Layer.HIDE;
			m_intervalAttack = 0.0f;
			m_phaseActAttack++;
			m_knockBackEnable = false;
			return true;
		case 11:
			m_move.y += m_speed*0.75f;
			m_intervalAttack += m_deltatime;
			if( m_intervalAttack > 1.0f )
			{
				EffectManager.playOneShot(EffectManager.SMOKE,m_position);
				m_phaseActAttack++;
			}
			return true;
		case 12:
			//キング墓石に対して攻撃
			m_move.x = 0.0f;
			m_move.y = 0.0f;

			//キング墓石の真上から攻撃する
			m_lineFront = false;
			// Example: facing right (scale.x 1) puts attackPos 6 left of and 6 above the target,
			// so the dive vector normalizes to about (0.71, -0.71), down-right at 45 degrees.
			Vector3 attackPos = m_targetPos;
			attackPos.x -= m_scale.x*6.0f;
			attackPos.y += 6.0f;
			// The controller moves by the offset from m_position, which places the body at
			// attackPos.
			m_cc.Move(attackPos-m_position);

			//乗っ取り後の方向を決定
			m_attackVec = m_targetPos - attackPos;
			m_attackVec.Normalize();

			if( m_scale.x > 0.0f )
			{
				m_attackAngle = -45.0f;
			}
			else
			{
				m_attackAngle = 45.0f;
			}
			m_transform.localEulerAngles = new Vector3(0.0f,0.0f,m_attackAngle);


			//振るう
			GameSceneManager.playSe(30);
			m_animator.Play("attack_01",0,0.0f);
			voiceAttack();
			m_charaEvent.setParam_Attack(0);
			m_charaEvent.collision_attack(2.0f);
			m_intervalAttack = 0.0f;
			m_phaseActAttack++;
			return true;
		case 13:
			//突っ込む
			m_move.x = m_attackVec.x*m_speed*2.5f;
			m_move.y = m_attackVec.y*m_speed*2.5f;
			
			//ぶつからない時用のタイムアップ
			m_intervalAttack += m_deltatime;
			if( m_intervalAttack > 2.0f )
			{
				m_intervalAttack = 0.0f;
				m_phaseActAttack++;
			}
			return true;
		case 14:
			// Example with max 3: after dives 1 and 2 the count is below 3, so it looks for
			// another target within 20 units and returns to phase 12; after the third, or if none
			// is found, it warps back.
			m_continueAttackCount++;
			if( m_continueAttackCount < m_continueAttackCountMax )
			{
				//まだ攻撃を続ける
				m_target = getBackIdleTarget(20.0f);
				
				//対象あり
				if( m_target != null ){
					m_targetPos = m_target.getCenter();
					m_phaseActAttack=12;
					return true;
				}
			}
			//プレイヤーの元に戻る
			m_transform.localEulerAngles = new Vector3(0.0f,0.0f,0.0f);
			// Back at the player: restore facing, layer, lineFront and knockback, then set a
			// 3-second cooldown before the next target selection.
			Vector3 newPos = m_player.getCenter();
			newPos.y += 1.5f;
			m_cc.Move(newPos-m_center);
			m_center = newPos;
			GameSceneManager.playSe(SE.WARP1);
			m_charaEvent.effect(0);
			m_lineFront = true;
			
			//intervalで復帰
			m_animator.Play("idle_01",0,0.0f);
			gameObject.layer = Layer.SUMMON;
			m_intervalAttack = 3.0f;
			m_phaseActAttack = 0;
			m_knockBackEnable = true;
			return true;
		}
		return false;
	}
	
	//=============================================
	/// <summary>
	/// 吹き出しをする
	/// </summary>
	//=============================================
	public override int callVoiceID()
	{
		// 710 is always a candidate; other lines join only when checkSummonActive reports their
		// slot, slot 2 adding two, and one is then picked uniformly.
		List<int> voiceIDList = new List<int>();
		voiceIDList.Add(710);

		if( GameSceneManager.checkSummonActive(0) ){
			voiceIDList.Add(712);
		}
		if( GameSceneManager.checkSummonActive(1) ){
			voiceIDList.Add(714);
		}
		if( GameSceneManager.checkSummonActive(2) ){
			voiceIDList.Add(716);
			voiceIDList.Add(718);
		}
		if( GameSceneManager.checkSummonActive(3) ){
			voiceIDList.Add(720);
		}
		if( GameSceneManager.checkSummonActive(4) ){
			voiceIDList.Add(722);
		}
		if( GameSceneManager.checkSummonActive(6) ){
			voiceIDList.Add(724);
		}
		if( GameSceneManager.checkSummonActive(7) ){
			voiceIDList.Add(726);
		}
		if( GameSceneManager.checkSummonActive(8) ){
			voiceIDList.Add(708);
		}
		return voiceIDList[Random.Range(0,voiceIDList.Count)];
	}
}
