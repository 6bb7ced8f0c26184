using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds enemy prefabs by name and forwards bullet requests to the EnemyBullet on the same
/// GameObject.
/// </summary>
public class EnemyManager : MonoBehaviour
{
	EnemyBullet	m_bullet = null;
    public List<GameObject> m_enemyPrefab = null;
    public List<Material> m_materialList = null;
    /// <summary>
    /// Read at the same index as the matching prefab, so the prefab list is expected to be no
    /// longer than this array.
    /// </summary>
    int[] m_garallyResistFlagArray = { 512, 513, 514, 517, 516, 515, 518 };

    // Use this for initialization
    void Start()
	{
		m_bullet = GetComponent<EnemyBullet> ();
	}

    public GameObject getEnemyPrefab(string name)
    {
        GameObject  enemyPrefab = null;
        
        for (int i = 0; i < m_enemyPrefab.Count; ++i)
        {
            // The first exact name match wins; with no match the method returns null and adds no
            // flag.
            if(m_enemyPrefab[i].name == name)
            {
                enemyPrefab = m_enemyPrefab[i];

                // ギャラリー登録
                GameSceneManager.addGallaryFlag(m_garallyResistFlagArray[i]);
                break;
            }
        }
        return enemyPrefab;
    }
    public GameObject bullet(int id, Vector3 dir, float speed, float time, Vector3 pos)
    {
        // m_bullet is found in Start, so these forward calls need Start to have run and an
        // EnemyBullet on this object.
        return m_bullet.bullet(id, dir, speed, time, pos);
    }
    public GameObject bullet(int id, Vector3 dir, float speed, float time, Vector3 pos, AttackParam ap)
    {
        return m_bullet.bullet(id, dir, speed, time, pos, ap);
    }
}
