/*
 * Shows the highest combo count as four digit images, redrawing only when
 * GameSceneManager.COMBO_MAX_COUNT differs from the cached value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Talvenor;

public class ActionUIComboMaxCount : MonoBehaviour
{
	[SerializeField]private List<Sprite> SPRITE_NUM;
	[SerializeField]private List<Image> m_numImageList;
	private int m_num;
	
	void Start()
	{
	}
	
	void Update()
	{
		if( m_num == GameSceneManager.COMBO_MAX_COUNT ){
			return;
		}
		m_num = GameSceneManager.COMBO_MAX_COUNT;
		
		// Splits the count into decimal digits. For example, 1234 gives 1, 2, 3 and 4, and image 0
		// shows the ones digit while image 3 shows the thousands digit.
		int digit4 = m_num/1000;
		int digit3 = (m_num%1000)/100;
		int digit2 = (m_num%100)/10;
		int digit1 = m_num%10;
		
		m_numImageList[0].sprite = SPRITE_NUM[digit1];
		m_numImageList[1].sprite = SPRITE_NUM[digit2];
		m_numImageList[2].sprite = SPRITE_NUM[digit3];
		m_numImageList[3].sprite = SPRITE_NUM[digit4];
	}
}
