/*
 * Opens and closes a continue prompt that shows the spirit cost, the current spirit total, the
 * total left after paying, and how many continues have been used.
 */
using UnityEngine;
using UnityEngine.UI;
using Talvenor;

public class ActionUIContinue : MonoBehaviour
{
	[SerializeField] private Text m_continueText;
	[SerializeField] private Text m_spiritTotalText;
	[SerializeField] private Text m_spiritNextText;
	[SerializeField] private Text m_retryUseCountText;
	
	void Start()
	{
		
	}
	
	void Update()
	{
	}
	
	public void open()
	{
		base.gameObject.SetActive(true);
		CommonSystem.guidance(64);
		// The cost is placed between sentences 12 and 13.
		m_continueText.text = DatabaseManager.getSentence(12)+GameSceneManager.CONTINUE_NEED_SPIRIT.ToString()+DatabaseManager.getSentence(13);
		m_spiritTotalText.text = GameSceneManager.SPIRIT_COUNT_TOTAL.ToString();
		// The total minus the cost. For example, a total of 50 and a cost of 20 shows 30.
		m_spiritNextText.text = (GameSceneManager.SPIRIT_COUNT_TOTAL-GameSceneManager.CONTINUE_NEED_SPIRIT).ToString();
		m_retryUseCountText.text = GameSceneManager.getContinueUseCount().ToString();
	}
	
	public void close()
	{
		base.gameObject.SetActive(false);
		CommonSystem.setGuidanceActive(false);
	}
}
