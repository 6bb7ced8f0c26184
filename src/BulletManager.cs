/*
 * Keeps one reusable pool of bullet objects for each prefab in m_list and fires bullets from them.
 * Start builds an empty pool list for each prefab, so a bullet id is an index into both m_list and
 * m_poolList. Every firing method takes an object from getPoolingObj, places it, hands its
 * AttackBullet the id and this manager, configures it, and queues it with
 * StMonoBehaviourTaskManager. pooling puts an object back into the list for its id.
 */
using System.Collections.Generic;
using UnityEngine;
using Talvenor;

public class BulletManager : MonoBehaviour
{
    /// <summary>
    /// Bullet prefabs; each one needs an AttackBullet component, because the firing methods use the
    /// GetComponent result without a check.
    /// </summary>
    public List<GameObject> m_list = null;
    /// <summary>
    /// Built in Start, so calling pooling or getPoolingObj before Start runs finds it null.
    /// </summary>
    public List<List<GameObject>> m_poolList = null;

    // Use this for initialization
    void Start()
    {
        m_poolList = new List<List<GameObject>>();
        for (int i = 0; i < m_list.Count; ++i)
        {
            m_poolList.Add(new List<GameObject>());
        }
    }

    /// <summary>
    /// Only appends to the list for id; the object's active state and parent are left as they are.
    /// </summary>
    public virtual void pooling(int id, GameObject obj)
    {
        m_poolList[id].Add(obj);
    }
    public virtual GameObject getPoolingObj(int id)
    {
        GameObject poolObj = null;

        // An empty pool makes a new instance, parented under the map objects root with
        // worldPositionStays false; a reused object keeps its current parent.
        if (m_poolList[id].Count <= 0)
        {
            poolObj = Instantiate(m_list[id]);
            poolObj.transform.SetParent(GameSceneManager.m_mapObjectsParent, false);
        }
        else
        {
            // Takes the oldest entry, making reuse first-in first-out, and activates it before
            // removing it from the pool.
            poolObj = m_poolList[id][0];
            poolObj.SetActive(true);
            m_poolList[id].RemoveAt(0);
        }
        return poolObj;
    }

    public virtual void shuriken(Vector3 dir, float speed, float time)
    {
        // Shuriken variants always use pool 0, the first prefab in m_list.
        int id = 0;
        AttackBullet task = null;
        GameObject poolObj = getPoolingObj(id);
        poolObj.transform.position = transform.position;
        task = poolObj.GetComponent<AttackBullet>();
        // The id given here is the pool index, so the bullet is tied to the same list that
        // getPoolingObj took it from.
        task.setManager(id, this);
        task.setup(dir, speed, time);
        StMonoBehaviourTaskManager.addTaskTail(task, 1);
    }
    public virtual void shuriken(Vector3 dir, float speed, float time, Vector3 pos)
    {
        int id = 0;
        AttackBullet task = null;
        GameObject poolObj = getPoolingObj(id);
        // Uses the given world position instead of this manager's position.
        poolObj.transform.position = pos;
        task = poolObj.GetComponent<AttackBullet>();
        task.setManager(id, this);
        task.setup(dir, speed, time);
        StMonoBehaviourTaskManager.addTaskTail(task, 1);
    }
    public virtual void shurikenOffset(Vector3 dir, float speed, float time, Vector3 offset)
    {
        int id = 0;
        AttackBullet task = null;
        GameObject poolObj = getPoolingObj(id);
        // Spawns relative to this manager, so an offset of (1,0,0) from a manager at (2,3,0) gives
        // (3,3,0).
        poolObj.transform.position = transform.position + offset;
        task = poolObj.GetComponent<AttackBullet>();
        task.setManager(id, this);
        task.setup(dir, speed, time);
        StMonoBehaviourTaskManager.addTaskTail(task, 1);
    }
    public virtual GameObject bullet(int id, Vector3 dir, float speed, float time)
    {
        AttackBullet task = null;
        GameObject poolObj = getPoolingObj(id);
        poolObj.transform.position = transform.position;
        task = poolObj.GetComponent<AttackBullet>();
        task.setManager(id, this);
        task.setup(dir, speed, time);
        StMonoBehaviourTaskManager.addTaskTail(task, 1);

        return poolObj;
    }
    public virtual GameObject bullet(int id, Vector3 dir, float speed, float time, Vector3 pos)
    {
        AttackBullet task = null;
        GameObject poolObj = getPoolingObj(id);
        poolObj.transform.position = pos;
        task = poolObj.GetComponent<AttackBullet>();
        task.setManager(id, this);
        task.setup(dir, speed, time);
        StMonoBehaviourTaskManager.addTaskTail(task, 1);

        return poolObj;
    }
    public virtual GameObject bullet(int id, Vector3 dir, float speed, float time, Vector3 pos, AttackParam ap)
    {
        AttackBullet task = null;
        GameObject poolObj = getPoolingObj(id);
        poolObj.transform.position = pos;
        task = poolObj.GetComponent<AttackBullet>();
        task.setManager(id, this);
        // This overload passes the AttackParam through to setup, unlike the others.
        task.setup(dir, speed, time, ap);
        StMonoBehaviourTaskManager.addTaskTail(task, 1);

        return poolObj;
    }

    public virtual GameObject bulletPowPlus(int id, Vector3 dir, float speed, float time, int powAdd)
    {
        AttackBullet task = null;
        GameObject poolObj = getPoolingObj(id);
        poolObj.transform.position = transform.position;
        task = poolObj.GetComponent<AttackBullet>();
        task.setManager(id, this);
        // setupPowPlus receives powAdd in place of the plain setup call.
        task.setupPowPlus(dir, speed, time, powAdd);
        StMonoBehaviourTaskManager.addTaskTail(task, 1);

        return poolObj;
    }
}
