/*
 * Spins the object about any chosen mix of the X, Y and Z axes. Start gives each enabled axis a
 * random starting angle from 0 to 360, and Update then adds m_speed degrees per second to those
 * axes and writes the whole angle vector to the transform.
 */
using UnityEngine;

//---------------------------------------------------------
//ランダム回転
//---------------------------------------------------------
public class RandomRotation : MonoBehaviour
{
	//***********************************************
	// フィールド
	//***********************************************

	[SerializeField]
	private bool ROT_X;
	[SerializeField]
	private bool ROT_Y;
	[SerializeField]
	private bool ROT_Z;
	[SerializeField]
	private float m_speed;

	private Transform m_transform;
	/// <summary>
	/// Holds the accumulated Euler angles. Disabled axes stay at 0, and enabled axes keep growing
	/// past 360 without wrapping.
	/// </summary>
	private Vector3 m_rotate = new Vector3();

	//***********************************************
	// メンバ関数
	//***********************************************

	//----------------------------------------
	// 開始
	//----------------------------------------
	private void Start()
	{
		m_transform = GetComponent<Transform>();

		if (ROT_X)
		{
			m_rotate.x = Random.Range(0.0f, 360.0f);
		}
		if (ROT_Y)
		{
			m_rotate.y = Random.Range(0.0f, 360.0f);
		}
		if (ROT_Z)
		{
			m_rotate.z = Random.Range(0.0f, 360.0f);
		}
	}

	//----------------------------------------
	// 更新
	//----------------------------------------
	private void Update()
	{
		// Frame time comes from StTime.DELTA_TIME. For example, with m_speed at 90 each enabled
		// axis turns about 90 degrees per second.
		var d = StTime.DELTA_TIME;

		if (ROT_X)
		{
			m_rotate.x += (m_speed * d);
		}
		if (ROT_Y)
		{
			m_rotate.y += (m_speed * d);
		}
		if (ROT_Z)
		{
			m_rotate.z += (m_speed * d);
		}
		m_transform.localEulerAngles = m_rotate;
	}
}
