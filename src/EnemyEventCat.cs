/*
 * Cat-type enemy shooting with four patterns: id 0 fires along the facing direction, and ids 1 to
 * 3 fire toward the player or the z = 0 plane. Forward shots and the other three patterns keep
 * separate cached attack parameters, built from m_apList[0] and m_apList[1] with the power bonus
 * on first use. Any other id fires nothing but still plays the sound.
 */
using UnityEngine;

public class EnemyEventCat : EnemyEventBase
{
	// 射撃パラメータ
	protected AttackParam m_apSendParamF;
	protected AttackParam m_apSendParamB;

	// 射撃数
	protected int 							m_wayCount = 1;
	// ぶれ
	protected float 							m_shake = 2.0f;

	public override void shot(int id)
	{
		float speed = 6.0f;
		Vector3 scale = m_charaBase.getScale();
		if(id == 0)
		{
			if(m_apSendParamF == null)
			{
				m_apSendParamF = new AttackParam();
				m_apSendParamF.setup(m_apList[0]);

				// 与えるダメージを加算
				m_apSendParamF.m_damage += m_charaBase.getPowAdd();
			}

			Vector3 d = new Vector3(1, 0, 0);
			Vector3 pushBack = new Vector3(0,0,0);
			if(scale.x < 0)
			{
				d.x *= -1;
			}

			if (m_charaBase.checkShotClimbMotion())
			{
				d.x *= -1;
			}

			GameSceneManager.m_enemyManager.bullet(BULLET_ID_F, d, speed * 1.3f, 3.0f, m_attackCollision.transform.position, m_apSendParamF);
		}
		else if(id == 1)
		{
			if(m_apSendParamB == null)
			{
				m_apSendParamB = new AttackParam();
				m_apSendParamB.setup(m_apList[1]);

				// 与えるダメージを加算
				m_apSendParamB.m_damage += m_charaBase.getPowAdd();
			}

			Vector3 d = new Vector3(0, 0, 1);
			Vector3 pos = m_attackCollision.transform.position;
			Vector3 target = GameSceneManager.m_player.getCenter();
			target.x += -m_shake + UnityEngine.Random.Range(0, m_shake * 2.0f);

			d = target - pos;
			d.Normalize();

			GameSceneManager.m_enemyManager.bullet(BULLET_ID_B, d, speed * 1.3f, 3.0f, pos, m_apSendParamB);
		}
		else if(id == 2)
		{
			// Ids 1, 2 and 3 share m_apSendParamB, so whichever runs first builds it.
			if(m_apSendParamB == null)
			{
				m_apSendParamB = new AttackParam();
				m_apSendParamB.setup(m_apList[1]);

				// 与えるダメージを加算
				m_apSendParamB.m_damage += m_charaBase.getPowAdd();
			}

			Vector3 d = new Vector3(0, 0, 1);
			Vector3 pos = m_attackCollision.transform.position;
			// Keeps the same x and y with z set to 0, so the shot travels straight along z toward
			// the z = 0 plane.
			Vector3 target = new Vector3(pos.x, pos.y, 0);

			d = target - pos;
			d.Normalize();

			GameSceneManager.m_enemyManager.bullet(BULLET_ID_B, d, speed * 1.3f, 3.0f, pos, m_apSendParamB);
		}
		else if(id == 3)
		{
			if(m_apSendParamB == null)
			{
				m_apSendParamB = new AttackParam();
				m_apSendParamB.setup(m_apList[1]);

				// 与えるダメージを加算
				m_apSendParamB.m_damage += m_charaBase.getPowAdd();
			}

			Vector3 d = new Vector3(0, 0, 1);
			Vector3 pos = m_attackCollision.transform.position;
			// Aims at the player's height at this enemy's own x, on the z = 0 plane.
			Vector3 target = new Vector3(pos.x, GameSceneManager.m_player.getCenter().y, 0);

			d = target - pos;
			d.Normalize();

			GameSceneManager.m_enemyManager.bullet(BULLET_ID_B, d, speed * 1.3f, 3.0f, pos, m_apSendParamB);
		}

		GameSceneManager.playSe(19);
	}
}
