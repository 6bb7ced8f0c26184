/*
 * Turns on one icon per collected item of two kinds, reacting only when the GameSceneManager
 * counts change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Talvenor;

public class ActionUIItemCount : MonoBehaviour
{
	[SerializeField]private List<GameObject> m_makimonoList;
	[SerializeField]private List<GameObject> m_letterList;
	private int m_makimonoCount;
	private int m_letterCount;
	
	void Start()
	{
		
	}
	
	void Update()
	{
		if(m_makimonoCount != GameSceneManager.ITEM_M_COUNT){
			m_makimonoCount = GameSceneManager.ITEM_M_COUNT;
			// The new count's icon is at index count-1, so count 3 shows element 2. Earlier icons
			// stay on, and counts beyond the list size are skipped.
			if(m_makimonoList.Count >= m_makimonoCount){
				m_makimonoList[m_makimonoCount-1].gameObject.SetActive(true);
			}
		}
		if(m_letterCount != GameSceneManager.ITEM_L_COUNT){
			m_letterCount = GameSceneManager.ITEM_L_COUNT;
			if(m_letterList.Count >= m_letterCount){
				m_letterList[m_letterCount-1].gameObject.SetActive(true);
			}
		}
	}
}
