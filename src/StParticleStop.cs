/*
 * Plays the particle system, children included, each time the object is enabled, and stops it
 * after m_stopTime seconds counted with StTime.DELTA_TIME. Phase 0 counts down, and phase 1 does
 * nothing until OnEnable resets it.
 */
using UnityEngine;

//---------------------------------------------------------
//一定時間で生成したパーティクルを消す
//---------------------------------------------------------
public class StParticleStop : MonoBehaviour
{
	//***********************************************
	// フィールド
	//***********************************************

	[SerializeField]
	private float m_stopTime = 1f;

	private float m_stopTimeCount;
	private int m_phase;
	private ParticleSystem m_ps;

	//***********************************************
	// メンバ関数
	//***********************************************

	//----------------------------------------
	// 更新
	//----------------------------------------
	void Update()
	{
		switch (m_phase)
		{
			case 0:
			m_stopTimeCount -= StTime.DELTA_TIME;
			if (m_stopTimeCount <= 0.0f)
			{
				// With the default stop behaviour, Unity stops emitting and also clears the
				// existing particles.
				m_ps.Stop(true);
				++m_phase;
			}
			break;
		}
	}

	//----------------------------------------
	// 有効になった時
	//----------------------------------------
	public void OnEnable()
	{
		if (m_ps == null)
		{
			m_ps = GetComponent<ParticleSystem>();
		}
		m_ps.Play(true);
		m_stopTimeCount = m_stopTime;
		m_phase = 0;
	}
}
