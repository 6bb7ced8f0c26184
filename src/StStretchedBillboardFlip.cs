/*
 * Each time the object is enabled, sets the particle start speed to a base speed times the
 * object's world x scale. A negative x scale therefore reverses the speed. The base speed is read
 * once, on the first enable.
 */
using UnityEngine;
using Talvenor;

//----------------------------------------------------------------------
//キャラクターが回転した時にStretchedBillboardにつけると、絵を反対にしてくれる
//----------------------------------------------------------------------
public class StStretchedBillboardFlip : MonoBehaviour
{
	//***********************************************
	// フィールド
	//***********************************************

	private Transform m_transform;
	private ParticleSystem m_ps;
	private float m_startSpeed;

	//***********************************************
	// メンバ関数
	//***********************************************

	//----------------------------------------
	// 有効になった時
	//----------------------------------------
	private void OnEnable()
	{
		if (m_ps == null)
		{
			m_transform = GetComponent<Transform>();
			m_ps = GetComponent<ParticleSystem>();
			// The module is a handle, so setting a value through this local copy changes the
			// particle system itself.
			ParticleSystem.MainModule pm = m_ps.main;
			m_startSpeed = pm.startSpeedMultiplier;
		}
		ParticleSystem.MainModule pms = m_ps.main;
		// For example, a base of 5 with a world x scale of -1 gives -5.
		pms.startSpeedMultiplier = m_startSpeed * m_transform.lossyScale.x;

	}
}
