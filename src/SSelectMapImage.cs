/*
 * Pans the map image so a chosen area's point comes into view. setArea jumps there at once.
 * moveArea starts a slide of t seconds that Update advances and then snaps to the exact point.
 */
using UnityEngine;

public class SSelectMapImage : MonoBehaviour {

	readonly Vector3[] AREA_POINT    = new Vector3[] {	new Vector3(1240f,	-800f,	0.0f),
														new Vector3(586f,	178f,	0.0f),
														new Vector3(-272f,	546f,	0.0f),
														new Vector3(-400f,	-300f,	0.0f),
														new Vector3(-800f,	-1070f,	0.0f),
													};

	int		m_areaID = 0;

	int		m_phase		= 0;

	/// <summary>
	/// 移動時間
	/// </summary>
	float	m_time;

	/// <summary>
	/// 移動時間
	/// </summary>
	float	m_moveTime;

	/// <summary>
	/// 移動時間カウント
	/// </summary>
	float	m_moveTimeCount;

	RectTransform m_rt;

	Vector3	m_moveVec = default(Vector3);
	Vector3	m_moveAim = default(Vector3);

	// ============================================================== //
	//
	// MonoBehaviourの継承
	//
	// ============================================================== //

	/// <summary>
	/// 初回アップデート前処理
	/// </summary>
	void Start () {
		if( m_rt == null ) {
			m_rt = GetComponent<RectTransform>();
		}
	}

	/// <summary>
	/// 更新
	/// </summary>
	void Update () {
		float delta = StTime.DELTA_TIME;
		switch( m_phase ) {
			case 0:
				break;
			case 10:
				// Scaled by 1/t, so the whole offset is covered in t seconds; e.g. from area 0 to
				// 1 the offset is (-654,978), and with t=2 that is (-327,489) per second.
				m_rt.localPosition += m_moveVec * m_moveTime * delta;
				m_moveTimeCount += delta;
				if( m_moveTimeCount >= m_time ) {
					m_rt.localPosition = m_moveAim;
					m_phase = 0;
				}
				break;
		}
	}


	// ============================================================== //
	//
	// 独自関数
	//
	// ============================================================== //

	public void setArea( int id ) {
		if( m_rt == null ) {
			m_rt = GetComponent<RectTransform>();
		}
		m_areaID = id;
		m_rt.localPosition = AREA_POINT[m_areaID];
	}

	/// <summary>
	/// Reads m_rt, which setArea or Start must have filled first; a move to the current area is
	/// ignored.
	/// </summary>
	public void	moveArea( int id, float t ) {
		if( m_areaID == id  ) {
			return;
		}
		// m_areaID updates at once, so a repeated call with the same target during the slide is
		// ignored.
		m_areaID = id;
		m_moveAim = AREA_POINT[ m_areaID ];
		m_moveVec = m_moveAim - m_rt.localPosition;
		m_time = t;
		m_moveTime = 1.0f / t;
		m_moveTimeCount = 0.0f;
		m_phase = 10;
	}
}
