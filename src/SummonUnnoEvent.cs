/*
 * Level-dependent attack setup for a summoned character. Calls are forwarded to its
 * AttackCollision. setParam_Attack builds a fresh AttackParam from the list entry for the
 * character's level and hands it to the collision. collision_attack and reset_attack turn the
 * collision on and off.
 */
using System.Collections.Generic;
using UnityEngine;
using Talvenor;

public class SummonUnnoEvent : SummonCharacterEventBase
{
	//=============================================
	// property
	//=============================================
	/// <summary>
	/// Unity Editor参照
	/// </summary>
	[SerializeField]private AttackCollision m_attackCollision;

	/// <summary>
	/// Lvによって変動する情報
	/// </summary>
	[SerializeField]private List<GameParam_Attack> m_apList=null;
	
	//=============================================
	/// <summary>
	/// 攻撃当たり判定用のパラメータをセットする
	/// </summary>
	/// <param name="paramIndex">
	/// 0:通常
	/// 1:氷属性
	/// 2:雷属性
	/// 3:火属性
	/// </param>
	//=============================================
	public override void setParam_Attack(int paramIndex)
	{
		// The entry is chosen by level, not by paramIndex: level 1 reads m_apList[0] and level 3
		// reads m_apList[2].
		int index = m_charaBase.getLv()-1;

		AttackParam ap = new AttackParam();
		ap.setup(m_apList[index]);

		// A negative x scale means the character is mirrored, so the push direction is flipped to
		// match.
		if( m_charaBase.getScale().x < 0.0f ){
			ap.m_pushBack.x *= -1;
		}
		
		m_attackCollision.setAttackParam(ap);
	}
	
	//=============================================
	/// <summary>
	/// 攻撃スイッチをオン
	/// </summary>
	/// <param name="time">Time.</param>
	//=============================================
	public override void collision_attack(float time)
	{
		m_attackCollision.attack(time);
	}
	
	//=============================================
	/// <summary>
	/// 攻撃スイッチをオフ
	/// </summary>
	//=============================================
	public override void reset_attack()
	{
		m_attackCollision.reset();
	}
	
	//=============================================
	/// <summary>
	/// レベルのエフェクトを播く
	/// </summary>
	/// <param name="id">エフェクトID</param>
	//=============================================
	public override void effectSp(int id)
	{
		// Passes the level itself, not id, to the base. For example, level 2 calls effectSp(2).
		int index = m_charaBase.getLv()-1;
		base.effectSp(index+1);
	}
}
