/*
 * Shows one difficulty's three missions, rewards and clear marks, plus the stage's time, combo,
 * kill and spirit records, on a scroll that animates open and closed. The stage comes from
 * setAreaStageID and is read only when open refreshes the texts. open and close ignore repeated
 * calls through m_state, and Update hides the scroll once the close clip has played through.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ステージセレクトの記録ウィンドウ（難易度ごとのミッションと記録）
/// </summary>
public class SSelectRecordWindow : MonoBehaviour {

	[SerializeField]
	Animator			m_animator;

	/// <summary>
	/// 巻物の中身
	/// </summary>
	[SerializeField]
	GameObject			m_scroll;

	/// <summary>
	/// このウィンドウの難易度
	/// </summary>
	[SerializeField]
	int					m_dif;

	/// <summary>
	/// ミッション内容・報酬・達成マーク（３つずつ）
	/// </summary>
	[SerializeField]
	List<Text>			m_missionText;

	[SerializeField]
	List<Text>			m_rewardText;

	[SerializeField]
	List<Image>			m_missionClear;

	/// <summary>
	/// 記録  タイム・コンボ・撃破数・光の精霊
	/// </summary>
	[SerializeField]
	Text				m_timeText;

	[SerializeField]
	Text				m_comboText;

	[SerializeField]
	Text				m_killText;

	[SerializeField]
	Text				m_spiritText;

	int		m_areaID = 1;

	int		m_stageID = 1;

	enum STATE {
		CLOSE,
		OPEN,
		MAX,
	};
	/// <summary>
	/// Defaults to CLOSE, so a first close does nothing and a first open always runs.
	/// </summary>
	STATE	m_state;

	string OPEN_ANIM = "RecordMakimono_open";
	string CLOSE_ANIM = "RecordMakimono_close";

	// ============================================================== //
	//
	// MonoBehaviourの継承
	//
	// ============================================================== //

	/// <summary>
	/// 更新
	/// </summary>
	void Update () {
		// 閉じ終わった巻物は隠す
		if( m_state == STATE.CLOSE && checkAnimEnd() ) {
			m_scroll.SetActive( false );
		}
	}


	// ============================================================== //
	//
	// 独自関数
	//
	// ============================================================== //

	public void	setAreaStageID( int areaID, int stageID ) {
		m_areaID = areaID;
		m_stageID = stageID;
	}

	public void	updateMissionRecord() {
		// The loop follows m_missionText, so m_rewardText and m_missionClear need at least as many
		// entries or indexing throws.
		for( int i = 0; i < m_missionText.Count; i++ ) {
			m_missionText[i].text = DatabaseManager.getMissionDetail( m_areaID, m_stageID, m_dif, i );
			m_rewardText[i].text = DatabaseManager.getMissionRewardStr( m_areaID, m_stageID, m_dif, i );
			// Any saved flag above zero counts as cleared.
			m_missionClear[i].enabled = LocalSaveManager.getFlagMission( m_areaID, m_stageID, m_dif, i ) > 0;
		}
		int time = LocalSaveManager.getRacordTime( m_areaID, m_stageID, m_dif );
		// The record is split by 60 into minutes and two-digit seconds, e.g. 125 gives 2:05;
		// minutes are neither padded nor capped, so 3600 gives 60:00.
		m_timeText.text = ( time / 60 ).ToString() + ":" + ( time % 60 ).ToString( "00" );
		m_comboText.text = LocalSaveManager.getRacordCombo( m_areaID, m_stageID, m_dif ).ToString();
		m_killText.text = LocalSaveManager.getRacordKill( m_areaID, m_stageID, m_dif ).ToString();
		m_spiritText.text = LocalSaveManager.getRacordSpirit( m_areaID, m_stageID, m_dif ).ToString();
	}

	public void open() {
		if( m_state == STATE.OPEN ) {
			return;
		}
		updateMissionRecord();
		m_scroll.SetActive( true );
		m_animator.Play( OPEN_ANIM, 0, 0.0f );
		m_state = STATE.OPEN;
	}

	public void close() {
		if( m_state == STATE.CLOSE ) {
			return;
		}
		m_animator.Play( CLOSE_ANIM, 0, 0.0f );
		m_state = STATE.CLOSE;
	}

	public bool	checkAnimEnd() {
		// A normalizedTime of 1 or more means the clip now on layer 0 has played through once,
		// whichever state that is.
		if( m_animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1 ) {
			return true;
		}
		return false;
	}
}
