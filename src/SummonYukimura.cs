/*
 * Summoned fighter that dashes through an enemy: act_attack hides its sprite, makes it invincible,
 * dashes forward, then stretches its attack collider over the distance covered. updateLayer picks
 * a collision layer from ground state and vertical motion but leaves HIDE and INVINCIBLE alone, so
 * the dash keeps INVINCIBLE until phase 5 resets it. getNearTarget prefers grounded enemies not
 * below its center and otherwise falls back to any enemy in the camera list.
 */
using System.Collections.Generic;
using UnityEngine;
using Talvenor;

public class SummonYukimura : SummonFighterBase
{
	
	//=============================================
	// member param
	//=============================================
	private float m_attackTime;
	/// <summary>
	/// Position at the start of the dash; phase 5 measures the distance covered from it.
	/// </summary>
	private Vector3 m_attackPositionOld = new Vector3();
	
	//=============================================
	/// <summary>
	/// updateLayer
	/// Since the layer of the sunball and the layer of the summon ball are allocated independently, they are updated.
	/// </summary>
	//=============================================
	public override void updateLayer()
	{
		if( gameObject.layer != Layer.HIDE && gameObject.layer != LayerManager.INVINCIBLE ){
			// On ground it uses PLAYER; when rising or when checkRayThroughGround passes it uses
			// SUMMON; otherwise it uses PLAYER_AIR_DOWN.
			if( m_isGround ){
				gameObject.layer = LayerManager.PLAYER;
			}else if( m_move.y > 0.0f || checkRayThroughGround() ){
				gameObject.layer = Layer.SUMMON;
			}else{
				gameObject.layer = LayerManager.PLAYER_AIR_DOWN;
			}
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
		
		// Levels outside 1–3 get speed 3.5, slower than level 1.
		switch( lv ){
		case 1:		// lv1
			m_summonTimeMax = 30.0f;
			m_speed = 4.0f;
			break;
		case 2:		// lv2
			m_summonTimeMax = 35.0f;
			m_speed = 4.5f;
			break;
		case 3:		// lv3
			m_summonTimeMax = 35.0f;
			m_speed = 5.0f;
			break;
		default:
			m_summonTimeMax = 30.0f;
			m_speed = 3.5f;
			break;
		}
	}
	
	//=============================================
	/// <summary>
	/// Getaround
	/// 後ろ方向は20m分、判定が無いので注意して使用すること
	/// </summary>
	/// <returns>The near target.</returns>
	//=============================================
	public override CharacterBase getNearTarget(float n=6.0f)
	{
		CharacterBase outputEnemy=null;
		
		float nearDist = n;
		float dist = 0.0f;
		
		Vector3 centerPos = m_center;
		
		List<CharacterBase> enemyList = GameSceneManager.m_eCameraInListF;
		for( int i = 0 ; i < enemyList.Count ; i++ ){
			//地上にいないのでパスする
			if( enemyList[i].isGround() == false ){
				continue;
			}
			//足位置より上ならパスする
			if( centerPos.y-0.5f > enemyList[i].getCenter().y ){
				continue;
			}
			// The first qualifying enemy is taken whatever its distance from n, and only a closer
			// one replaces it; distance uses the enemy's localPosition, not its center.
			dist = Vector3.Distance(centerPos, enemyList[i].transform.localPosition);
			if( outputEnemy == null || nearDist > dist )
			{
				nearDist = dist;
				outputEnemy = enemyList[i];
			}
		}
		
		//近くに何もいない場合の処理
		if( outputEnemy == null ){
			// Fallback pass over the whole list with no ground or height filter.
			for( int i = 0 ; i < enemyList.Count ; i++ ){
				dist = Vector3.Distance(centerPos, enemyList[i].transform.localPosition);
				if( outputEnemy == null || nearDist > dist )
				{
					nearDist = dist;
					outputEnemy = enemyList[i];
				}
			}
		}
		
		return outputEnemy;
	}
	
	//=============================================
	/// <summary>
	/// 敵に攻撃をする
	/// </summary>
	//=============================================
	public override bool act_attack()
	{
		// Any active phase zeroes movement first, so only phase 4 moves the summon during an
		// attack.
		if( m_phaseActAttack > 0 ){
			m_move.x = 0.0f;
			m_move.y = 0.0f;
		}
		switch( m_phaseActAttack )
		{
		case 0:
			//対象選択
			m_target = getNearTarget(6.0f);
			
			//攻撃インターバル
			if( m_intervalAttack > 0.0f ){
				m_intervalAttack -= m_deltatime;
				break;
			}
			
			//対象あり
			if( m_target != null && checkRayHitEnemy(2.0f) ){
				m_phaseActAttack++;
				return true;
			}
			break;
		case 1:
			//攻撃経過
			m_knockBackEnable = false;
			m_animator.Play("attack_01",0,0.0f);
			voiceAttack();
			m_phaseActAttack++;
			return true;
		case 2:
			//攻撃開始
			if( checkAnimEnd() )
			{
				// Once the wind-up animation ends: invincible layer, hidden sprite, dash origin
				// recorded.
				gameObject.layer = LayerManager.INVINCIBLE;
				m_charaEvent.spriteRenderEnable(false);
				m_attackPositionOld = m_position;
				m_attackTime = 0.0f;
				m_phaseActAttack++;
			}
			return true;
		case 3:
			//攻撃チャージ
			m_attackTime += m_deltatime;
			if( m_attackTime > 0.3f ){
				m_attackTime = 0.0f;
				m_phaseActAttack++;
			}
			return true;
		case 4:
			//攻撃
			m_move.x = m_speed*3.0f*m_scale.x;
			m_attackTime += m_deltatime;
			if( m_attackTime > 0.2f ){
				m_attackTime = 0.0f;
				m_phaseActAttack++;
			}
			return true;
		case 5:
			//攻撃終了

			//移動した分だけ当たり判定を広げる
			float distX = Mathf.Abs(m_position.x-m_attackPositionOld.x);
			float posX = distX/2.0f;
			m_charaEvent.setCollisionPosition(new Vector3(-posX,0.5f,0.0f));
			m_charaEvent.setCollisionScale(new Vector3(distX,1.0f,1.0f));
			
			m_knockBackEnable = true;
			gameObject.layer = LayerManager.PLAYER;
			m_charaEvent.spriteRenderEnable(true);
			
			m_animator.Play("attack_01_02",0,0.0f);
			m_phaseActAttack++;
			return true;
		case 6:
			//攻撃終了
			if( checkIdleMotion() || checkJumpDownMotion() ){
				m_intervalAttack = 1.0f;
				m_phaseActAttack = 0;
			}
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
		return 1002;
	}
}
