/*
 * Moves and animates the stage select cursor. movePosition starts a timed slide that Update
 * advances until it snaps onto the target. setPosition jumps at once. indicate shows or hides the
 * animator's object and plays the effect when visibility changes.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ステージセレクトのカーソルクラス
/// </summary>
public class SSelectCursor : MonoBehaviour {
	RectTransform	m_rt;

	[SerializeField]
	Animator		m_animator;

	/// <summary>
	/// エフェクト
	/// </summary>
	[SerializeField]
	SSelectPEffect	m_effect;

	/// <summary>
	/// Last flag passed to indicate, so the effect plays only when the shown state actually flips.
	/// </summary>
	bool			m_keepIndicate;

	/// <summary>
	/// フェイズ
	/// </summary>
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

	/// <summary>
	/// 移動量
	/// </summary>
	Vector3	m_moveVec = default(Vector3);

	/// <summary>
	/// 目標
	/// </summary>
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
				// m_moveVec times 1/t per second covers the whole offset in t seconds; e.g. offset
				// (200,0) with t=0.5 moves 400 units per second.
				m_rt.localPosition += m_moveVec * m_moveTime * delta;
				m_moveTimeCount += delta;
				if( m_moveTimeCount >= m_time ) {
					// Snapping to the target removes any overshoot from the last step and clears
					// the mirrored scale.
					m_rt.localPosition = m_moveAim;
					m_rt.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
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

	public void	indicate( bool flag ) {
		m_animator.gameObject.SetActive( flag );
		if( flag ) {
			m_animator.Play( "idle_01", 0, 0.0f );
		}
		if( m_keepIndicate != flag ) {
			// The effect is placed 132 units below the cursor in world space before it plays.
			m_effect.transform.position = transform.position + new Vector3( 0.0f, -132f, 0.0f );
			m_effect.play();
		}
		m_keepIndicate = flag;
	}

	/// <summary>
	/// Ids other than 0 and 1 leave the current animation unchanged.
	/// </summary>
	public void	changeAnim( int id ) {
		switch( id ) {
			case 0:
				m_animator.Play( "idle_01",	0, 0.0f );
				break;
			case 1:
				m_animator.Play( "run_01",	0, 0.0f );
				break;
		}
	}

	/// <summary>
	/// 位置の設定
	/// </summary>
	/// <param name="pos">位置</param>
	public void	setPosition( Vector3 pos ) {
		if( m_rt == null ) {
			m_rt = GetComponent<RectTransform>();
		}

		m_rt.localPosition = pos;
		m_rt.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		m_phase = 0;
	}

	/// <summary>
	/// 位置のセット
	/// </summary>
	/// <param name="pos">渡す位置</param>
	/// <param name="t">移動にかかるまで秒数</param>
	public void	movePosition( Vector3 pos, int areaDir, float t ) {
		// A negative areaDir mirrors the cursor horizontally, so it faces the other way while
		// moving.
		if( areaDir >= 0 ) {
			m_rt.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		}
		else {
			m_rt.localScale = new Vector3( -1.0f, 1.0f, 1.0f );
		}
		m_moveAim = pos;
		// Only x and y are compared; when they match, the vector is zeroed so the cursor waits in
		// place until the timer ends.
		if( m_rt.localPosition.x != pos.x || m_rt.localPosition.y != pos.y  ) {
			m_moveVec = m_moveAim - m_rt.localPosition;
		}
		else {
			m_moveVec = default(Vector3);
		}
		m_time = t;
		m_moveTime = 1.0f / t;
		m_moveTimeCount = 0.0f;
		m_phase = 10;
	}
}
