/*
 * Holds a stage's start settings and hands them out through getters. These are the start point's
 * world position, an opening EventTalk with the characters that take part in it, and whether and
 * where to fix the camera.
 */
using UnityEngine;
using System.Collections.Generic;

//---------------------------------------------------------
//ステージ用スタート設定
//---------------------------------------------------------
public class StageStartSetter : MonoBehaviour
{
	//***********************************************
	// フィールド
	//***********************************************

	[SerializeField]
	protected GameObject m_startPoint;

	[SerializeField]
	protected EventTalk m_event;
	[SerializeField]
	protected List<CharacterBase> m_eventChara;
	[SerializeField]
	protected bool m_fixCamera;
	[SerializeField]
	protected Vector2 m_fixCameraPos;

	//***********************************************
	// プロトタイプ宣言
	//***********************************************

	public Vector3 getStartPosition()
	{
		// Reads the start point's world position at the time of the call, so moving it beforehand
		// changes the result.
		return m_startPoint.transform.position;
	}

	public EventTalk getStartEvent()
	{
		return m_event;
	}

	public List<CharacterBase> getStartEventChara()
	{
		return m_eventChara;
	}

	public bool checkStartCameraFix()
	{
		return m_fixCamera;
	}

	public Vector2 getStartCameraFixPos()
	{
		return m_fixCameraPos;
	}
}
