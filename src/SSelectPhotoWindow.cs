/*
 * Shows the selected stage's photo in a window. Its open and close animations play only when the
 * state actually changes, and checkAnimEnd reports when the current animation has run once
 * through.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SSelectPhotoWindow : MonoBehaviour {

	[SerializeField]
	Animator			m_animator;

	/// <summary>
	/// ステージ写真
	/// </summary>
	[SerializeField]
	Image m_stagePhoto;

	/// <summary>
	/// ステージ写真リスト
	/// </summary>
	[SerializeField]
	List<Sprite>		m_stagePhotoList;

	int		m_areaID = 0;

	int		m_stageID = 0;

	enum STATE {
		CLOSE,
		OPEN,
		MAX,
	};
	/// <summary>
	/// Starts as CLOSE, the enum default, so close calls are ignored until open has run.
	/// </summary>
	STATE	m_state;

	string OPEN_ANIM = "PhotoMakimono_open";
	string CLOSE_ANIM = "PhotoMakimono_close";

	// ============================================================== //
	//
	// MonoBehaviourの継承
	//
	// ============================================================== //

	/// <summary>
	/// 初回アップデート前処理
	/// </summary>
	void Start () {
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	void Update () {
	}


	// ============================================================== //
	//
	// 独自関数
	//
	// ============================================================== //

	public void	updatePhoto( int areaID, int stageID ) {
		// Photos are listed four per area, so area 2 stage 1 uses index 9.
		m_stagePhoto.sprite = m_stagePhotoList[ areaID * 4 + stageID ];
	}

	public void open() {
		if( m_state == STATE.OPEN ) {
			return;
		}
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
		// normalizedTime reaches 1 once layer 0's current state has played through one time.
		if( m_animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1 ) {
			return true;
		}
		return false;
	}
}
