/*
 * Flying enemy that bobs vertically: stateNormal drives its y speed as a triangle wave, and
 * ea_SHOT_01 fires shot 0.
 */
using UnityEngine;

public class EnemyMusasabi : EnemyBaseEa
{
	////////////////////////
	// 	パラメータ
	////////////////////////
	public int				m_phaseAmplitude;
	public float			m_amplitudeSpeed;

	public EnemyMusasabi() : base()
	{
	}

	public override void resetParam()
	{
		base.resetParam();

		m_phaseAmplitude	= 0;
		m_amplitudeSpeed	= 0;
	}

	public override void stateNormal()
	{
		float gravity = m_gravity;
		m_move.x = 0;

		if (m_isGround && !m_isGroundRay)
		{
			m_move.y = 0;
		}
		m_move.z = 0;

		// The y speed ramps at 4 per second between about -2 and 2, so each swing takes about one
		// second and a full bob about two.
		switch(m_phaseAmplitude)
		{
		case 0:
			m_amplitudeSpeed += 4.0f * m_deltatime;
			if(m_amplitudeSpeed > 2.0f)
			{
				m_phaseAmplitude++;
			}
			break;
		case 1:
			m_amplitudeSpeed -= 4.0f * m_deltatime;
			if(m_amplitudeSpeed < -2.0f)
			{
				m_phaseAmplitude = 0;
			}
			break;
		default:
			break;
		}
		m_move.y = m_amplitudeSpeed;

		if(m_time_stop > 0)
		{
			m_time_stop -= m_deltatime;
			m_move.x = 0;
			m_move.y = 0;
		}

		if(m_time_slow > 0)
		{
			m_time_slow -= m_deltatime;
			m_move.x /= 3.0f;
			// x is already 0 here, so slow only divides the vertical bob by 1.5.
			m_move.y /= 1.5f;
		}

		transform.localScale = m_scale;
	}


	////////////////////////
	// 	制御
	////////////////////////
	public override void ea_SHOT_01()
	{
		// Shoots only while flying or grounded.
		if(!m_flying && !m_isGround)
		{
			return;
		}

		switch(m_eaPhase)
		{
		case 0:
			m_charaEvent.shot(0);

			m_eaShitNext = true;
			break;
		default:
			break;
		}
	}
}
