/*
 * Rabbit enemy: slow affects only vertical movement, and shot 2 plays its animation, then creeps
 * forward at 0.3 of its speed until idle.
 */
using UnityEngine;

public class EnemyRabbit : EnemyBaseEa
{
	public EnemyRabbit() : base()
	{
	}

	public override void execMoveSlow()
	{
		if(m_time_slow > 0)
		{
			m_time_slow		-= m_deltatime;
			m_move.y	/= 1.5f;
		}
	}

	public override void ea_SHOT_02()
	{
		switch(m_eaPhase)
		{
		case 0:
			m_animator.Play("shot_01", 0, 0f);
			m_eaPhase++;
			break;
		case 1:
			m_move.x = m_speed * m_scale.x * 0.3f;

			if(checkIdleMotion())
			{
				m_eaShitNext = true;
			}
			break;
		default:
			break;
		}
	}
}
