/*
 * Enemy variant with its own substitute routine and leaping attack. stateMigawari waits 0.5
 * seconds, jumps above the player, reappears with smoke, then waits for idle motion. ea_ATTACK_02
 * leaps at a point near the player, and ea_ATTACK_03 starts the substitute routine.
 */
using UnityEngine;

public class EnemyDog : EnemyBaseEa
{
	Vector3 m_aimPosition;

	public EnemyDog() : base()
	{
	}

	public override void migawari()
	{
		base.migawari();

		reRegistLineF();
	}

	public override void stateMigawari()
	{
		m_move.x = 0;
		m_move.y = 0;

		switch(m_phaseMigawari)
		{
		case 0:
			m_time_migawari += m_deltatime;
			if(m_time_migawari > 0.5f)
			{
				m_phaseMigawari++;
			}
			break;
		case 1:
			// Move takes a displacement, so subtracting the current position lands the dog 2.5
			// above the player's center with up to 0.2 of random horizontal jitter.
			m_cc.Move(GameSceneManager.m_player.getCenter() - m_position + new Vector3(Random.Range(-0.2f, 0.2f), 2.5f, 0));

			resetAnim();
			m_animator.Play("jump_down_attack_01", 0, 0.0f);

			m_phaseMigawari++;
			break;
		case 2:
			EffectManager.playOneShot(EffectManager.SMOKE, m_position);
			setLayer(LayerManager.ENEMY_AIR_DOWN);
			spriteRendererEnable(true);
			m_move.x = 0;
			m_move.y = 0;
			m_position = m_transform.localPosition;

			// State returns to NORMAL here while the phase advances to 3; phase 3 is the only
			// place the phase goes back to 0.
			m_state = STATE.NORMAL;
			m_time_migawari = 0;
			m_phaseMigawari++;
			break;
		case 3:
			if(checkIdleMotion())
			{
				resetAnim();
				m_state = STATE.NORMAL;
				m_time_migawari = 0;
				m_phaseMigawari = 0;
			}
			break;
		}
	}

	public override void ea_ATTACK_02()
	{
		m_move.x = 0;

		switch(m_eaPhase)
		{
		case 0:
			Vector3 targetPosition = GameSceneManager.m_player.getPosition();
			m_aimPosition = m_position;
			// The default target is 3 units ahead. If the player is ahead of the center, the
			// target stops 0.5 short: facing right at x 0 with the player at 2 gives 1.5.
			m_aimPosition.x += m_scale.x * 3.0f;

			if(m_scale.x > 0.0f)
			{
				if(m_center.x < targetPosition.x)
				{
					m_aimPosition.x = targetPosition.x - 0.5f;
				}
			}
			else
			{
				if(m_center.x > targetPosition.x)
				{
					m_aimPosition.x = targetPosition.x + 0.5f;
				}
			}

			jump();
			GameSceneManager.playSe(12);

			m_eaPhase++;
			break;
		case 1:
			Vector3 pos1 = GameSceneManager.m_player.getPosition();
			if(pos1.x > m_position.x)
			{
				m_scale.x = 1.0f;
			}
			else
			{
				m_scale.x = -1.0f;
			}

			m_aimPosition = pos1;
			m_aimPosition.x -= m_scale.x * 0.3f;

			if(m_scale.x > 0.0f)
			{
				if(m_center.x < pos1.x)
				{
					m_aimPosition.x = pos1.x - 0.5f;
				}
			}
			else
			{
				if(m_center.x > pos1.x)
				{
					m_aimPosition.x = pos1.x + 0.5f;
				}
			}

			// Horizontal speed of 4 times m_speed applies only while the target is still ahead;
			// otherwise m_move.x stays 0 from the top of the method.
			if(m_scale.x > 0.0f)
			{
				if(m_aimPosition.x > m_position.x)
				{
					m_move.x = m_scale.x * m_speed * 4.0f;
				}
			}
			else
			{
				if(m_aimPosition.x < m_position.x)
				{
					m_move.x = m_scale.x * m_speed * 4.0f;
				}
			}

			if(m_move.y <= 0)
			{
				m_animator.Play("attack_02", 0, 0f);
				m_eaPhase++;
			}
			break;
		case 2:
			if(!m_isGround)
			{
				if(m_scale.x > 0.0f)
				{
					if((m_aimPosition.x > m_position.x))
					{
						m_move.x = m_scale.x * m_speed;
					}
				}
				else
				{
					if((m_aimPosition.x < m_position.x))
					{
						m_move.x = m_scale.x * m_speed;
					}
				}
			}
			if(checkIdleMotion())
			{
				m_eaShitNext = true;
				resetAnim();
			}
			break;
		default:
			break;
		}
	}

	public override void ea_ATTACK_03()
	{
		switch(m_eaPhase)
		{
		case 0:
			migawari();
			m_eaShitNext = true;
			break;
		default:
			break;
		}
	}
}
