/*
 * Announces a collected item. announce resets the timer, builds the text and plays
 * ItemAnnounce_00. Update then waits more than 3 s, plays ItemAnnounce_01, and hides the object
 * after more than 2 s further.
 */
using UnityEngine;
using UnityEngine.UI;
using Talvenor;

public class ActionUIItemAnnounce : MonoBehaviour
{
	[SerializeField] private Animator m_animator;
	[SerializeField] private Text m_text;
	private int m_phase;
	private float m_time;
	
	void Start()
	{
		
	}
	
	void Update()
	{
		m_time += StTime.DELTA_TIME;
		
		switch(m_phase)
		{
		case 0:
			if(m_time > 3.0f){
				m_animator.Play("ItemAnnounce_01",0,0.0f);
				m_time = 0.0f;
				++m_phase;
			}
			break;
		case 1:
			if(m_time > 2.0f){
				base.gameObject.SetActive(false);
			}
			break;
		}
	}

	public void announce(int flag)
	{
		m_phase = 0;
		m_time = 0.0f;
		base.gameObject.SetActive(true);
		// With a skill id above 0, the skill name sits between words 92 and 93; otherwise word 91
		// is used alone.
		string tmpText = string.Empty;
		if(GameSceneManager.ITEM_SKILL_ID > 0){
			tmpText = DatabaseManager.getWord(92);
			tmpText += DatabaseManager.getSkillDetail(GameSceneManager.ITEM_SKILL_ID).m_name;
			tmpText += DatabaseManager.getWord(93);
		}else{
			tmpText = DatabaseManager.getWord(91);
		}
		m_animator.Play("ItemAnnounce_00",0,0.0f);
		m_text.text = tmpText;
	}
}
