/*
 * Spawns a bullet from the prefab at index id, mirrors it when fired leftward, sets it up, and
 * queues it with the task manager.
 */
using UnityEngine;

public class SummonSasukeBulletManager : BulletManager
{
    void Start()
    {
    }

    void Update()
    {
    }

    public override GameObject bullet(int id, Vector3 dir, float speed, float time, Vector3 pos)
    {
        AttackBullet bullet = null;
        GameObject obj = GameObject.Instantiate(m_list[id]);
        // Passing false keeps the prefab's local values; the world position is assigned next.
        obj.transform.SetParent(GameSceneManager.m_mapObjectsParent, false);
        obj.transform.position = pos;
        if (dir.x < 0)
        {
            obj.transform.localScale = new Vector3(-1, 1, 1);
        }

        bullet = obj.GetComponent<AttackBullet>();
        bullet.setup(dir, speed, time);
        Talvenor.StMonoBehaviourTaskManager.addTaskTail(bullet, 1);

        return obj;
    }
}
