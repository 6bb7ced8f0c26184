/*
 * Drops one projectile straight down at the speed from getSpeedBullet1, using an attack parameter
 * cached from m_apList[0] on first use with no power bonus added.
 */
using UnityEngine;

public class EnemyEventMusasabi : EnemyEventBase
{

	public override void shot(int id)
	{
		if(m_apSendParam == null)
		{
			m_apSendParam = new AttackParam();
			m_apSendParam.setup(m_apList[0]);
		}

		float speed = m_charaBase.getSpeedBullet1();
		Vector3 d = new Vector3(0, -1, 0);
		Vector3 pos = m_attackCollision.transform.position;
		GameObject obj = null;

		obj = GameSceneManager.m_enemyManager.bullet(BULLET_ID_F, d, speed, 5.0f, m_attackCollision.transform.position, m_apSendParam);

		GameSceneManager.playSe(19);
	}

}
