/*
 * Handles a boss's attack events. It copies an inherited parameter entry into the melee
 * collision's hit data, and it fires either a three-bullet forward spread or a single bullet aimed
 * at a locked point. targetLock must run before an aimed shot, because it places the marker and
 * stores the point in m_targetPos that the shot steers toward. Without it, the field keeps its
 * default of the origin.
 */
using System.Collections.Generic;
using Talvenor;
using UnityEngine;

/// <summary>
/// 重蔵戦用のイベントクラス
/// </summary>
public class BossJuzoEvent : EnemyEventBase
{
    [SerializeField]
    List<GameObject> m_bulletList;

    [SerializeField]
    GameObject m_target;

    /// <summary>
    /// Built by the first shot that needs it, from m_apList[0] or m_apList[1], with the power bonus
    /// added once. Later shots reuse the same object, so a bonus change made afterwards is not
    /// picked up.
    /// </summary>
    private AttackParam m_sendParamF;
    private AttackParam m_sendParamB;

    /// <summary>
    /// ヒロインの座標情報
    /// </summary>
    protected Vector3 m_targetPos;

    /// <summary>
    /// 攻撃の衝突判定パラメータの設定
    /// </summary>
    /// <param name="paramIndex">Paramの指定番号</param>
    public override void setParam_Attack(int paramIndex)
    {
        //攻撃の判定パラメータを生成
        AttackParam sendAp = new AttackParam();
        sendAp.setup(m_apList[paramIndex]);

        // 攻撃音を鳴らす
        if (sendAp.m_swingSe >= 0)
        {
            GameSceneManager.playSe(sendAp.m_swingSe);
        }

        //キャラクターが左方向を向いていたら吹き飛ばす向きを逆にする
        if (m_charaBase.getScale().x < 0)
        {
            sendAp.m_pushBack.x *= -1;
        }

        //パラメータ設定
        m_attackCollision.setAttackParam(sendAp);
    }

    /// <summary>
    /// Id 0 fires the spread, and any other id fires the aimed bullet.
    /// </summary>
    public override void shot(int id)
    {
        float moveSpeed = 6f;
        Vector3 scale = m_charaBase.getScale();

        if (id == 0)
        {
            //生成
            if (m_sendParamF == null)
            {
                m_sendParamF = new AttackParam();
                m_sendParamF.setup(m_apList[0]);
                m_sendParamF.m_damage += m_charaBase.getPowAdd();
            }

            moveSpeed = m_charaBase.getSpeedBullet1();

            // All three bullets move forward with the facing: one 0.25 up, one 0.25 down and one
            // level.
            Vector3[] startOffsetPositionArray = new Vector3[] {
                new Vector3(scale.x, 0.25f, 0),
                new Vector3(scale.x, -0.25f, 0),
                new Vector3(scale.x, 0, 0) };

            Vector3 createPos = this.m_attackCollision.transform.position;

            AttackBullet bulletSc = null;

            //生成
            for (int i = 0; i < 3; i++)
            {
                GameObject bulletGo = GameObject.Instantiate(m_bulletList[1]);
                bulletGo.transform.position = this.m_attackCollision.transform.position;
                bulletSc = bulletGo.GetComponent<AttackBullet>();
                // The same cached parameter object is passed to every bullet of the spread.
                bulletSc.setup(startOffsetPositionArray[i], moveSpeed, 3, m_sendParamF);
                Talvenor.StMonoBehaviourTaskManager.addTaskTail(bulletSc, 1);
            }
        }
        else
        {
            if (m_sendParamB == null)
            {
                m_sendParamB = new AttackParam();
                m_sendParamB.setup(m_apList[1]);
                m_sendParamB.m_damage += m_charaBase.getPowAdd();
            }

            moveSpeed = m_charaBase.getSpeedBullet2();

            Vector3 moveDir = new Vector3(0, 0, 1f);
            Vector3 createPos = this.m_attackCollision.transform.position;

            // Aims from the spawn point at the locked point. A spawn at (2, 1, 0) and a target at
            // (5, 5, -0.03) give (3, 4, -0.03), which normalizes to about (0.6, 0.8, -0.006).
            moveDir = m_targetPos - createPos;
            moveDir.Normalize();

            AttackBullet bulletSc = null;
            //生成
            GameObject bulletGo = GameObject.Instantiate(m_bulletList[0]);
            bulletGo.transform.position = this.m_attackCollision.transform.position;
            bulletSc = bulletGo.GetComponent<AttackBullet>();
            bulletSc.setup(moveDir, moveSpeed, 3, m_sendParamB);
            Talvenor.StMonoBehaviourTaskManager.addTaskTail(bulletSc, 1);
        }
        // Played for both branches, once per call.
        GameSceneManager.playSe(59);
    }

    public void targetLock()
    {
        GameObject target = GameObject.Instantiate(m_target);
        // The stored point is the player's centre moved 0.03 toward negative z, and the aimed shot
        // uses this same point.
        m_targetPos = GameSceneManager.m_player.getCenter() + new Vector3(0, 0, -0.03f);
        target.transform.position = m_targetPos;
    }
}
