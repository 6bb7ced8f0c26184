/*
 * A summoned fighter whose level sets its summon time and speed, with its own target choice and
 * voice pick. getNearTarget looks only at the F camera list and prefers grounded enemies that are
 * not below it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SummonMochizuki : SummonFighterBase
{
	public override void setLv(int lv, int id = 0)
	{
		base.setLv(lv, id);
		// Same table as SummonKamanosuke: levels 2 and 3 raise the time to 35 s, and any other
		// level uses the level 1 values.
		switch (lv)
		{
		case 1:
			m_summonTimeMax = 30.0f;
			m_speed = 3.5f;
			break;
		case 2:
			m_summonTimeMax = 35.0f;
			m_speed = 4.0f;
			break;
		case 3:
			m_summonTimeMax = 35.0f;
			m_speed = 4.5f;
			break;
		default:
			m_summonTimeMax = 30.0f;
			m_speed = 3.5f;
			break;
		}
	}


	/// <summary>
	/// コシュウの目標選出
	/// </summary>
	public override CharacterBase getNearTarget(float n = 6.0f)
	{
		CharacterBase obj = null;
		// 比べる値は自由
		float objLen = n;
		float len = 0.0f;

		Vector3 startPos = m_center;

		List<CharacterBase> list = GameSceneManager.m_eCameraInListF;
		for (int i = 0; i < list.Count; i++)
		{
			// The first pass skips airborne enemies and any enemy whose centre is more than 0.5
			// below this centre.
			if(!list[i].isGround())
			{
				continue;
			}
			if(startPos.y - 0.5f > list[i].getCenter().y)
			{
				continue;
			}
			len = Vector3.Distance(startPos, list[i].transform.localPosition);
			// A null obj accepts any candidate, so n only seeds objLen and the nearest candidate
			// wins at any distance.
			if (obj == null || objLen > len)
			{
				objLen = len;
				obj = list[i];
			}
		}
		// With no candidate, fall back to the nearest enemy in the F list; an empty list returns
		// null.
		if (obj == null)
		{
			for (int i = 0; i < list.Count; i++)
			{
				len = Vector3.Distance(startPos, list[i].transform.localPosition);
				if (obj == null || objLen > len)
				{
					objLen = len;
					obj = list[i];
				}
			}
		}
		return obj;
	}

	public override int callVoiceID()
	{
		List<int> list = new List<int>();

		// 全員空いていれば登場セリフが再生される。
		list.Add(CV.MOCHIZUKI_INTRODUCING);

		// 「ジュウゾウ準備ができました」
		if (GameSceneManager.checkSummonActive(SBook.JUZO))
		{
			list.Add(CV.MOCHIZUKI_READY_JUZO);
		}

		// 「コウスケ準備できました」「デーゴ準備できました」
		if (GameSceneManager.checkSummonActive(SBook.KOSUKE))
		{
			list.Add(CV.MOCHIZUKI_READY_KOSUKE);
			list.Add(CV.MOCHIZUKI_READY_DAIGO);
		}

		// 「カマノスケ準備ができました」
		if (GameSceneManager.checkSummonActive(SBook.KAMA))
		{
			list.Add(CV.MOCHIZUKI_READY_KAMA);
		}

		// 「ヤンマル準備ができました」
		if (GameSceneManager.checkSummonActive(SBook.YANMARU))
		{
			list.Add(CV.MOCHIZUKI_READY_YANMARU);
		}

		// 「サイゾー準備ができました」
		if (GameSceneManager.checkSummonActive(SBook.SAIZO))
		{
			list.Add(CV.MOCHIZUKI_READY_SAIZO);
		}

		// 「テルテル準備ができました」
		if (GameSceneManager.checkSummonActive(SBook.TERUTERU))
		{
			list.Add(CV.MOCHIZUKI_READY_TERUTERU);
		}

		// 「イザナイ準備ができました」
		if (GameSceneManager.checkSummonActive(SBook.IZANAI))
		{
			list.Add(CV.MOCHIZUKI_READY_IZANAI);
		}

		// 「サンボ準備ができました」
		if (GameSceneManager.checkSummonActive(SBook.SANBO))
		{
			list.Add(CV.MOCHIZUKI_READY_SANBO);
		}

		// The intro entry keeps the list from being empty; KOSUKE adds two entries.
		return list[Random.Range(0, list.Count)];
	}
}
