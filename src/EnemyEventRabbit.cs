/*
 * Rabbit shooting: both ids aim at the player's center with a horizontal jitter in [-2, 2], using
 * one cached parameter that includes the power bonus.
 */
using UnityEngine;

public class EnemyEventRabbit : EnemyEventBase
{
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
			Vector3 d = new Vector3(0,0,0);
			Vector3 pos = m_attackCollision.transform.position;
			Vector3 target = GameSceneManager.m_player.getCenter();
			target.x += -2.0f + UnityEngine.Random.Range(0, 4.0f);

			d = target - pos;
			d.Normalize();

			if(Mathf.Abs(d.z) <= 0.1f)
			{
				// When the aim lies nearly in-plane (|d.z| <= 0.1) but points behind the enemy, it
				// is replaced by a flat forward shot: with scale.x 1, d (-0.8, 0.6, 0.05) becomes
				// (1, 0, 0.05).
				if((scale.x > 0 && d.x < 0) || (scale.x < 0 && d.x > 0))
				{
					d.x = scale.x;
					d.y = 0;
				}
			}

			GameObject obj = null;
			obj = GameSceneManager.m_enemyManager.bullet(BULLET_ID_F, d, speed * 1.3f, 3.0f, m_attackCollision.transform.position, m_apSendParam);
			d.z = 0;
			// Orients the bullet's up axis along its flat travel direction.
			obj.transform.up = d;
		}
		else
		{
			Vector3 d = new Vector3(0, 0, 1);
			Vector3 pos = m_attackCollision.transform.position;
			Vector3 target = GameSceneManager.m_player.getCenter();
			target.x += -2.0f + UnityEngine.Random.Range(0, 4.0f);

			d = target - pos;
			d.Normalize();

			GameSceneManager.m_enemyManager.bullet(BULLET_ID_B, d, speed * 1.3f, 3.0f, pos, m_apSendParam);
		}

		GameSceneManager.playSe(19);
	}
}
