/*
 * Drives a skill tree map: it moves a cursor between skill pieces, levels the selected skill,
 * zooms the map and plays unlock sequences for newly opened skills. execSelect and execKeyOpne are
 * per-frame state machines called from outside, and both move the map so that the chosen piece
 * sits near the centre. Every overlay in m_treeObjRtList is given the map's anchored position so
 * that backgrounds and effects stay aligned. Zoom is driven by m_canvasScaleId and
 * m_canvasScalePhase, which execSelect sets and execScaleMap consumes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Talvenor;

public class SkillTree : MonoBehaviour
{
	[SerializeField]
	private CanvasScaler m_mapCanvasScaler;
	[SerializeField]
	private SkillWindow m_skillWindow;
	[SerializeField]
	private SkillResetWindow m_resetWindow;
	[SerializeField]
	private List< SkillPiece > m_pieceList;
	[SerializeField]
	private GameObject m_cursorObj;

	[SerializeField]
	private List< Sprite > m_lvSpriteSetter;

	[SerializeField]
	private GameObject m_prefabUpEffect;

	[SerializeField]
	private GameObject m_prefabUnlockEffet;

	private RectTransform m_rt = null;

	/// <summary>
	/// The last entry also serves as the parent of spawned effects.
	/// </summary>
	[SerializeField]
	private List< RectTransform > m_treeObjRtList; // 背景や、エフェクトなど、地図に重ねる物

	private Vector2 m_selectPosition = new Vector2();

	private Vector2 m_canvasReferenceResolition = new Vector2(1920,1080);
	private float m_treeScale = 1;
	private Vector3 m_treeScaleVec = new Vector3(1,1,1);

	/// <summary>
	/// Cached in each Update and used by the unlock waits.
	/// </summary>
	private float m_deltatime = 0;
	private int m_phase = 0;
	/// <summary>
	/// 0 scans, 1 is done, and 10 to 13 run the unlock sequence.
	/// </summary>
	private int m_phaseLockOpen = 0;


	//スキル選択インデックス
	private int m_selectID = 0;
	/// <summary>
	/// Compared on each call to detect a change of selection.
	/// </summary>
	private int m_selectID_old = 0;

	private int m_lockOpenID = 0;//ロック解除してるスキルインデックス
	private float m_lockOpenWait = 0;

	//制限スケーリング
	private int m_canvasScaleId = 0;
	/// <summary>
	/// 1 while the scale is moving toward its target, 0 otherwise.
	/// </summary>
	private int m_canvasScalePhase = 0;

	//レベル表示用
	public static List< Sprite > m_lvSprite;

	//--------------- Function ---------------//
	void Awake()
	{
		// Published statically so other objects can read the level sprites; OnDestroy clears it.
		m_lvSprite = m_lvSpriteSetter;
	}

	void Start ()
	{
		m_rt = this.GetComponent<RectTransform>();
		//最初に表示するスキル
		m_pieceList[m_selectID].select(true);
		// The cursor starts on piece 0.
		m_cursorObj.transform.localPosition = m_pieceList[m_selectID].transform.localPosition;
		// 背景や、エフェクトなど、地図に重ねる物
		if(m_treeObjRtList == null){return;}
		for(int i=0;i<m_treeObjRtList.Count;i++){
			m_treeObjRtList[i].anchoredPosition = m_rt.anchoredPosition;
		}
	}

	void Update()
	{
		m_deltatime = StTime.DELTA_TIME;
	}
	void OnDestroy()
	{
		m_lvSprite = null;
	}

	//----------------------------------------//
	//座標系
	//----------------------------------------//

	//アイテムのポジションに合わせて、カメラ移動
	public void moveSelectCamera()
	{
		m_selectPosition = m_pieceList[m_selectID].getPosition();
		// The target is the piece position lowered by 48 and then negated, so moving the map there
		// brings the piece toward the view centre; it is then multiplied by the current scale.
		m_selectPosition.y -= 48;
        m_selectPosition *= -1;
		if(m_canvasScalePhase == 0){
			// Eases 20% of the way per call, but snaps while zooming so the piece stays centred as
			// the scale changes.
			m_rt.anchoredPosition = Vector2.Lerp(m_rt.anchoredPosition,m_selectPosition * m_treeScale,0.2f);
		}
		else{
			m_rt.anchoredPosition = Vector2.Lerp(m_rt.anchoredPosition,m_selectPosition * m_treeScale,1.0f);
		}

		// 背景や、エフェクトなど、地図に重ねる物
		if(m_treeObjRtList == null){return;}
		for(int i=0;i<m_treeObjRtList.Count;i++){
			m_treeObjRtList[i].anchoredPosition = m_rt.anchoredPosition;
		}
	}

	//----------------------------------------//
	//イベント系
	//----------------------------------------//
	public void lvUpUpdade()
	{
        for (int i = 0; i < m_pieceList.Count; i++)
        {
            m_pieceList[i].resetup();
        }
	}

	//----------------------------------------//
	//制御系
	//----------------------------------------//

	//指定した倍率に地図を移動する
	public void execScaleMap()
	{
		//倍率
		float []SCALE_VAL = new float[]{
			1.0f,
			0.75f,
			0.5f,
		};

		//変化させるキー値
		int _id = m_canvasScaleId;

		//値を変化させるときの速度の倍率
		float desOffset = 1.0f;

		switch(m_canvasScalePhase){
			case 0:
				break;
			case 1:// 拡大処理
				// Moves the scale toward the target by DELTA_TIME per call, then clamps on arrival
				// and snaps the position. Example: going from 1.0 to 0.5, the scale falls until
				// the summed DELTA_TIME reaches 0.5.
				if(m_treeScale < SCALE_VAL[_id]){
					m_treeScale	+= StTime.DELTA_TIME * desOffset;
					if(m_treeScale >= SCALE_VAL[_id]){
						m_treeScale = SCALE_VAL[_id];
						m_canvasScalePhase = 0;
						m_rt.anchoredPosition = m_selectPosition*m_treeScale;
					}
				}
				else{// 縮小処理
					m_treeScale	-= StTime.DELTA_TIME * desOffset;
					if(m_treeScale <= SCALE_VAL[_id]){
						m_treeScale = SCALE_VAL[_id];
						m_canvasScalePhase = 0;
						m_rt.anchoredPosition = m_selectPosition*m_treeScale;
					}
				}
				
				this.m_treeScaleVec.x = this.m_treeScale;
				this.m_treeScaleVec.y = this.m_treeScale;
				m_rt.localScale	= this.m_treeScaleVec;
				
				break;
		}
	}

	//ロック解除してるスキルがあるかチェック
	//true=終了
	public bool execKeyOpne()
	{
		switch(m_phaseLockOpen){
			case 0://m_pieceListで解除チェック
				// Scans skill flags 1 to 50 and takes the first one equal to 11. Returns false
				// while a sequence runs and true once a scan finds none.
				for(int i=1;i<=50;i++){
					if(LocalSaveManager.getFlagSkill(i) != 11){continue;}
					//初期位置が分岐スキルのインデックスになるため、特別処理
					if(i == 29){
						if(LocalSaveManager.getFlagSkill(30) == 11){
							m_lockOpenID = 30;
							m_phaseLockOpen = 10;
							return false;
						}
					}
					m_lockOpenID = i;
					m_phaseLockOpen = 10;
					return false;
				}
				// Moves to phase 1, which returns true on every later call.
				m_phaseLockOpen++;
				break;
			case 1://終了
				return true;
			case 10://表示位置カメラ移動
				m_selectID = m_lockOpenID;
				moveSelectCamera();
				// Holds the camera on the piece until more than 1 of accumulated delta time
				// passes.
				m_lockOpenWait += m_deltatime;
				if(m_lockOpenWait > 1){
					m_lockOpenWait = 0;
					m_phaseLockOpen++;
				}
				break;
			case 11://鍵開けアニメ再生
				m_selectID = m_lockOpenID;
				m_pieceList[m_selectID].lockOpen();
				m_phaseLockOpen++;
				break;
			case 12://アニメ終了待ち
				if(m_pieceList[m_selectID].checkLockOpenAnimEnd()){
					//エフェクト出現
					efUnlock(m_pieceList[m_selectID].getPosition());
					// Clearing the flag to 0 stops the next scan from finding this skill again;
					// phase 13 then waits and returns to 0 to look for another.
					LocalSaveManager.setFlagSkill(m_selectID,0);
					m_pieceList[m_selectID].setup();
					m_phaseLockOpen++;
				}
				break;
			case 13://出力待ち
				m_lockOpenWait += m_deltatime;
				if(m_lockOpenWait > 1){
					m_lockOpenWait = 0;
					m_phaseLockOpen = 0;
				}
				break;
		}

		return false;
	}

	//スキル選択
	//true 常に返すので、使ってない
	public bool execSelect()
	{
		switch(m_phase){
			//スキル選択
			case 0:
				if(StPadController.getRepeat(StPadController.KEY.UP)){
					m_pieceList[m_selectID].select(false);
					// getKeyShiftID takes 0 for up, 1 for down, 2 for left and 3 for right.
					m_selectID = m_pieceList[m_selectID].getKeyShiftID( 0 );
					m_pieceList[m_selectID].select(true);

					StSoundManager.playSe(5);
				}
				else if(StPadController.getRepeat(StPadController.KEY.DOWN)){
					m_pieceList[m_selectID].select(false);
					m_selectID = m_pieceList[m_selectID].getKeyShiftID( 1 );
					m_pieceList[m_selectID].select(true);

					StSoundManager.playSe(5);
				}
				else if(StPadController.getRepeat(StPadController.KEY.LEFT)){
					m_pieceList[m_selectID].select(false);
					m_selectID = m_pieceList[m_selectID].getKeyShiftID( 2 );
					m_pieceList[m_selectID].select(true);

					StSoundManager.playSe(5);
				}
				else if(StPadController.getRepeat(StPadController.KEY.RIGHT)){
					m_pieceList[m_selectID].select(false);
					m_selectID = m_pieceList[m_selectID].getKeyShiftID( 3 );
					m_pieceList[m_selectID].select(true);

					StSoundManager.playSe(5);
				}

				//設定
				else if(StPadController.getTrigger(StPadController.KEY.A)){
					// On success every piece is refreshed. The effect type is 2 at max level, 1
					// above level 1, and 0 for the first level. A failure plays a different sound.
					if(m_pieceList[m_selectID].lvUp()){
						lvUpUpdade();

						m_skillWindow.setSkillID(m_selectID,true);
						int _effecttype = 0;
						if(m_pieceList[m_selectID].checkMaxLv()){
							_effecttype = 2;
						}
						else if(m_pieceList[m_selectID].getLv() > 1){
							_effecttype = 1;
						}
						efLvUp(m_pieceList[m_selectID].getPosition(),_effecttype);

						StSoundManager.playSe(31);
					}
					else{
						StSoundManager.playSe(3);
					}
				}
				// Also catches moves made by the direction keys, so the window and cursor update
				// once per change.
				if(m_selectID_old != m_selectID){
					m_selectID_old = m_selectID;
					m_skillWindow.setSkillID(m_selectID,true);
					m_cursorObj.transform.localPosition = m_pieceList[m_selectID].transform.localPosition;

				}

				//倍率変更
				if(StPadController.getTrigger(StPadController.KEY.ZL)){
					// Wraps around the three zoom steps; from 0, ZL gives (0-1+3)%3 = 2, the
					// smallest scale.
					m_canvasScaleId = (m_canvasScaleId-1 + 3) %3;
					m_canvasScalePhase = 1;
				}
				else if(StPadController.getTrigger(StPadController.KEY.ZR)){
					m_canvasScaleId = (m_canvasScaleId+1)%3;
					m_canvasScalePhase = 1;
				}
				break;
		}

		//最終処理
		execScaleMap();

        // Runs on every call, so execSelect must be called each frame for the zoom and the camera
        // easing to progress.
        moveSelectCamera();
		return true;
	}

	public void selectGuidance()
	{
		CommonSystem.guidance(41);
	}

	public void efLvUp(Vector2 pos,int type)
	{
		{
			GameObject obj = Instantiate(m_prefabUpEffect);
			if(m_treeObjRtList == null){
				obj.transform.SetParent(this.transform,false);
			}
			else{
				// Parented to the last overlay so that it moves and scales with the map.
				obj.transform.SetParent(m_treeObjRtList[m_treeObjRtList.Count-1].transform,false);
			}
			obj.GetComponent<RectTransform>().anchoredPosition = pos;
			obj.GetComponent<SkillUpEffect>().setup(pos,type);

			// The type picks the voice: 0 gives 51, 1 gives 52, and anything else gives 53.
			if(type == 0){
                StSoundManager.playVoiceStop(51);
            }
			else if(type == 1){
                StSoundManager.playVoiceStop(52);
			}else{
				StSoundManager.playVoiceStop(53);
			}
		}
	}



	public void efUnlock(Vector2 pos)
	{
		{
			GameObject obj = Instantiate(m_prefabUnlockEffet);
			if(m_treeObjRtList == null){
				obj.transform.SetParent(this.transform,false);
			}
			else{
				obj.transform.SetParent(m_treeObjRtList[m_treeObjRtList.Count-1].transform,false);
			}
			obj.GetComponent<RectTransform>().anchoredPosition = pos;
			// Uses the same effect component as level-ups, with type 10.
			obj.GetComponent<SkillUpEffect>().setup(pos,10);

			StSoundManager.playSe(31);
		}
	}



	public void updateAllSkill()
	{
		lvUpUpdade();
		m_skillWindow.setSkillID(m_selectID,true);
		
	}

	public void openSkillResetWindow()
	{
		m_resetWindow.open();
	}
	public void closeSkillResetWindow()
	{
		m_resetWindow.close();
		// Shows guidance 41 again after the window closes.
		selectGuidance();
	}
}

//======================================================//
// END
//======================================================//
