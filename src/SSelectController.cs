/*
 * Runs the stage-select screen as a phase-driven state machine in exec(), which is expected to be
 * called once per frame from outside. startup() loads the area, stage and difficulty from
 * GameSceneManager, which stores them 1-based, and converts them to 0-based fields. startOpen()
 * then sets phase 20 to play the opening animation. Phase 0 reads pad input, phases 10–12 switch
 * areas while waiting on window and map animations, and phases 100–101 confirm the choice and load
 * the action scene. Unlocked areas and stages come from stage-clear flags in LocalSaveManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Talvenor;

/// <summary>
/// ステージセレクトコントローラ
/// </summary>
public class SSelectController : MonoBehaviour {
	/// <summary>
	/// changeDif and setAreaStageMissionRecord index entries 0 to 2 directly, so this list must
	/// hold at least three windows.
	/// </summary>
	[SerializeField]
	List<SSelectRecordWindow> m_recordWindow;

	/// <summary>
	/// ステージ写真ウィンドウ
	/// </summary>
	[SerializeField]
	SSelectPhotoWindow m_photWindow;

	[SerializeField]
	SSelectItemWindow m_itemWindow;

	/// <summary>
	/// マップ
	/// </summary>
	[SerializeField]
	SSelectMap m_map;

	[SerializeField]
	SSelectMapImage m_mapImage;

	/// <summary>
	/// セレクトカーソル
	/// </summary>
	[SerializeField]
	SSelectCursor	m_cursorSelect;

	/// <summary>
	/// 決定カーソル
	/// </summary>
	[SerializeField]
	SSelectDecide	m_cursorDecide;

	/// <summary>
	/// 光の精霊テキスト
	/// </summary>
	[SerializeField]
	Text			m_spiritText;

	/// <summary>
	/// ステージ名
	/// </summary>
	[SerializeField]
	Text			m_stageName;

	/// <summary>
	/// 選択中のエリアID
	/// </summary>
	int	m_areaID	= 0;

	/// <summary>
	/// 選択中のステージID
	/// </summary>
	int	m_stageID	= 0;

	/// <summary>
	/// 選択中の難易度ID
	/// </summary>
	int m_dif		= 0;

	/// <summary>
	/// Holds the area shown before the latest switch, so case 10 can pass the signed area step to
	/// the cursor animation.
	/// </summary>
	int m_areaID_old = 0;

	/// <summary>
	/// フェイズ
	/// </summary>
	int		m_phase	= 0;

	/// <summary>
	/// 光の精霊数
	/// </summary>
	int		m_spiritNum		= 0;

	/// <summary>
	/// 最大解放エリア数
	/// </summary>
	int		m_areaMax	= 1;

	/// <summary>
	/// 最大解放ステージ数
	/// </summary>
	int		m_stageMax	= 1;

	/// <summary>
	/// テストid
	/// </summary>
	int		testid	= 0;
	int		testid2	= 0;

	/// <summary>
	/// 開発用開放ステージ
	/// </summary>
	[SerializeField]
	List<int>	DEV_STAGE_OPEN;

	/// <summary>
	/// Cursor positions for the stage slots, spaced 220 apart on x and indexed by m_stageID.
	/// setupMaxStage caps the stage count at 4, so the fifth entry is never reached.
	/// </summary>
	readonly Vector3[] STAGE_POS    = new Vector3[] {   new Vector3(0f,		-256f,	0.0f),
														new Vector3(220f,	-256f,	0.0f),
														new Vector3(440f,	-256f,	0.0f),
														new Vector3(660f,	-256f,	0.0f),
														new Vector3(880f,	-256f,	0.0f),
													};

	// ============================================================== //
	//
	// MonoBehaviourの継承
	//
	// ============================================================== //

	/// <summary>
	/// 初回アップデート前処理
	/// </summary>
	void Start () {
		// Pads the count to seven digits, so 42 is shown as "0000042".
		m_spiritNum = LocalSaveManager.getSpirit();
		m_spiritText.text = m_spiritNum.ToString("0000000");

		// An area opens when stage 4 of the area before it is cleared. The highest area is tested
		// first and the default is 1. If area 3 stage 4 is cleared, m_areaMax becomes 4.
		if( LocalSaveManager.getFlagStageClear( 4, 4, -1 ) > 0 ) {
			m_areaMax = 5;
		}
		else if( LocalSaveManager.getFlagStageClear( 3, 4, -1 ) > 0 ) {
			m_areaMax = 4;
		}
		else if( LocalSaveManager.getFlagStageClear( 2, 4, -1 ) > 0 ) {
			m_areaMax = 3;
		}
		else if( LocalSaveManager.getFlagStageClear( 1, 4, -1 ) > 0 ) {
			m_areaMax = 2;
		}

		// m_areaID is still 0 here, so this counts stages for the first area until startup() or
		// changeArea runs it again.
		setupMaxStage();
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	void Update () {
		// Polls every frame so the text follows spirit changes made elsewhere, and formats again
		// only when the value differs.
		if( m_spiritNum != LocalSaveManager.getSpirit() ) {
			m_spiritNum = LocalSaveManager.getSpirit();
			m_spiritText.text = m_spiritNum.ToString("0000000");
		}
	}


	// ============================================================== //
	//
	// 独自メソッド
	//
	// ============================================================== //

	public void	exec() {
		switch( m_phase ) {
			case 0:
				// セレクト操作
				if( m_stageMax > 1 && StPadController.getRepeat(StPadController.KEY.RIGHT) ) {
					// Wraps forward. With m_stageMax 3, stage 2 goes to 0.
					m_stageID = ( m_stageID + 1 ) % m_stageMax;
					changeStage( m_stageID );
					StSoundManager.playSe( 5 );
				}
				else if( m_stageMax > 1 && StPadController.getRepeat(StPadController.KEY.LEFT) ) {
					// Adding m_stageMax keeps the value non-negative before the modulo. With
					// m_stageMax 3, stage 0 goes to (0+3-1)%3 = 2.
					m_stageID = ( m_stageID + m_stageMax - 1 ) % m_stageMax;
					changeStage( m_stageID );
					StSoundManager.playSe( 5 );
				}
				else if( m_areaMax > 1 && StPadController.getTrigger(StPadController.KEY.L) ) {
					// The area ID changes at once, but all redrawing waits until case 10 on the
					// next call.
					m_areaID = ( m_areaID + m_areaMax - 1 ) % m_areaMax;
					m_phase = 10;
				}
				else if( m_areaMax > 1 && StPadController.getTrigger(StPadController.KEY.R) ) {
					m_areaID = ( m_areaID + 1 ) % m_areaMax;
					m_phase = 10;
				}
				// 難易度変更
				else if( StPadController.getTrigger(StPadController.KEY.ZL) ) {		// 簡単へ
					// Difficulty cycles through 0 to 2. Value 3 in changeDif only hides the
					// windows.
					m_dif = ( m_dif + 3 - 1 ) % 3;
					changeDif( m_dif );
				}
				else if( StPadController.getTrigger(StPadController.KEY.ZR) ) {		// 難しいへ
					m_dif = ( m_dif + 1 ) % 3;
					changeDif( m_dif );
				}
				// プレイボタン
				else if( StPadController.getTrigger(StPadController.KEY.A) ) {
					m_phase = 100;
					StSoundManager.playSe( 1 );
				}
				// バックボタン
				else if( StPadController.getTrigger(StPadController.KEY.B) ) {
					// Phase 200 has no case, so exec does nothing more while the scene changes.
					CommonSystem.changeScene( "TitleScene", true );
					m_phase = 200;
					StSoundManager.playSe( 2 );
				}
				// 操作説明
				else if( StPadController.getTrigger(StPadController.KEY.Y) ) {
					// Flag 801 makes the first Y press open the tutorial. Later presses go
					// straight to the skill tree.
					if( LocalSaveManager.getFlag( 801 ) == 0 ) {
						LocalSaveManager.setFlag( 801, 1 );
						TutorialSceneManager.TUTORIAL_EVENT_ID = 11;
						CommonSystem.changeScene( "TutorialScene", true );
					}
					else {
						CommonSystem.changeScene( "SkillTreeScene", true );
					}
					m_phase = 200;
					// Writes the selection back 1-based, so startup() restores it when this screen
					// is entered again.
					GameSceneManager.AREA_ID = m_areaID + 1;
					GameSceneManager.STAGE_ID = m_stageID + 1;
					GameSceneManager.DIFFICULT = m_dif;
					StSoundManager.playSe( 1 );
				}
				// 休憩所
				else if( StPadController.getTrigger(StPadController.KEY.X) ) {
					CommonSystem.changeScene( "RoomScene", true );
					m_phase = 200;
					GameSceneManager.AREA_ID = m_areaID + 1;
					GameSceneManager.STAGE_ID = m_stageID + 1;
					GameSceneManager.DIFFICULT = m_dif;
					StSoundManager.playSe( 1 );
				}
				break;

			// エリア表示の切り替え
			case 10:
				// Runs for one call only: it starts the map and cursor animations, resets to the
				// first stage and closes every window.
				m_mapImage.moveArea( m_areaID, 1.0f );
				m_cursorSelect.changeAnim( 1 );
				// Passes the signed area step. With m_areaMax 3, pressing L from area 0 gives area
				// 2, so the step is +2.
				m_cursorSelect.movePosition( STAGE_POS[0], m_areaID - m_areaID_old, 1.0f );
				m_areaID_old = m_areaID;
				// Must be reset before changeArea, which sends m_stageID to the windows.
				m_stageID = 0;
				m_itemWindow.close();
				updateStageName( -1, 0 );
				changeArea( m_areaID );
				changeDif( 3 );
				m_phase++;
				break;

			case 11:
				// Waits until the close animations finish, then reopens the windows for the stored
				// difficulty with the new photo.
				if( checkAnimEndMakimono() ) {
					changeDif( m_dif );
					m_photWindow.updatePhoto( m_areaID, m_stageID );
					m_itemWindow.open();
					m_phase++;
				}
				break;

			case 12:
				// Returns to input only after both the windows and the map have finished
				// animating.
				if( checkAnimEndMakimono() && checkAnimEndMap() ) {
					m_cursorSelect.indicate( true );
					updateStageName( m_areaID, m_stageID );
					m_map.changeStage( m_stageID );
					m_phase = 0;
				}
				break;


			// ステージ表示開始
			case 20:
				// Opening sequence started by startOpen().
				changeDif( m_dif );
				m_itemWindow.open();
				m_phase++;
				break;

			case 21:
				if( checkAnimEndMakimono() ) {
					// Selects the stage only after the windows are fully open.
					changeStage( m_stageID );
					m_phase = 0;
				}
				break;

			// 決定
			case 100:
				GameSceneManager.AREA_ID = m_areaID + 1;
				GameSceneManager.STAGE_ID = m_stageID + 1;
				GameSceneManager.DIFFICULT = m_dif;
				// Saves the confirmed selection using the same 1-based values.
				LocalSaveManager.setSelectStageId( GameSceneManager.AREA_ID, GameSceneManager.STAGE_ID, GameSceneManager.DIFFICULT );
				m_cursorSelect.indicate( false );
				// Places the decide cursor 64 units right of the chosen slot.
				m_cursorDecide.decide( STAGE_POS[m_stageID] + new Vector3( 64f, 0.0f, 0f ) );
				m_phase++;
				break;

			case 101:
				// Incrementing to 102, which has no case, makes the scene change happen only once.
				if( m_cursorDecide.checkAinmEnd() ) {
					CommonSystem.changeScene( "ActionScene", true );
					m_phase++;
				}
				break;
		}
	}

	/// <summary>
	/// セレクトコントローラを起動する
	/// </summary>
	public void startup() {
		// エリア・ステージID取得
		m_areaID = GameSceneManager.AREA_ID - 1;
		m_stageID = GameSceneManager.STAGE_ID - 1;
		m_dif = GameSceneManager.DIFFICULT;
		m_areaID_old = m_areaID;
		m_map.startup( m_areaID );
		m_mapImage.setArea( m_areaID );
		m_photWindow.updatePhoto( m_areaID, m_stageID );
		updateStageName( -1, 0 );
		setAreaStageMissionRecord( m_areaID, m_stageID );
		setupMaxStage();
	}
	
	/// <summary>
	/// オープン処理開始
	/// </summary>
	public void startOpen() {
		m_phase = 20;

		bool area1Clear = false;
		// Which guidance is shown depends on whether stage 4 of area 1 is cleared.
		if( LocalSaveManager.getFlagStageClear( 1, 4, -1 ) > 0 ) {
			area1Clear = true;
		}
		if( area1Clear ) {
			CommonSystem.guidance( 20 );
		}
		else {
			CommonSystem.guidance( 21 );
		}
		// ウィンドウガイダンス疑似消し
		if( LocalSaveManager.checkNewSKill() ) {
			// The x offset of the new-skill icon depends on the language and on which guidance
			// text is shown.
			if( StLanguage.getGameLanguage() == StLanguage.LANGUAGE.JAPANESE ) {
				if( area1Clear ) {
					CommonSystem.guidanceNewIcon( -288f );
				}
				else {
					CommonSystem.guidanceNewIcon( -3f );
				}
			}
			else {
				if( area1Clear ) {
					CommonSystem.guidanceNewIcon( -340f );
				}
				else {
					CommonSystem.guidanceNewIcon( -86f );
				}
			}
		}
	}

	public void updateStageName( int areaID, int stageID ) {
		// An ID of -1 blanks the name, as done during area transitions.
		if( areaID == -1 ) {
			m_stageName.text = string.Empty;
			return;
		}
		// Words start at 41 for areas and 51 for stages, so area 0 stage 2 joins words 41 and 53.
		m_stageName.text = DatabaseManager.getWord( 41 + areaID ) + " " + DatabaseManager.getWord( 51 + stageID );
		float maxWidth = 600.0f;
		// Squeezes only the width when the text is wider than 600. A preferred width of 750 gives
		// an x scale of 0.8.
		if( m_stageName.preferredWidth > maxWidth ) {
			m_stageName.GetComponent<RectTransform>().localScale = new Vector3( maxWidth / m_stageName.preferredWidth, 1.0f, 1.0f );
		}
		else {
			m_stageName.GetComponent<RectTransform>().localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		}
	}

	/// <summary>
	/// Opens the windows for difficulty id and above and closes the rest. With id 3 all windows and
	/// the photo close, and other values change nothing.
	/// </summary>
	public void	changeDif( int id ) {
		switch( id ) {
			case 0:
				m_recordWindow[0].open();
				m_recordWindow[1].open();
				m_recordWindow[2].open();
				m_photWindow.open();
				break;
			case 1:
				m_recordWindow[0].close();
				m_recordWindow[1].open();
				m_recordWindow[2].open();
				m_photWindow.open();
				break;
			case 2:
				m_recordWindow[0].close();
				m_recordWindow[1].close();
				m_recordWindow[2].open();
				m_photWindow.open();
				break;
			case 3:
				m_recordWindow[0].close();
				m_recordWindow[1].close();
				m_recordWindow[2].close();
				m_photWindow.close();
				break;
		}
	}

	public void	changeArea( int id ) {
		m_map.changeArea( id );
		// -1 clears the stage highlight on the map until a stage is chosen.
		m_map.changeStage(-1);
		setAreaStageMissionRecord( m_areaID, m_stageID );
		// Counts unlocked stages again for the new area.
		setupMaxStage();
	}

	public void	changeStage( int id ) {
		// Uses id for the cursor but the fields for the other calls, so callers pass m_stageID.
		m_cursorSelect.setPosition( STAGE_POS[id] );
		m_cursorSelect.indicate( true );
		updateStageName( m_areaID, m_stageID );
		m_photWindow.updatePhoto( m_areaID, m_stageID );
		m_map.changeStage( id );
		setAreaStageMissionRecord( m_areaID, m_stageID, true );
	}

	/// <summary>
	/// 各ウィンドウにエリア・ステージIDを送る
	/// </summary>
	/// <param name="area">エリアID</param>
	/// <param name="stage">ステージID</param>
	public void	setAreaStageMissionRecord( int area, int stage, bool update = false ) {
		// The values come from the fields, not from the parameters, and are converted to 1-based.
		m_recordWindow[0].setAreaStageID( m_areaID + 1, m_stageID + 1 );
		m_recordWindow[1].setAreaStageID( m_areaID + 1, m_stageID + 1 );
		m_recordWindow[2].setAreaStageID( m_areaID + 1, m_stageID + 1 );
		// Only stage changes reload the mission records. Area setup only sets the IDs.
		if( update ) {
			m_recordWindow[0].updateMissionRecord();
			m_recordWindow[1].updateMissionRecord();
			m_recordWindow[2].updateMissionRecord();
		}
		m_itemWindow.setStage( m_areaID + 1, m_stageID + 1, update );
	}

	/// <summary>
	/// アニメーション終了確認  巻物
	/// </summary>
	/// <returns></returns>
	public bool	checkAnimEndMakimono() {
		// Returns false if any record window or the photo window is still animating.
		for( int i = 0; i < m_recordWindow.Count; i++ ) {
			if( !m_recordWindow[i].checkAnimEnd() ) {
				return false;
			}
		}
		if( !m_photWindow.checkAnimEnd() ) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// アニメーション終了確認  マップ
	/// </summary>
	/// <returns></returns>
	public bool	checkAnimEndMap() {
		if( !m_map.checkAnimEnd() ) {
			return false;
		}
		return true;
	}

	public void	setupMaxStage() {
		// Clearing stage n opens stage n+1, up to 4. If stage 2 is the highest cleared, m_stageMax
		// is 3.
		if( LocalSaveManager.getFlagStageClear( m_areaID + 1, 3, -1 ) > 0 ) {
			m_stageMax = 4;
		}
		else if( LocalSaveManager.getFlagStageClear( m_areaID + 1, 2, -1 ) > 0 ) {
			m_stageMax = 3;
		}
		else if( LocalSaveManager.getFlagStageClear( m_areaID + 1, 1, -1 ) > 0 ) {
			m_stageMax = 2;
		}
		else {
			m_stageMax = 1;
		}
	}
}
