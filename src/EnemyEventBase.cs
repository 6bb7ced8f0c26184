/*
 * Drives enemy attacks from animation-side calls. shot spawns projectiles through the enemy
 * manager, downSmash relaunches a smash attack as a bullet, and setParam_Attack loads an attack
 * entry into the attack collision. Attack entries come from m_apList, or from the shared enemy
 * table when that list is empty. Damage gets the character's power bonus from getPowAdd, and
 * push-back and projectile direction follow the sign of the character's x scale.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyEventBase : CharacterEventBase
{
	[SerializeField]protected int BULLET_ID_F;
	[SerializeField]protected int BULLET_ID_B;
	[SerializeField]protected Sprite SMASH_SPRITE;
	/// <summary>
	/// Per-enemy attack entries; shot reads index 0, and getParamAttack indexes the list directly
	/// with no fallback.
	/// </summary>
	[SerializeField]protected List<GameParam_Attack> m_apList;

	/// <summary>
	/// Built once on the first shot and reused, so a power bonus that changes after that first shot
	/// is not picked up.
	/// </summary>
	protected AttackParam m_apSendParam;

	public virtual void jump()
	{
		((EnemyBaseEa)m_charaBase).jump();
	}

	public override void shot(int id)
	{
		if(m_apSendParam == null)
		{
			m_apSendParam = new AttackParam();
			m_apSendParam.setup(m_apList[0]);

			// 与えるダメージを加算
			m_apSendParam.m_damage += m_charaBase.getPowAdd();
		}

		float speed = 6.0f;
		Vector3 scale = m_charaBase.getScale();
		if(id == 0)
		{
			Vector3 d = new Vector3(1, 0, 0);
			Vector3 pushBack = new Vector3(0,0,0);
			// Facing left flips the direction, and the climb-shot motion flips it again: scale.x
			// -1 while climbing gives d.x = +1.
			if(scale.x < 0)
			{
				d.x *= -1;
			}

			if (m_charaBase.checkShotClimbMotion())
			{
				d.x *= -1;
			}

			GameSceneManager.m_enemyManager.bullet(BULLET_ID_F, d, speed * 1.3f, 3.0f, m_attackCollision.transform.position, m_apSendParam);
		}
		else
		{
			Vector3 d = new Vector3(0,0,1);
			Vector3 pos = m_attackCollision.transform.position;
			Vector3 target = GameSceneManager.m_player.getCenter();
			// Horizontal jitter in [-2, 2] around the player's center before aiming.
			target.x += -2.0f + UnityEngine.Random.Range(0, 4.0f);

			d = target - pos;
			d.Normalize();

			GameSceneManager.m_enemyManager.bullet(BULLET_ID_B, d, speed * 1.3f, 3.0f, pos, m_apSendParam);
		}

		GameSceneManager.playSe(19);
	}

	// 下攻撃
	public override void downSmash(AttackParam ap)
	{
		float speed = 6.0f;
		Vector3 scale = m_charaBase.getScale();

		GameObject obj 					= null;
		AttackBulletSmash smash 		= null;

		AttackParam _ap = new AttackParam();
		_ap.copy(ap);
		// Only the copy is cleared, so ap keeps its smash flag for the branch check below.
		_ap.m_smash 					= 0;

		if(ap.m_smash == 1)
		{
			Vector3 d = new Vector3(1,0,0);
			Vector3 pushBack = new Vector3(0,0,0);

			if(ap.m_pushBack.x < 0)
			{
				d.x *= -1;
			}

			obj = GameSceneManager.m_enemyManager.bullet(9, d, speed * 1.3f, 3.0f, transform.position + new Vector3(0, 0.5f, 0), _ap);
			smash = obj.GetComponent<AttackBulletSmash>();
			smash.setSprite(SMASH_SPRITE, (int)(-d.x));
		}
		else
		{
			Vector3 d = new Vector3(0,0,1);
			Vector3 pos = transform.position;

			// With no on-camera target, d stays (0,0,1).
			Transform target = getEnemyTransformNearBack(pos);
			if(target != null)
			{
				d = target.localPosition - pos;
				d.Normalize();
			}

			obj = GameSceneManager.m_enemyManager.bullet(9, d, speed * 1.3f, 3.0f, transform.position + new Vector3(0, 0.5f, 0), _ap);
			smash = obj.GetComponent<AttackBulletSmash>();
			smash.setSprite(SMASH_SPRITE, (int)(d.x));
		}
	}

	/// <summary>
	/// Linear scan of m_eListB for the closest entry that is inside the camera; returns null if
	/// none qualifies.
	/// </summary>
	public Transform getEnemyTransformNearBack(Vector3 pos)
	{
		Transform trans = null;
		float minDis = 1000000f;
		float dis = 0;

		Vector3 enemyPos = pos;
		List<CharacterBase> list = GameSceneManager.m_eListB;
		for(int i = 0; i < list.Count; ++i)
		{
			if(!list[i].checkCameraIn()) continue;

			dis = Vector3.Distance(enemyPos, list[i].transform.localPosition);

			if(trans == null || minDis > dis)
			{
				minDis = dis;
				trans = list[i].transform;
			}
		}
		return trans;
	}

	public override void setParam_Attack(int paramIndex)
	{
		AttackParam ap = new AttackParam();

		if(m_apList == null || m_apList.Count <= 0)
		{
			// Falls back to the shared enemy attack table when this enemy has no entries of its
			// own.
			ap.setup(GameSceneManager.m_paramManager.m_listAttackParamEnemy[paramIndex]);
		}
		else
		{
			ap.setup(m_apList[paramIndex]);
		}

		if(ap.m_swingSe >= 0)
		{
			GameSceneManager.playSe(ap.m_swingSe);
		}

		if(m_charaBase.getScale().x < 0)
		{
			ap.m_pushBack.x *= -1;
		}

		// 与えるダメージを加算
		ap.m_damage += m_charaBase.getPowAdd();

		m_attackCollision.setAttackParam(ap);
	}

	public virtual GameParam_Attack getParamAttack(int id)
	{
		return m_apList[id];
	}


}
