/*
 * Fires one bullet at each enemy in the camera lists whose centre has a clear line from the bullet
 * manager, and maps the level to a special effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class SummonKamanosukeEvent : SummonCharacterEventBase
{
	private List<Vector3> m_targetPosList = new List<Vector3>();

	public override void shot(int id)
	{
		m_targetPosList.Clear();

		int lv = m_charaBase.getLv() - 1;

		List<CharacterBase> list = GameSceneManager.m_eCameraInListF;
		for (int i = 0; i < list.Count; i++)
		{
			m_targetPosList.Add(list[i].getCenter());
		}
		list = GameSceneManager.m_eCameraInListB;
		for (int i = 0; i < list.Count; i++)
		{
			m_targetPosList.Add(list[i].getCenter());
		}
		Vector3 bulletPos = m_bulletManager.transform.position;
		Vector3 dir;
		for (int i = 0; i < m_targetPosList.Count; i++)
		{
			if(Physics.Linecast(bulletPos, m_targetPosList[i], GameSceneManager.CHARALAYER_LINECAST))
			{
				continue;
			}
			dir = m_targetPosList[i] - bulletPos;
			dir.Normalize();
			// The bullet level is getLv() - 1, so level 1 fires level 0; the sound plays once even
			// when no bullet was fired.
			m_bulletManager.bullet(lv, dir, 6.0f, 2.0f, bulletPos);
		}
		GameSceneManager.playSe(SE.SMN_KOSUKE_5);
	}

	public override void effectSp(int id)
	{
		int lv = m_charaBase.getLv() - 1;
		// The id is ignored; level 1 requests effect 3.
		base.effectSp(lv + 3);
	}
}
