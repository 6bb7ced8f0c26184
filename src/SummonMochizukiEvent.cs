/*
 * Fires the bullet for the character's level, using scale x for horizontal direction, with speed 2
 * and time 8.
 */
using UnityEngine;

public class SummonMochizukiEvent : SummonCharacterEventBase
{
	public override void shot(int id)
	{
		int lv = m_charaBase.getLv();
		Vector3 dir = new Vector3(m_charaBase.getScale().x, 0.75f, 0.0f);
		m_bulletManager.bullet(lv - 1, dir, 2.0f, 8.0f, m_bulletManager.transform.position);
		GameSceneManager.playSe(SE.SMN_MOCHIZUKI_1);
	}
}
