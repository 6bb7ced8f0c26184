/*
 * Periodically spawns a named enemy prefab and keeps at most m_maxCreate of them alive. Update
 * removes every summon when the master has died or a scene event is running, waits out the start
 * delay, then calls create each time the timer reaches m_generateTime. Each summon is given this
 * generator through setEnemyGenerater, and removeEnemy frees its slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyGenerater : MonoBehaviour
{
	// CreateData
	[SerializeField]string					m_name;
	[SerializeField]GameParam_Status		m_status;
	[SerializeField]EnemyAction				m_action;
	// 生成間隔
	[SerializeField]float				m_generateTime;
	[SerializeField]float				m_startDelay;
	// 生成できる最大数
	[SerializeField] int				m_maxCreate;

	// 召喚主
	[SerializeField]CharacterBase		m_master;

	Transform							m_transform;
	float								m_timer;

	List<EnemyBaseEa>					m_enemyList = new List<EnemyBaseEa>();

	void Start()
	{
		m_transform = transform;
		// Starting the timer full makes the first summon appear on the first eligible frame after
		// the start delay.
		m_timer = m_generateTime;
	}

	void Update()
	{
		// 召喚主が生きていないなら居ないの
		if (m_master != null && m_master.getHpNow() <= 0)
		{
			if (m_enemyList.Count > 0)
			{
				for(int i = 0;i < m_enemyList.Count; ++i)
				{
					m_enemyList[i].summonDestroy(false);
				}

				m_enemyList.Clear();
			}
			return;
		}

		// イベント中は召喚しないの
		if(GameSceneManager.EVENT)
		{
			if(m_enemyList.Count > 0)
			{
				for(int i = 0;i < m_enemyList.Count; ++i)
				{
					m_enemyList[i].summonDestroy(false);
				}

				m_enemyList.Clear();
			}
			return;
		}

		float dtime = StTime.DELTA_TIME;

		// 実行前ならスタート遅れを稼ぐの
		if(m_startDelay > 0)
		{
			m_startDelay -= dtime;
			return;
		}

		// 召喚可能数が満たされているなら処理を中断するの
		if(m_enemyList.Count >= m_maxCreate) return;

		m_timer += dtime;
		if(m_timer >= m_generateTime)
		{
			create();
			m_timer = 0;
		}

	}

	public void removeEnemy(EnemyBaseEa e)
	{
		m_enemyList.Remove(e);
	}

	// 生成
	public void create()
	{
		if(GameSceneManager.m_enemyManager == null) return;

		GameObject prefab = GameSceneManager.m_enemyManager.getEnemyPrefab(m_name);
		if (prefab == null) return;

		GameObject obj = GameObject.Instantiate(prefab);
		obj.transform.SetParent(m_transform.parent, false);
		// Copies local position and scale under the same parent, so the summon appears where the
		// generator sits.
		obj.transform.localPosition = m_transform.localPosition;
		obj.transform.localScale = m_transform.localScale;

		EnemyBaseEa enemy = obj.GetComponent<EnemyBaseEa>();
		enemy.setEnemyData(m_status, m_action, true);
		enemy.setEnemyGenerater(this);

		m_enemyList.Add(enemy);

		// 召喚陣を表示するの
		EffectManager.playOneShot(24, m_transform.localPosition);

	}
}
