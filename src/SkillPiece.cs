/*
 * Each instance is one node of a skill-tree screen. On Start it loads the skill's static data from
 * DatabaseManager and its saved level from LocalSaveManager, then picks a locked, open or active
 * mode and shows the matching child objects and texts. checkLock, checkOpen and checkEnableLvUp
 * build on each other from save flags and spirit. lvUp and lvDown change the saved level and
 * redraw through setMode. The lock animation is started with lockOpen, polled with
 * checkLockOpenAnimEnd and hidden with lockDelete.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SkillPiece : MonoBehaviour
{
	/// <summary>
	/// The numeric values double as indexes into m_pieceObj, so that list needs three entries in
	/// this order.
	/// </summary>
	public enum MODE
	{
		PIECE_LOCK=0,
		PIECE_OPEN,
		PIECE_ACTIVE,
	};

	[SerializeField]
	protected int m_id = 0;
	[SerializeField]
	protected string m_name = null;
	[SerializeField]
	protected List< GameObject > m_pieceObj;
	[SerializeField]
	protected Animator m_lockAnimator;
	[SerializeField]
	protected GameObject m_selectCursorObj;
	[SerializeField]
	protected GameObject m_levelObj;
	[SerializeField]
	protected Image m_levelImage;
	[SerializeField]
	protected GameObject m_skillImageObj;
	[SerializeField]
	protected Text m_pointNum;
	[SerializeField]
	protected GameObject m_newIconObj;

	//キー移動のＩＤ
	// Up,Down,Left,Right
	[SerializeField]
	protected List< int > m_keyShiftID;

	private MODE m_mode;
	/// <summary>
	/// Cached once in Awake from the RectTransform and returned unchanged by getPosition.
	/// </summary>
	private Vector2 m_position;

	private DB_SkillInfo m_dbInfo = null;

	/// <summary>
	/// Stays -1 until setup reads the saved level.
	/// </summary>
	int m_lv=-1;
	int m_lv_old=-1;

	//--------------- Function ---------------//
	void Awake()
	{
		m_position = this.GetComponent<RectTransform>().anchoredPosition;
	}
	void Start()
	{
		setup();
	}
	void Update()
	{
	}

	public int getMaxLv()
	{
		return DatabaseManager.getSkillLvMaxNow(m_id);
	}

	public int getLv()
	{
		return m_lv;
	}
	public bool checkMaxLv()
	{
		if(m_lv == getMaxLv()){return true;}
		return false;
	}

	/// <summary>
	/// A first lock flag of 0 means the skill has no lock. Otherwise any unset flag locks it: flags
	/// [5,7] with flag 7 at 0 give true.
	/// </summary>
	public bool checkLock()
	{
		//ロック状態かチェック
		if(m_dbInfo.m_lockFlagList[0] == 0){return false;}
		for(int a=0;a<m_dbInfo.m_lockFlagList.Count;a++){
			if(LocalSaveManager.getFlag(m_dbInfo.m_lockFlagList[a]) == 0){return true;}
		}

		// ロック解除してるけど、解除直後は表示する
		if(LocalSaveManager.getFlagSkill(m_id) == 11){return true;}

		return false;
	}
	/// <summary>
	/// Every root flag must be nonzero and below 10. A first root flag of 0 opens the skill at
	/// once.
	/// </summary>
	public bool checkOpen()
	{
		//ロック解除チェック
		if(checkLock()){return false;}

		//初期フラグチェック
		if(m_dbInfo.m_rootFlagList[0] == 0){return true;}

		//フラグ総合チェック
		for(int a=0;a<m_dbInfo.m_rootFlagList.Count;a++){
			if(LocalSaveManager.getFlag(m_dbInfo.m_rootFlagList[a]) == 0){return false;}
			if(LocalSaveManager.getFlag(m_dbInfo.m_rootFlagList[a]) >= 10){return false;}
		}
		return true;
	}
	public bool checkEnableLvUp()
	{
		// オープン可能な状態かチェック
		if(!checkOpen()){
			return false;
		}

		// 最大レベルかチェック
		if(checkMaxLv()){
			return false;
		}

		// スピリットが足りるかチェック
		if(LocalSaveManager.getSpirit() < m_dbInfo.m_needSpiritList[m_lv]){
			return false;
		}

		return true;
	}


	public void setup()
	{
		// An id of 0 leaves the piece unloaded, with m_dbInfo null and m_lv at -1.
		if(m_id == 0){return;}

		m_dbInfo = DatabaseManager.getSkillParam(m_id);

		m_lv = LocalSaveManager.getSkillLv(m_id);
		m_lv_old = m_lv;

		// Saved levels 1 to 5 count as learned. Level 0 falls back to open or lock.
		if((1 <= m_lv)&&(m_lv<=5)){
			setMode(MODE.PIECE_ACTIVE);
		}
		else if(checkOpen()){
			setMode(MODE.PIECE_OPEN);
		}
		else{
			setMode(MODE.PIECE_LOCK);
		}


		// The cursor shows only when a level-up is possible right now.
		if(checkEnableLvUp()){
			m_selectCursorObj.SetActive(true);
		}else{
			m_selectCursorObj.SetActive(false);
		}
	}

	public void resetup()
	{
		setup();
	}

	public Vector2 getPosition()
	{
		return m_position;
	}

	public int getKeyShiftID(int id)
	{
		return m_keyShiftID[id];
	}

	public void select(bool flag)
	{
	}

	public void setMode(MODE mode)
	{
		//ステータスが読み込まれてないとき
		if(m_dbInfo == null){return;}

		m_mode = mode;

		if(m_mode == MODE.PIECE_LOCK){
			m_pieceObj[(int)MODE.PIECE_LOCK].SetActive(true);
			m_pieceObj[(int)MODE.PIECE_OPEN].SetActive(false);
			m_pieceObj[(int)MODE.PIECE_ACTIVE].SetActive(false);
			m_levelObj.SetActive(false);

			// Lock mode has two looks: still flag-locked shows the lock animator and hides the
			// skill image, while lacking root flags shows the image without the lock.
			if(checkLock()){
				if(m_skillImageObj != null){m_skillImageObj.SetActive(false);}
				m_lockAnimator.gameObject.SetActive(true);
			}
			else{
				if(m_skillImageObj != null){m_skillImageObj.SetActive(true);}
				m_lockAnimator.gameObject.SetActive(false);
			}
			return;
		}

		if(m_mode == MODE.PIECE_OPEN){
			m_pieceObj[(int)MODE.PIECE_LOCK].SetActive(false);
			m_pieceObj[(int)MODE.PIECE_OPEN].SetActive(true);
			m_pieceObj[(int)MODE.PIECE_ACTIVE].SetActive(false);
			m_levelObj.SetActive(true);
			if(m_skillImageObj != null){m_skillImageObj.SetActive(true);}
			m_levelImage.enabled = false;
			// An open skill is at level 0, so it shows the first level's cost.
			m_pointNum.text = m_dbInfo.m_needSpiritList[0].ToString();
			if(LocalSaveManager.getFlagSkillNew(m_id) == 1){
				newIcon(true);
			}

			return;
		}

		if(m_mode == MODE.PIECE_ACTIVE){
			m_pieceObj[(int)MODE.PIECE_LOCK].SetActive(false);
			m_pieceObj[(int)MODE.PIECE_OPEN].SetActive(false);
			m_pieceObj[(int)MODE.PIECE_ACTIVE].SetActive(true);
			m_levelObj.SetActive(true);
			if(m_skillImageObj != null){m_skillImageObj.SetActive(true);}

			m_levelImage.enabled = true;
			// At max level, sprite 0 and a dash replace the cost. Otherwise the sprite and cost
			// are indexed by the current level.
			if(checkMaxLv()){
				m_levelImage.sprite = SkillTree.m_lvSprite[0];
				m_pointNum.text = "――";
			}
			else{
				m_levelImage.sprite = SkillTree.m_lvSprite[m_lv];
				m_pointNum.text = m_dbInfo.m_needSpiritList[m_lv].ToString();
			}
			if(LocalSaveManager.getFlagSkillNew(m_id) == 1){
				newIcon(true);
			}

			return;
		}

	}


	/// <summary>
	/// Cycles LOCK to OPEN to ACTIVE and back to LOCK, touching only the visible pieces, not save
	/// data or texts.
	/// </summary>
	public void open(int id)
	{
		if(m_id == 0){return;}

		if(m_mode == MODE.PIECE_LOCK){
			m_mode = MODE.PIECE_OPEN;
			m_pieceObj[(int)MODE.PIECE_LOCK].SetActive(false);
			m_pieceObj[(int)MODE.PIECE_OPEN].SetActive(true);
			m_pieceObj[(int)MODE.PIECE_ACTIVE].SetActive(false);
			m_levelObj.SetActive(true);
			return;
		}
		
		if(m_mode == MODE.PIECE_OPEN){
			m_mode = MODE.PIECE_ACTIVE;
			m_pieceObj[(int)MODE.PIECE_LOCK].SetActive(false);
			m_pieceObj[(int)MODE.PIECE_OPEN].SetActive(false);
			m_pieceObj[(int)MODE.PIECE_ACTIVE].SetActive(true);
			m_levelObj.SetActive(true);
			return;
		}

		if(m_mode == MODE.PIECE_ACTIVE){
			m_mode = MODE.PIECE_LOCK;
			m_pieceObj[(int)MODE.PIECE_LOCK].SetActive(true);
			m_pieceObj[(int)MODE.PIECE_OPEN].SetActive(false);
			m_pieceObj[(int)MODE.PIECE_ACTIVE].SetActive(false);
			m_levelObj.SetActive(false);
			return;
		}
	}

	public bool lvUp()
	{
		if(m_id == 0){return false;}

		//スキルが開放されてるかのチェック
		if(checkEnableLvUp() == false){return false;}

		//スピリットを消費する
		LocalSaveManager.addSpirit(-m_dbInfo.m_needSpiritList[m_lv]);

		//レベルを上げる
		m_lv++;
		LocalSaveManager.setSkillLv(m_id,m_lv);
		setMode(MODE.PIECE_ACTIVE);
		return true;
	}

	/// <summary>
	/// Changes only the level and its save entry; spirit is not touched. Reaching 0 returns the
	/// piece to open mode.
	/// </summary>
	public bool lvDown()
	{
		if(m_lv <= 0){return false;}

		//レベルを下げる
		m_lv--;
		LocalSaveManager.setSkillLv(m_id,m_lv);
		if(m_lv > 0){
			setMode(MODE.PIECE_ACTIVE);
		}
		else {
			setMode(MODE.PIECE_OPEN);
		}
		return true;
	}

	public void lockOpen()
	{
		m_lockAnimator.enabled = true;
		// Restarts the clip on layer 0 from time 0, so checkLockOpenAnimEnd measures this
		// playback.
		m_lockAnimator.Play("skillpanel_lock_00",0,0);
	}
	public void lockDelete()
	{
		m_lockAnimator.gameObject.SetActive(false);
	}
	public bool checkLockOpenAnimEnd()
	{
		// A normalizedTime of 1 or more means one full pass of the current state on layer 0 has
		// played.
		if(m_lockAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f){return true;}
		return false;
	}

	public void newIcon(bool flag)
	{
		// Pieces without a new-icon object ignore the call.
		if(m_newIconObj == null){return;}
		m_newIconObj.SetActive(flag);
	}
}

//======================================================//
// END
//======================================================//
