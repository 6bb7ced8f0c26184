/*
 * Spawns a trail of fading copies of a sprite. Every 0.1 seconds it starts the first inactive
 * SpriteAura in the list with the base renderer's current sprite. Every frame it pushes that
 * sprite to all of them, including copies that are already fading.
 */
using UnityEngine;
using System.Collections.Generic;

//---------------------------------------------------------
//オーラマネージャ
//---------------------------------------------------------
public class SpriteAuraManager : MonoBehaviour
{
	//***********************************************
	// フィールド
	//***********************************************

	public SpriteRenderer m_baseSR;

	public List<SpriteAura> m_list;

	private float m_interval;

	//***********************************************
	// メンバ関数
	//***********************************************

	//----------------------------------------
	// 開始
	//----------------------------------------
	private void Start()
	{
		
	}

	//----------------------------------------
	// 更新
	//----------------------------------------
	private void Update()
	{
		m_interval -= StTime.DELTA_TIME;
		// m_interval starts at 0, so the first frame spawns a copy at once. If every aura is
		// active, that spawn is skipped and the timer still resets.
		if(m_interval <= 0)
		{
			for(int i = 0;i < m_list.Count;i++)
			{
				if(!m_list[i].gameObject.activeSelf)
				{
					m_list[i].start(m_baseSR.sprite);
					break;
				}
			}
			m_interval = 0.1f;
		}

		for(int i = 0;i < m_list.Count;i++)
		{
			// Keeps the fading copies in step with the base sprite's animation frame.
			m_list[i].setSprite(m_baseSR.sprite);
		}
	}
}
