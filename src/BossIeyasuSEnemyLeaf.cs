/*
 * A bullet that spawns an enemy-creation marker at its own position, under the given parent, once
 * its lifetime reaches zero, and passes its summoner on to that marker. setEnemy must be called
 * before the bullet expires, since execUpdate instantiates m_enemyPrefab.
 */
using UnityEngine;

/// <summary>
/// 家康の葉：飛んで消えた所に敵を呼ぶ（敵の生成マーカーを置き、召喚主を伝える）
/// </summary>
public class BossIeyasuSEnemyLeaf : AttackBullet
{
    GameObject m_enemyPrefab;
    Transform m_enemyParent;
    CharacterBase m_master;

    /// <summary>
    /// 呼ぶ敵の設定
    /// </summary>
    /// <param name="enemyPrefab">敵の生成マーカー</param>
    /// <param name="parent">置く先</param>
    /// <param name="master">召喚主</param>
    public void setEnemy(GameObject enemyPrefab, Transform parent, CharacterBase master)
    {
        m_enemyPrefab = enemyPrefab;
        m_enemyParent = parent;
        m_master = master;
    }

    /// <summary>
    /// 消える時に敵を呼ぶ
    /// </summary>
    public override void execUpdate()
    {
        base.execUpdate();

        if (m_time_live <= 0.0f)
        {
            GameObject obj = GameObject.Instantiate(m_enemyPrefab);
            obj.transform.SetParent(m_enemyParent, false);
            obj.transform.position = m_transform.position;
            obj.GetComponent<EnemyCreateMarker>().setSummonMaster(m_master);
        }
    }
}
