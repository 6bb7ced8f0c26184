/*
 * On its first frame, swaps itself for the prefab matching its level (index lv minus one), parents
 * the copy beside itself, hands on level and summon id, then destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class SummonJuzoSelecter : SummonFighterBase
{
	[SerializeField] private List<GameObject> m_juzoPrefab = null;

	private void Start()
	{

	}

	private void Update()
	{
		// 実体化
		GameObject juzo = Instantiate(m_juzoPrefab[m_lv - 1]);
		juzo.transform.SetParent(transform.parent, false);
		SummonCharacterBase summon = juzo.GetComponent<SummonCharacterBase>();
		summon.setLv(m_lv, m_summonId);

		// 自分を削除
		Destroy(gameObject);
	}

	/// <summary>
	/// Only stores the values that Update uses to pick the prefab and pass to the copy.
	/// </summary>
	public override void setLv(int lv, int id = 0)
	{
		m_lv = lv;
		m_summonId = id;
	}

	public override void escape()
	{

	}
}
