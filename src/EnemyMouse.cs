/*
 * Enemy with a charging attack. ea_ATTACK_03 plays a wind-up, then dashes forward at 5 times
 * m_speed until it leaves the ground, a wall lies within 0.2, 3 seconds pass or idle motion
 * returns. During that action layerControl moves it to ENEMY_AIR_DOWN, and eaEventShiftReset
 * cancels the charge unless it is already ending.
 */
using UnityEngine;

public class EnemyMouse : EnemyBaseEa
{
	float m_chargeTime;

	public EnemyMouse() : base()
	{
	}


	public override void layerControl()
	{
		// INVINCIBLE is left untouched so the layer switching cannot clear it.
		if(gameObject.layer == LayerManager.INVINCIBLE)
		{
			return;
		}

		if(m_eaNow != null && m_eaNow.m_command == EnemyActionData.COMMAND.ATTACK_03)
		{
			// 突進の時は接触したらダメージがないので、壁抜ける
			gameObject.layer = LayerManager.ENEMY_AIR_DOWN;
		}
		else if(m_isGround)
		{
			gameObject.layer = LayerManager.ENEMY;
		}
		else if(m_move.y > 0)
		{
			gameObject.layer = LayerManager.ENEMY_AIR_DOWN;
		}
		else
		{
			gameObject.layer = LayerManager.ENEMY_AIR_DOWN;
		}
	}

	public override void ea_ATTACK_03()
	{
		switch(m_eaPhase)
		{
		case 0:
			m_animator.Play("attack_03", 0, 0f);

			m_eaPhase++;
			break;
		case 1:
			if(checkIdleMotion())
			{
				m_eaShitNext = true;
			}
			else if(checkAnimEnd())
			{
				m_animator.Play("attack_03_02", 0, 0f);
				m_chargeTime = 0;
				m_eaPhase++;
			}
			break;
		case 2:
			if(checkIdleMotion())
			{
				m_eaShitNext = true;
			}
			else if(!m_isGround || checkRayHitWall(0.2f))
			{
				resetAnim();
				m_eaShitNext = true;
			}
			else
			{
				m_move.x = m_scale.x * m_speed * 5.0f;

				m_chargeTime += m_deltatime;

				// m_chargeTime restarts at 0 when the dash animation begins, capping one dash at 3
				// seconds.
				if(m_chargeTime > 3.0f)
				{
					resetAnim();
					m_eaShitNext = true;
				}

			}
			break;
		default:
			break;
		}
	}

	public override void eaEventShiftReset()
	{
		if(m_eaShitNext)
		{
			// 終了処理に入っていて、次が始まっているなら。
			return;
		}

		if(m_eaNow == null) return;

		if(m_eaNow.m_command == EnemyActionData.COMMAND.ATTACK_03)
		{
			resetAnim();
			m_eaShitNext = true;
		}
	}
}
