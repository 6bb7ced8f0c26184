/*
 * Attack setup for another summoned character, forwarding to one AttackCollision. setParam_Attack
 * picks the parameter entry by the character's level, mirrors its push-back when facing is
 * flipped, plays the swing sound right away and hands the parameters to the collision.
 * collision_attack and reset_attack switch the collision on and off. Position and scale changes
 * are applied to the collision's own transform, which is fetched on first use and reused
 * afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using Talvenor;

public class SummonYukimuraEvent : SummonCharacterEventBase
{
	//=============================================
	// property
	//=============================================
	/// <summary>
	/// Unity Editor参照
	/// </summary>
	[SerializeField]private AttackCollision m_attackCollision;
	
	/// <summary>
	/// Cached on the first position or scale call, so the component lookup happens only once.
	/// </summary>
	private Transform m_attackCollisionTransform;

	/// <summary>
	/// Lvによって変動する情報
	/// </summary>
	[SerializeField]private List<GameParam_Attack> m_apList=null;
	
	//=============================================
	/// <summary>
	/// setParam_Attack
	/// </summary>
	/// <param name="paramIndex">
	/// 0:通常攻撃パラメータ
	/// </param>
	//=============================================
	public override void setParam_Attack(int paramIndex)
	{
		// Level 1 reads m_apList[0]; paramIndex plays no part in the choice.
		int index = m_charaBase.getLv()-1;
		
		AttackParam ap = new AttackParam();
		ap.setup(m_apList[index]);

		// Flips the push direction when the character is mirrored through a negative x scale.
		if( m_charaBase.getScale().x < 0.0f ){
			ap.m_pushBack.x *= -1;
		}
		
		//攻撃SEはここで再生
		GameSceneManager.playSe(ap.m_swingSe);
		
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
		// Shifts the effect id down by 3 before passing it on, so id 5 becomes 2.
		base.effectSp(id-3);
	}
	
	//=============================================
	/// <summary>
	/// 当たり判定の座標をセットする
	/// </summary>
	/// <param name="pos">Position.</param>
	//=============================================
	public override void setCollisionPosition(Vector3 pos)
	{
		if( m_attackCollisionTransform == null ){
			m_attackCollisionTransform = m_attackCollision.transform;
		}
		// Local position, so the value is relative to the collision's parent.
		m_attackCollisionTransform.localPosition = pos;
	}
	
	//=============================================
	/// <summary>
	/// Sets the collision scale.
	/// </summary>
	/// <param name="scale">Scale.</param>
	//=============================================
	public override void setCollisionScale(Vector3 scale)
	{
		if( m_attackCollisionTransform == null ){
			m_attackCollisionTransform = m_attackCollision.transform;
		}
		// Local scale, so the parent's scale still multiplies it.
		m_attackCollisionTransform.localScale = scale;
	}
}
