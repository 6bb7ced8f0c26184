/*
 * Plays a particle burst and deactivates its own object once m_liveTime seconds have passed.
 */
using UnityEngine;

public class SSelectPEffect : MonoBehaviour {

	[SerializeField]
	float	m_liveTime = 1.0f;

	/// <summary>
	/// Reset to zero by play, so each burst gets the full lifetime.
	/// </summary>
	float	m_liveTimeCount;

	ParticleSystem m_ps;

	// ============================================================== //
	//
	// MonoBehaviourの継承
	//
	// ============================================================== //


	/// <summary>
	/// 更新
	/// </summary>
	void Update () {
		m_liveTimeCount += StTime.DELTA_TIME;
		if( m_liveTimeCount >= m_liveTime ) {
			this.gameObject.SetActive( false );
		}
	}

	public void	play() {
		if( m_ps == null ) {
			m_ps = GetComponent<ParticleSystem>();
		}
		this.gameObject.SetActive( true );
		// Simulating zero time with restart resets the particle system, so each play starts from
		// the beginning.
		m_ps.Simulate( 0.0f, true, true );
		m_ps.Play();
		m_liveTimeCount = 0.0f;
	}
}
