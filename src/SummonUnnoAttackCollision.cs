/*
 * Damages each character it touches while its trigger stays overlapping, using the attack
 * parameters it holds.
 */
using UnityEngine;
using Talvenor;

public class SummonUnnoAttackCollision : AttackCollision
{
	//=============================================
	/// <summary>
	/// OnTriggerStay
	/// </summary>
	//=============================================
	void OnTriggerStay(Collider other)
	{
		//リストに入っているかのチェック
		GameObject go = other.gameObject;
		// OnTriggerStay fires on every physics step, so objects already in m_hitList are skipped
		// and each target is hit once.
		for( int i = 0 ; i < m_hitList.Count ; i++ ){
			if( go == m_hitList[i] ){
				return;
			}
		}

		//キャラクターのみに反応する
		CharacterBase defenderCharaBase = go.GetComponent<CharacterBase>();
		if( defenderCharaBase == null ){
			return;
		}
		
		//ヒットリストに追加
		m_hitList.Add(go);

		//ヒット音
		if( m_param.m_hitSe >= 0 ){
			GameSceneManager.playSe(m_param.m_hitSe);
		}
		
		//ヒットエフェクト
		if( m_param.m_hitEffect >= 0 ){
			// The effect appears at the point on the target's bounds closest to this collision.
			Vector3 effectPosition = other.ClosestPointOnBounds(m_transform.position);
			EffectManager.playOneShot(m_param.m_hitEffect,effectPosition);
		}

		defenderCharaBase.damage(m_param);
	}
}
