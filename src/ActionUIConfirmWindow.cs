/*
 * Shows a confirmation window whose text comes from a sentence id, optionally with a guidance
 * message, and hides both on close.
 */
using UnityEngine;
using UnityEngine.UI;
using Talvenor;

public class ActionUIConfirmWindow : MonoBehaviour
{
	[SerializeField]private Text m_confirmText;
	
	void Start()
	{
		
	}
	
	void Update()
	{
	}
	
	public void openCommonSentence(int id, int guidanceId=-1)
	{
		m_confirmText.text = DatabaseManager.getSentence(id);
		// -1 means no guidance is shown.
		if(guidanceId != -1)
			CommonSystem.guidance(guidanceId);
		base.gameObject.SetActive(true);
	}
	
	public void close()
	{
		base.gameObject.SetActive(false);
		CommonSystem.setGuidanceActive(false);
	}
}
