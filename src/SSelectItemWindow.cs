/*
 * Shows one stage's scroll and letter counts from DatabaseManager as "remain/all" text. setStage
 * stores the stage and redraws only when asked. open redraws every time before showing, so the
 * counts are current whenever the window appears.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ステージセレクトのアイテムウィンドウ（ステージ内の巻物と手紙）
/// </summary>
public class SSelectItemWindow : MonoBehaviour {

	/// <summary>
	/// 巻物・手紙の数  残り/全部
	/// </summary>
	[SerializeField]
	Text	m_makimonoText;

	[SerializeField]
	Text	m_letterText;

	/// <summary>
	/// Both ids start at 1, so opening before any setStage shows area 1, stage 1.
	/// </summary>
	int		m_areaID = 1;

	int		m_stageID = 1;

	// ============================================================== //
	//
	// 独自関数
	//
	// ============================================================== //

	public void	setStage( int areaID, int stageID, bool update ) {
		m_areaID = areaID;
		m_stageID = stageID;
		if( update ) {
			updateItem();
		}
	}

	void	updateItem() {
		m_makimonoText.text = DatabaseManager.getStageMakimonoRemain( m_areaID, m_stageID ).ToString() + "/" + DatabaseManager.getStageMakimonoAll( m_areaID, m_stageID ).ToString();
		m_letterText.text = DatabaseManager.getStageLetterRemain( m_areaID, m_stageID ).ToString() + "/" + DatabaseManager.getStageLetterAll( m_areaID, m_stageID ).ToString();
	}

	public void open() {
		updateItem();
		this.gameObject.SetActive( true );
	}

	public void close() {
		this.gameObject.SetActive( false );
	}
}
