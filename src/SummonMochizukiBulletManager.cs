/*
 * Spawns the bullet prefab chosen by id at a world position under the map objects parent and sets
 * its direction, speed and time, without queuing it with the task manager.
 */
using Talvenor;
using UnityEngine;

public class SummonMochizukiBulletManager : BulletManager
{

	private void Start()
	{

	}

	private void Update()
	{

	}

	// idの弾を発射
	public override GameObject bullet(int id, Vector3 dir, float speed, float time, Vector3 pos)
	{
		AttackBullet bullet = null;
		GameObject go_b = Instantiate(m_list[id]);
		go_b.transform.SetParent(GameSceneManager.m_mapObjectsParent, false);
		go_b.transform.position = pos;
		bullet = go_b.GetComponent<AttackBullet>();
		bullet.setup(dir, speed, time);
		return go_b;
	}
}
