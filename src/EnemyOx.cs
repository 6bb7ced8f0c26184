/*
 * Charging enemy that can be stunned. ea_ATTACK_02 plays a wind-up and then dashes at 5 times
 * m_speed until off the ground, near a wall, 3 seconds pass or idle motion returns. damage records
 * the hit and starts a stun for STUN attacks. stateDamage applies push-back and holds the ox in
 * the damage state while the stun lasts.
 */
using UnityEngine;

public class EnemyOx : EnemyBaseEa
{
	float m_chargeTime;
	float m_oxStunTime;

	public EnemyOx() : base()
	{
	}


	public override void layerControl()
	{
		if(gameObject.layer == LayerManager.INVINCIBLE)
		{
			return;
		}

		if(m_eaNow != null && m_eaNow.m_command == EnemyActionData.COMMAND.ATTACK_02)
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


	////////////////////////
	// 専用処理
	////////////////////////
	public override void stateDamage()
	{
		// Nothing happens while the CharacterController is disabled, timers included.
		if(!m_cc.enabled)
		{
			return;
		}

		m_move.x = 0;
		m_move.y	= 0;
		m_move.z	= 0;

		if(m_attackParamRecieve != null)
		{
			m_time_pushBack -= m_deltatime;
			if(m_time_pushBack > 0)
			{
				m_move.x = m_attackParamRecieve.m_pushBack.x * m_param.m_nockback_x;
				m_move.y = m_attackParamRecieve.m_pushBack.y * m_param.m_nockback_y;
			}
		}

		// The stun returns before the damage timer counts, so stun time adds to the damage
		// duration; a dead ox skips the stun and goes straight to the death check.
		if(m_oxStunTime > 0 && getHpNow() > 0)
		{
			m_oxStunTime -= m_deltatime;
			resetAutoAttack();
			return;
		}

		m_time_damage -= m_deltatime;
		if(m_time_damage <= 0)
		{
			if(getHpNow() == 0)
			{
				m_state = STATE.DEATH;
			}
			else
			{
				resetAnim();
				m_state = STATE.NORMAL;
			}
		}
	}

	public override void damage(AttackParam ap)
	{
		// Hits are ignored while waiting for an event, during its own event, or once HP is 0.
		if(m_eventEnemyWait) return;

		// 自分がイベント中かどうか
		if(checkEventActive()) return;

		if(getHpNow() <= 0) return;

		m_attackParamRecieve = ap;
		int d = m_attackParamRecieve.m_damage;

		if(m_attackParamRecieve.m_attribute == DamageAttribute.STUN)
		{
			// 麻痺するの
			m_oxStunTime = m_attackParamRecieve.m_damageTime;
			m_state = STATE.DAMAGE;
			m_animator.Play("damage_01", 0, 0f);
			m_charaEvent.resetAttack();
		}

		m_hpNow -= d;

		// HP is clamped at 0; reaching it forces the damage state, from which stateDamage moves to
		// DEATH when the timer runs out.
		if(m_hpNow <= 0)
		{
			m_hpNow = 0;
			m_state = STATE.DAMAGE;
			m_time_damage = m_time_damage_max;
			m_animator.Play("damage_01", 0, 0f);
			m_charaEvent.resetAttack();
		}

		if(m_attackParamRecieve != null)
		{
			m_time_damage = m_attackParamRecieve.m_damageTime * m_param.m_damage_time;
			m_time_pushBack = m_attackParamRecieve.m_pushBackTime * m_param.m_nockback_time;

			if(m_attackParamRecieve.m_hitShake > 0)
			{
				GameSceneManager.m_cameraShake.shake(0.1f, m_attackParamRecieve.m_hitShake);
			}
		}

		// Only positive damage grows a skill, shows a number and adds to the combo.
		if(d > 0)
		{
			// スキル成長させるの
			GameSceneManager.m_spiritManager.createSkill(1, getCenter());
			// ダメージPOP
			GameSceneManager.m_damageManager.popDamage(m_center, d, false);
			GameSceneManager.comboAdd(1);
		}
	}

	public override void ea_ATTACK_02()
	{
		switch(m_eaPhase)
		{
		case 0:
			m_animator.Play("attack_02", 0, 0f);

			m_eaPhase++;
			break;
		case 1:
			if(checkIdleMotion())
			{
				m_eaShitNext = true;
			}
			else if(checkAnimEnd())
			{
				m_animator.Play("attack_02_02", 0, 0f);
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
}
