/*
 * Shows or hides a stage point and its outgoing line from save flags, and colours the point to
 * mark selection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SSelectMapPoint : MonoBehaviour {

	[SerializeField]
	Image		m_imagePoint;

	[SerializeField]
	Image		m_imageNextLine;

	[SerializeField]
	List<int>	m_pointOpenFlagList;

	[SerializeField]
	List<int>	m_lineOpenFlagList;

	// ============================================================== //
	//
	// 独自関数
	//
	// ============================================================== //

	public void	setup() {
		bool point = false;
		bool line = false;
		// Each image stays shown if any listed flag is above zero; an empty point list counts as
		// open, while an empty line list hides the line.
		for( int i = 0; i < m_pointOpenFlagList.Count; i++ ) {
			if( LocalSaveManager.getFlag( m_pointOpenFlagList[i] ) > 0 ) {
				point = true;
				break;
			}
		}
		for( int i = 0; i < m_lineOpenFlagList.Count; i++ ) {
			if( LocalSaveManager.getFlag( m_lineOpenFlagList[i] ) > 0 ) {
				line = true;
				break;
			}
		}
		if( m_pointOpenFlagList.Count == 0 ) {
			point = true;
		}
		if( !point ) {
			m_imagePoint.enabled = false;
		}
		if( !line ) {
			m_imageNextLine.enabled = false;
		}
	}

	/// <summary>
	/// Selected points turn red, all others black.
	/// </summary>
	public void	select( bool flag ) {
		if( flag ) {
			m_imagePoint.color = Color.red;
		}
		else {
			m_imagePoint.color = Color.black;
		}
	}
}
