/*
 * Spawns pooled spirit objects under this component's transform. It keeps an idle pool and an
 * active list per size: the medium pair serves money drops and the large pair serves skill drops.
 * Each spawn takes the first pooled instance, or instantiates a prefab and hands it its pool and
 * list through setManager. It then sets the instance up, records it as active and registers it
 * with the task manager. The lists are only created in Start, so spawning must wait until Start
 * has run.
 */
using UnityEngine;
using Talvenor;
using System.Collections.Generic;

//---------------------------------------------------------
//スピリット管理
//---------------------------------------------------------
public class SpiritManager : MonoBehaviour
{
	//***********************************************
	// フィールド
	//***********************************************

	[SerializeField]
	protected List<GameObject> m_prefab;

	/// <summary>
	/// Idle instances per size; this class only takes from the front of these, while each new
	/// instance is given its pool through setManager.
	/// </summary>
	protected List<SpiritBase> m_poolS;
	protected List<SpiritBase> m_poolM;
	protected List<SpiritBase> m_poolL;

	/// <summary>
	/// Active instances per size, appended to on every spawn.
	/// </summary>
	protected List<SpiritBase> m_listS;
	protected List<SpiritBase> m_listM;
	protected List<SpiritBase> m_listL;

	//***********************************************
	// メンバ関数
	//***********************************************

	//----------------------------------------
	// 開始
	//----------------------------------------
	private void Start()
	{
		m_poolS = new List<SpiritBase>();
		m_poolM = new List<SpiritBase>();
		m_poolL = new List<SpiritBase>();

		m_listS = new List<SpiritBase>();
		m_listM = new List<SpiritBase>();
		m_listL = new List<SpiritBase>();
	}

	//----------------------------------------
	// 生成
	//----------------------------------------
	public void create(int soul, Vector3 pos)
	{
	}

	/// <summary>
	/// The body runs before the count is tested, so a count of zero or less still spawns one large
	/// spirit; each spirit is set up with value 1.
	/// </summary>
	public void createSkill(int count, Vector3 pos)
	{
		int prefabNo = 2;
		List<SpiritBase> pool = m_poolL;
		List<SpiritBase> list = m_listL;
		SpiritBase s =null;
		do
		{
			if (pool.Count > 0)
			{
				s = pool[0];
				pool.RemoveAt(0);
			}
			else
			{
				GameObject go = GameObject.Instantiate(m_prefab[prefabNo]);
				go.transform.SetParent(this.transform, false);
				s = go.GetComponent<SpiritBase>();
				s.setManager(this, pool, list);
			}
			s.setup(prefabNo, 1, pos);
			list.Add (s);
			StMonoBehaviourTaskManager.addTaskTail(s, 2);	
			--count;
		}
		while (count > 0);
	}

	public void createMoney(int count, Vector3 pos,bool auto = false, int enterComboCount = -1)
	{
		int cost = count;
		if (cost <= 0)
		{
			return;
		}
		int combo = GameSceneManager.COMBO_COUNT;
		if (enterComboCount > 0)
		{
			combo = enterComboCount;
		}
		// From combo 10 the cost is scaled by 1 + combo / 200, capped at 3 (reached at combo 400),
		// then truncated to int; for example combo 100 turns a cost of 30 into 45.
		if (combo >= 10)
		{
			float bai = 1.0f;
			bai += combo / 200.0f;
			if (bai > 3.0f)
			{
				bai = 3.0f;
			}
			cost = (int)(cost * bai);
		}
		int prefabNo = 1;
		int number = 0;
		List<SpiritBase> pool = m_poolM;
		List<SpiritBase> list = m_listM;
		SpiritBase s =null;

		do
		{
			// Splits the cost into pieces of 50, 10 or 1 with strict tests, so 45 gives four 10s
			// and five 1s, and exactly 50 gives four 10s and ten 1s.
			if (cost > 50)
			{
				number = 50;
				cost -= 50;
			}
			else if (cost > 10)
			{
				number = 10;
				cost -= 10;
			}
			else
			{
				number = 1;
				--cost;
			}

			if (pool.Count > 0)
			{
				s = pool[0];
				pool.RemoveAt(0);
			}
			else
			{
				GameObject go = GameObject.Instantiate(m_prefab[prefabNo]);
				go.transform.SetParent(this.transform, false);
				s = go.GetComponent<SpiritBase>();
				s.setManager(this, pool, list);
			}
			s.setup(prefabNo, number, pos);
			// Set on every spawn because pooled instances are reused and would otherwise keep an
			// earlier value.
			s.autoFlag(auto);
			list.Add (s);
			StMonoBehaviourTaskManager.addTaskTail(s, 2);	
		}
		while (cost > 0);
	}

	//----------------------------------------
	// リストから削除する（プールについては別処理
	//----------------------------------------
	public void removeList(SpiritBase s)
	{
	}
}
