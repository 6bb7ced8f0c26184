/*
 * Animation-event handlers for SummonKosuke: one attaches an effect chosen by level to the player,
 * the other plays extra particles only when combination succeeds.
 */
using System.Collections.Generic;
using UnityEngine;

public class SummonKosukeEvent : SummonCharacterEventBase
{
	// お守りのプレイヤー効果
	[SerializeField]
	private List<GameObject> m_playerEfPrefab = null;

	// お守りのプレイヤー効果
	public void playerEffect(int id)
	{
		// 獲得数に応じて変更
		int lv = m_charaBase.getLv() - 1;
		// Level 1 uses index 0; false keeps the prefab's local transform under the player.
		GameObject go = Instantiate(m_playerEfPrefab[lv]);
		go.transform.SetParent(GameSceneManager.m_player.transform, false);

		// 音を出す
		GameSceneManager.playSe(SE.SMN_KOSUKE_3);
	}

	public void convination(int id)
	{
		SummonKosuke kosuke = (SummonKosuke)m_charaBase;
		if (kosuke.conbination())
		{
			// 口の中に集まる粒子
			effect(3);
			// 口に入る粒子
			effect(4);
		}
	}
}
