/*
 * Spawns one enemy in place of this marker at the chosen lifecycle point. The prefab is looked up
 * by name and placed under the marker's parent at its local position and scale. It is given
 * status, action and summon data and optionally tied to a stage event, and then the marker
 * destroys itself.
 */
using UnityEngine;

public class EnemyCreateMarker : MonoBehaviour
{
	public enum TIMING
	{
		AWAKE,
		START,
		UPDATE,
	};

	[SerializeField]public TIMING m_timing;

	// CreateData
	[SerializeField]public string m_name;
	[SerializeField]public GameParam_Status m_status;
	[SerializeField]public EnemyAction m_action;
	[SerializeField]public StageEventAccess m_event;

	[SerializeField]public bool m_summon;
	// 召喚した親
	protected CharacterBase m_summonMaster;

	void Awake()
	{
		if(m_timing == TIMING.AWAKE)
		{
			create();
		}
	}

	void Start()
	{
		if(m_timing == TIMING.START)
		{
			create();
		}
	}

	void Update()
	{
		if(m_timing == TIMING.UPDATE)
		{
			create();
		}
	}

	public void create()
	{
		// A missing manager or prefab returns without destroying the marker, so UPDATE timing
		// retries every frame while AWAKE and START give up.
		if(GameSceneManager.m_enemyManager == null) return;

		GameObject prefab = GameSceneManager.m_enemyManager.getEnemyPrefab(m_name);
		if (prefab == null) return;

		GameObject obj = GameObject.Instantiate(prefab);
		obj.transform.SetParent(this.transform.parent, false);
		obj.transform.localPosition = this.transform.localPosition;
		obj.transform.localScale = this.transform.localScale;

		EnemyBaseEa enemy = obj.GetComponent<EnemyBaseEa>();
		enemy.setEnemyData(m_status, m_action, m_summon);
		if (m_summon)
			enemy.setSummonMaster(m_summonMaster);

		if(m_event != null)
		{
			enemy.setEnemyEventFlag(true);
			m_event.addEventChara(enemy);
		}

		GameObject.Destroy(this.gameObject);
	}

	public void setSummonMaster(CharacterBase master)
	{
		m_summonMaster = master;
	}

}
