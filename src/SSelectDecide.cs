using UnityEngine;

/// <summary>
/// ステージセレクトの決定カーソルクラス
/// </summary>
public class SSelectDecide : MonoBehaviour {
	RectTransform m_rt;

	Animator m_animator;

	// ============================================================== //
	//
	// MonoBehaviourの継承
	//
	// ============================================================== //

	/// <summary>
	/// 初回アップデート前処理
	/// </summary>
	void Start () {
		setup();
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

	public void	setup() {
		if( m_rt == null ) {
			m_rt = GetComponent<RectTransform>();
			m_animator = GetComponent<Animator>();
		}
	}

	/// <summary>
	/// 位置の設定
	/// </summary>
	/// <param name="pos">位置</param>
	public void	setPosition( Vector3 pos ) {
		setup();
		m_rt.localPosition = pos;
	}

	/// <summary>
	/// 決定
	/// </summary>
	/// <param name="pos">位置</param>
	public void	decide( Vector3 pos ) {
		setPosition( pos );
		this.gameObject.SetActive( true );
	}

	/// <summary>
	/// アニメーション終了処理
	/// </summary>
	/// <returns>アニメの終了の確認</returns>
	public bool	checkAinmEnd() {
		setup();
		if( m_animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1 ) {
			return true;
		}
		return false;
	}
}
