using UnityEngine;

public class CharacterRespawn : MonoBehaviour {

	private EnemyBaseEa m_enemy;
	private float		m_time;

	// Use this for initialization
	void Start () {
		m_enemy = GetComponent<EnemyBaseEa>();
		enabled = false;
	}

	// Update is called once per frame
	void Update () {
		if (m_time <= 0) {
			if (!m_enemy.calcCameraInStart()) {
				m_enemy.enabled = true;
				m_enemy.resetPlacement();
				enabled = false;
			}
		}
		else {
			m_time -= StTime.DELTA_TIME;
		}
	}

	public void active() {
		m_time = 3.0f;
		enabled = true;
	}
}
