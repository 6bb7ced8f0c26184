/*
 * Runs a stage selection screen as a phase state machine that Update advances once per frame. open
 * runs from both Start and OnEnable: it caches the animator controllers, plays the intro and
 * resets phase and selection. Update then waits for animations to end and reads pad triggers. The
 * input moves a selection frame across four stages, switches among five areas, confirms a stage or
 * closes the screen. Phases group into opening (0–2), area switching (10–12), confirming (20) and
 * closing (50–52); a phase with no matching case leaves Update doing nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ステージ選択UI
/// </summary>
public class StageSelectUI : MonoBehaviour
{
	// ステージテーブル
	[SerializeField]
	protected GameObject m_ssTable;

	// ステージビュー
	[SerializeField]
	protected GameObject m_ssView;

	[SerializeField]
	protected GameObject m_ssOptionB;

	// フレーム
	[SerializeField]
	protected GameObject m_ssSaizo;

	// エリア画像
	[SerializeField]
	protected Image m_ssAreaImage;

	// エリア名テキスト
	[SerializeField]
	protected Text m_ssAreaText;

	// エリアイメージリスト
	[SerializeField]
	protected List<Sprite> m_areaImageList;

	// フレームのトランスフォーム
	private Transform m_ssSaizoTransform;

	// アニメーションコントローラ
	private MyAnimatorController m_anim;
	private MyAnimatorController m_ssTableAnim;
	private MyAnimatorController m_ssViewAnim;
	private MyAnimatorController m_ssOptionBAnim;
	private MyAnimatorController m_ssSaizoAnim;

	// 変数
	protected int m_phase;
	/// <summary>
	/// m_select is a stage index from 0 to 3 and m_area an area index from 0 to 4; open resets only
	/// m_select, so reopening keeps the last area.
	/// </summary>
	protected int m_select;
	protected int m_area;

	/// <summary>
	/// スタート
	/// </summary>
	private void Start()
	{
		open();
	}

	/// <summary>
	/// アップデート
	/// </summary>
	private void Update()
	{
		switch (m_phase)
		{
			case 0:
				// Phase 0 is reached after open and after each area switch, so the image and label
				// are refilled here for the current m_area; the label number is m_area + 1.
				if (m_anim.checkAnimEnd() == true)
				{
					m_ssTable.SetActive(true);
					m_ssView.SetActive(true);

					m_ssAreaImage.sprite = m_areaImageList[m_area];
					m_ssAreaText.text = "エリア" + (m_area + 1);

					m_ssViewAnim.play("StageView_Open");
					// The view animator has to be re-enabled here because open and phase 11 leave
					// it disabled.
					m_ssViewAnim.getAnimator().enabled = true;
					m_ssTableAnim.play("StageTable_Open");

					m_phase++;
				}
				break;

			case 1:
				if (m_ssViewAnim.checkAnimEnd() == true
					&& m_ssTableAnim.checkAnimEnd() == true)
				{
					// The selection frame appears only once both panels have finished opening.
					saizoMove();

					m_phase++;

					CommonSystem.guidance(1);
				}
				break;

			case 2:// 入力
				if (Talvenor.StPadController.getTrigger(Talvenor.StPadController.KEY.LEFT) == true)
				{
					// Adding 4 before the modulo keeps the index non-negative, so LEFT from stage
					// 0 wraps to 3.
					m_select = (m_select - 1 + 4) % 4;

					saizoMove();
				}
				else if (Talvenor.StPadController.getTrigger(Talvenor.StPadController.KEY.RIGHT) == true)
				{
					m_select = (m_select + 1) % 4;

					saizoMove();
				}
				else if (Talvenor.StPadController.getTrigger(Talvenor.StPadController.KEY.X) == true)
				{
					m_phase = 50;
				}
				else if (Talvenor.StPadController.getTrigger(Talvenor.StPadController.KEY.Y) == true)
				{
					// Y and B move to phase 3, which has no case, so input stops while the scene
					// changes.
					CommonSystem.changeScene("SkillTreeScene", true);

					m_phase++;
				}
				else if (Talvenor.StPadController.getTrigger(Talvenor.StPadController.KEY.B) == true)
				{
					CommonSystem.changeScene("TitleScene", true);

					m_phase++;
				}
				else if (Talvenor.StPadController.getTrigger(Talvenor.StPadController.KEY.A) == true)
				{
					// A is ignored on stages that are not available, leaving the phase at 2.
					if (checkDevImplementedStage() == true)
					{
						m_phase = 20;
					}
				}
				else if (Talvenor.StPadController.getTrigger(Talvenor.StPadController.KEY.L) == true)
				{
					m_phase = 10;

					// Areas wrap over five, so L from area 0 gives 4; m_select is left unchanged.
					m_area = (m_area - 1 + 5) % 5;
				}
				else if (Talvenor.StPadController.getTrigger(Talvenor.StPadController.KEY.R) == true)
				{
					m_phase = 10;

					m_area = (m_area + 1) % 5;
				}
				break;

			case 10:
				m_ssSaizo.SetActive(false);

				m_ssViewAnim.play("StageView_Close");
				m_ssTableAnim.play("StageTable_Close");

				m_phase++;
				break;

			case 11:
				if (m_ssViewAnim.checkAnimEnd() == true
					&& m_ssTableAnim.checkAnimEnd() == true)
				{
					// Disabling the animator holds the view at its closed pose until phase 0
					// enables it again.
					m_ssViewAnim.getAnimator().enabled = false;

					m_phase++;
				}
				break;

			case 12:
				// Phase 0 then waits on m_anim, which has not been replayed since open, and
				// reopens the panels for the new area.
				m_phase = 0;
				break;

			// 決定した場合
			case 20:
				// Both IDs are 1-based; for example, area 2 and stage 3 become AREA_ID 3 and
				// STAGE_ID 4.
				GameSceneManager.AREA_ID = m_area + 1;
				GameSceneManager.STAGE_ID = m_select + 1;

				m_ssSaizoAnim.play("decide_01");

				CommonSystem.changeScene("ActionScene", true);

				// Phase 21 has no case, so the screen idles while the scene loads.
				m_phase++;
				break;

			// 戻る
			case 50:
				CommonSystem.guidance(-1);

				m_ssSaizo.SetActive(false);

				m_ssViewAnim.play("StageView_Close");
				m_ssTableAnim.play("StageTable_Close");

				m_phase++;
				break;

			case 51:
				if (m_ssViewAnim.checkAnimEnd() == true
					&& m_ssTableAnim.checkAnimEnd() == true)
				{
					m_ssViewAnim.getAnimator().enabled = false;
					m_anim.play("StageSelect_Out");

					m_phase++;
				}
				break;

			case 52:
				if (m_anim.checkAnimEnd() == true)
				{
					// The object deactivates itself after handing control back, and OnEnable runs
					// open again the next time it is shown.
					MenuSceneManager.shiftMenuOption();

					gameObject.SetActive(false);

					m_phase++;
				}
				break;
		}
	}

	private void OnEnable()
	{
		open();
	}

	/// <summary>
	/// オープン
	/// </summary>
	public void open()
	{
		// A null m_anim marks that the components are not cached yet, so the lookups run only
		// once.
		if (m_anim == null)
		{
			m_anim = GetComponent<MyAnimatorController>();
			m_ssTableAnim = m_ssTable.GetComponent<MyAnimatorController>();
			m_ssViewAnim = m_ssView.GetComponent<MyAnimatorController>();
			m_ssSaizoTransform = m_ssSaizo.transform;
			m_ssSaizoAnim = m_ssSaizoTransform.GetChild(0).GetComponent<MyAnimatorController>();
		}

		gameObject.SetActive(true);

		m_anim.play("StageSelect_In");

		m_ssTable.SetActive(false);
		m_ssView.SetActive(true);
		m_ssSaizo.SetActive(false);

		// Playing at time 0 and updating by zero applies the first frame of the open animation;
		// disabling the animator then freezes the view at that frame until phase 0.
		m_ssViewAnim.getAnimator().Play("StageView_Open", 0, 0.0f);
		m_ssViewAnim.getAnimator().Update(0.0f);
		m_ssViewAnim.getAnimator().enabled = false;

		m_phase = 0;
		m_select = 0;
	}

	/// <summary>
	/// 選択フレーム移動
	/// </summary>
	private void saizoMove()
	{
		// x is -576 + 384 × m_select, giving -576, -192, 192 and 576 for stages 0 to 3; y stays at
		// -128.
		m_ssSaizoTransform.localPosition = new Vector3(-576.0f + (384 * m_select), -128.0f, 0.0f);

		m_ssSaizo.SetActive(true);
		m_ssSaizoAnim.play("select_01");
	}

	/// <summary>
	/// 現在選択しているステージが実装済みかどうかの確認
	/// </summary>
	public bool checkDevImplementedStage()
	{
		// Areas 0 and 1 allow every stage. Area 2 blocks stages 0–2, area 3 blocks 0–1 and area 4
		// blocks 0–2; any other combination returns true.
		bool isOk = true;

		// ステージ開発状況
		// 実装済み
		if (m_area == 0)
		{
			// do nothing
		}
		// 実装済み
		else if (m_area == 1)
		{
			// do nothing
		}
		else if (m_area == 2)
		{
			switch (m_select)
			{
				case 0:
				case 1:
				case 2:
					isOk = false;
					break;
			}
		}
		else if (m_area == 3)
		{
			switch (m_select)
			{
				case 0:
				case 1:
					isOk = false;
					break;
			}
		}
		else if (m_area == 4)
		{
			switch (m_select)
			{
				case 0:
				case 1:
				case 2:
					isOk = false;
					break;
			}
		}

		return isOk;
	}
}
