/*
 * A trigger that starts a stage event when a PSaizo collider enters it. It fixes or frees the
 * camera, marks the game scene as being in an event, and puts the player and the listed characters
 * into event mode. It then registers them with the event manager and runs the EventTalk script.
 * Depending on NONE_STOP_FLAG it then returns or gathers summons, and finally destroys its own
 * object so the event fires once.
 */
using UnityEngine;
using System.Collections.Generic;
using Talvenor;

//---------------------------------------------------------
//イベントアクセス
//---------------------------------------------------------
public class StageEventAccess : MonoBehaviour
{
	//***********************************************
	// フィールド
	//***********************************************

	public EventTalk m_evData;
	public Vector3 m_cameraFixPosition;
	public List<CharacterBase> m_evChara;

	/// <summary>
	/// Copied into GameSceneManager.EVENT_NONE_STOP when the event starts, where it picks how
	/// summons are handled.
	/// </summary>
	[SerializeField]
	protected bool NONE_STOP_FLAG;

	//***********************************************
	// プロトタイプ宣言
	//***********************************************

	//----------------------------------------
	// 当たり判定
	//----------------------------------------
	private void OnTriggerEnter(Collider other)
	{
		PSaizo p = other.gameObject.GetComponent<PSaizo>();
		if(p == null)
		{
			return;
		}
		// When x and y of the fix position are both 0, the camera gets false along with this
		// trigger's local position instead.
		if(m_cameraFixPosition.x == 0 && m_cameraFixPosition.y == 0)
		{
			GameSceneManager.m_cameraShake.fix(false, transform.localPosition);
		}
		else
		{
			GameSceneManager.m_cameraShake.fix(true, m_cameraFixPosition);
		}

		GameSceneManager.EVENT = true;
		GameSceneManager.EVENT_NONE_STOP = NONE_STOP_FLAG;
		GameSceneManager.m_player.shiftEvent(true);
		GameSceneManager.m_eventManager.eventStart(m_evData);
		GameSceneManager.m_eventManager.resetActionEventChara();
		// The registration list is reset first. The player is added first, then each listed
		// character in list order.
		GameSceneManager.m_eventManager.addActionEventChara(GameSceneManager.m_player);
		for(int i = 0;i < m_evChara.Count;i++)
		{
			m_evChara[i].shiftEvent(true);
			GameSceneManager.m_eventManager.addActionEventChara(m_evChara[i]);
		}

		if (!GameSceneManager.EVENT_NONE_STOP)
		{
			GameSceneManager.forcedReturnSummonID(-1);
		}
		else
		{
			GameSceneManager.forcedConveneSummon();
		}
		Destroy(this.gameObject);
	}

	//----------------------------------------
	// キャラクターを追加
	//----------------------------------------
	public void addEventChara(CharacterBase cb)
	{
		// Creates the list if it is null before adding.
		if(m_evChara == null)
		{
			m_evChara = new List<CharacterBase>();
		}
		m_evChara.Add(cb);
	}
}
