/*
 * Scrolls the stage map between fixed area offsets and highlights the selected stage point.
 * startup places the map at an area and refreshes every point. changeArea starts a one-second
 * slide that Update finishes by snapping to the new area. checkAnimEnd reports true once no slide
 * is running.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SSelectMap : MonoBehaviour {
	[SerializeField]
	List<SSelectMapPoint>	m_pointList;

	int	m_areaID	= 0;

	int	m_stageID	= 0;

	/// <summary>
	/// 移動先エリアID
	/// </summary>
	int	m_areaID_next	= 0;

	int	m_phase		= 0;

	float m_moveTimeCount = 0.0f;

	RectTransform	m_rt;

	/// <summary>
	/// Map offset for each area index; startup, changeArea and Update index this directly.
	/// </summary>
	readonly Vector2[]	AREA_START_POS	= new Vector2[] {	new Vector2( 0f,	-390f ),
															new Vector2( -1300f,	-390f ),
															new Vector2( -2600f,	-390f ),
															new Vector2( -3900f,	-390f ),
															new Vector2( -5200f,	-390f ),};

	Vector3 m_moveVec = default(Vector3);
	float m_moveTime = 1.0f;


	// ============================================================== //
	//
	// MonoBehaviourの継承
	//
	// ============================================================== //

	/// <summary>
	/// 初回アップデート前処理
	/// </summary>
	void Start () {
		m_rt = GetComponent<RectTransform>();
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
				// m_moveVec already holds the per-second velocity, since changeArea divided it by
				// m_moveTime.
				m_rt.localPosition += m_moveVec * delta;
				m_moveTimeCount += delta;
				if( m_moveTimeCount >= m_moveTime ) {
					// The area id is committed only when the slide ends, so changeArea measures
					// from the old area's offset until then.
					m_areaID = m_areaID_next;
					m_rt.localPosition = AREA_START_POS[m_areaID];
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

	public void	startup( int areaID ) {
		m_rt = GetComponent<RectTransform>();
		m_areaID = areaID;
		m_rt.localPosition = AREA_START_POS[m_areaID];
		for( int i = 0; i < m_pointList.Count; i++ ) {
			m_pointList[i].setup();
		}
	}
	public void	changeArea( int id ) {
		m_areaID_next = id;
		if( m_areaID == m_areaID_next ) {
			return;
		}
		m_moveVec = ( AREA_START_POS[m_areaID_next] - AREA_START_POS[m_areaID] );
		m_moveVec /= m_moveTime;
		m_moveTimeCount = 0.0f;
		m_phase = 10;
	}

	public void	changeStage( int id ) {
		for( int i = 0; i < m_pointList.Count; i++ ) {
			m_pointList[i].select( false );
		}

		if( id < 0 ) {
			return;
		}

		// Points are stored four per area, so area 1 stage 2 selects index 6; a negative id only
		// clears every highlight.
		m_pointList[ m_areaID * 4 + id ].select( true );
	}

	public bool	checkAnimEnd() {
		if( m_phase != 0 ) {
			return false;
		}
		return true;
	}
}
