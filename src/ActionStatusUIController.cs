/*
 * Drives two UI behaviours with small phase counters. Each frame, execStarge closes the status UI
 * with the StatusUI_Close animation when GameSceneManager.EVENT turns on, and reopens it with
 * StatusUI_Open when EVENT turns off. It does nothing while EVENT_NONE_STOP is set.
 * execCounterMove cycles a panel among three horizontal positions on each MINUS press and slides
 * it there over half a second.
 */
using UnityEngine;
using UnityEngine.UI;
using Talvenor;

public class ActionStatusUIController : MonoBehaviour
{
	[SerializeField] private Animator m_animator;
	/// <summary>
	/// 0 while the UI is open and 1 while it is closed for an event, so each animation plays only
	/// once per transition.
	/// </summary>
	private int m_phaseStrage;

	private int m_phaseCounterMove;
	private int m_stateCounterMove;
	private float m_timeCounterMove;
	[SerializeField] private RectTransform m_counterBaseRT;
	private Vector2 m_vecCounterMove = new Vector2();
	/// <summary>
	/// The slide target; its y is reset to the panel's current y before each slide, so only x
	/// moves.
	/// </summary>
	private Vector2 m_aimCounterMove = new Vector2(0.0f,83.0f);

	void Start()
	{

	}
	
	void Update()
	{
		execStarge();
	}

	public void execStarge()
	{
		if(GameSceneManager.EVENT_NONE_STOP){
			return;
		}
		switch(m_phaseStrage)
		{
		case 0:
			if(GameSceneManager.EVENT){
				//イベントに移行した
				m_animator.Play("StatusUI_Close",0,0.0f);
				++m_phaseStrage;
			}
			break;
		case 1:
			if(!GameSceneManager.EVENT){
				//イベントから戻った
				m_animator.Play("StatusUI_Open",0,0.0f);
				--m_phaseStrage;
			}
			break;
		}
	}

	public void execCounterMove()
	{
		//スクロールUIモードです。
		switch(m_phaseCounterMove)
		{
		case 0:
			//ボタン入力待ち
			if(StPadController.getTrigger(StPadController.KEY.MINUS)){
				m_stateCounterMove = (m_stateCounterMove+1) % 3;

				if(m_stateCounterMove == 0){
					//HOME
					m_aimCounterMove.x = 0.0f;
				}else if(m_stateCounterMove == 1){
					//NIGHTMARE
					m_aimCounterMove.x = -893.0f;
				}else if(m_stateCounterMove == 2){
					//HELL
					m_aimCounterMove.x = -1920.0f;
				}

				m_aimCounterMove.y = m_counterBaseRT.anchoredPosition.y;
				m_vecCounterMove.x = m_aimCounterMove.x - m_counterBaseRT.anchoredPosition.x;
				++m_phaseCounterMove;
			}
			break;
		case 1:
			//横スクロール
			m_counterBaseRT.anchoredPosition += m_vecCounterMove*StTime.DELTA_TIME*2.0f;
			m_timeCounterMove += StTime.DELTA_TIME;
			if(m_timeCounterMove > 0.5f){
				m_timeCounterMove = 0.0f;
				// Snaps to the exact target, dropping whatever per-frame steps over- or undershot.
				m_counterBaseRT.anchoredPosition = m_aimCounterMove;
				m_phaseCounterMove = 0;
			}
			break;
		}
	}
}
