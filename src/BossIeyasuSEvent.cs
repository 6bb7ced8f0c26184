/*
 * Drives a boss's scripted attack events. It turns an entry of the inherited parameter list into
 * the melee collision's hit data, spawns one of three projectile kinds by id, and passes animation
 * and speed changes to the serialized crest effect. Only the id 2 attack is remembered, in
 * m_gomonAttack, so that checkEndGomonC can report when it has ended and deleteGomonC can finish
 * it, drop the reference and set the crest speed back to 1.
 */
using System.Collections.Generic;
using Talvenor;
using UnityEngine;

/// <summary>
/// 家康戦用のイベントクラス
/// </summary>
public class BossIeyasuSEvent : EnemyEventBase
{
    [SerializeField]
    List<GameObject> m_bulletList;

    [SerializeField]
    BossIeyasuSGomon m_gomonEf;

    [SerializeField]
    List<GameObject> m_summonEnemy;

    /// <summary>
    /// Set only by shot(2) and cleared only by deleteGomonC; null means no crest attack is active.
    /// </summary>
    BossIeyasuSGomonAttack m_gomonAttack;

    /// <summary>
    /// 御紋のSEエフェクトの状態変更
    /// </summary>
    /// <param name="index">変更番号</param>
    public void gomonState(int index)
    {
        m_gomonEf.changeAnim(index);
    }

    /// <summary>
    /// 御紋のスピード変更
    /// </summary>
    /// <param name="speed">スピード</param>
    public void gomonSpeed(float speed)
    {
        m_gomonEf.changeSpeed(speed);
    }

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
        if (m_charaBase.getScale().x < 0f)
        {
            // Facing is read from the sign of the scale's x, so with scale.x = -1 a push-back of
            // (2, 1) becomes (-2, 1) and the hit knocks the target to the left.
            sendAp.m_pushBack.x *= -1f;
        }

        //パラメータ設定
        m_attackCollision.setAttackParam(sendAp);
    }

    /// <summary>
    /// Spawns the projectile for the given id, and ids other than 0, 1 and 2 do nothing. Each spawn
    /// starts at the attack collision's position and is handed to the task manager with
    /// addTaskTail.
    /// </summary>
    public override void shot(int id)
    {
        float moveSpeed = 6f;
        Vector3 scale = m_charaBase.getScale();

        if (id == 0)
        {
            moveSpeed = m_charaBase.getSpeedBullet1();

            // The direction follows the facing, so scale.x = -1 sends the bullet left along x.
            Vector3 moveDir = new Vector3(scale.x, 0, 0);
            Vector3 createPos = this.m_attackCollision.transform.position;
            AttackBullet bulletSc = null;
            //生成
            GameObject bulletGo = GameObject.Instantiate(m_bulletList[0]);
            bulletGo.transform.SetParent(GameSceneManager.m_mapObjectsParent, false);
            bulletGo.transform.position = this.m_attackCollision.transform.position;
            bulletSc = bulletGo.GetComponent<AttackBullet>();
            bulletSc.setupPowPlus(moveDir, moveSpeed, 3, m_charaBase.getPowAdd());
            Talvenor.StMonoBehaviourTaskManager.addTaskTail(bulletSc, 1);
        }
        else if (id == 1)
        {
            // One leaf goes forward, one goes backward and one goes half forward but higher. With
            // scale.x = -1 the offsets are (-1, 0.5), (1, 0.5) and (-0.5, 1).
            Vector3[] startOffsetPositionArray = new Vector3[] {
                new Vector3(scale.x, 0.5f, 0),
                new Vector3(-scale.x, 0.5f, 0),
                new Vector3(scale.x * 0.5f, 1, 0) };

            moveSpeed = m_charaBase.getSpeedBullet1();

            Vector3 createPos = this.m_attackCollision.transform.position;
            BossIeyasuSEnemyLeaf bulletSc = null;
            //生成
            GameObject bulletGo = null;
            for(int i = 0; i < 3; i++)
            {
                bulletGo = GameObject.Instantiate(m_bulletList[1]);
                bulletGo.transform.SetParent(GameSceneManager.m_mapObjectsParent, false);
                bulletGo.transform.position = this.m_attackCollision.transform.position;
                bulletSc = bulletGo.GetComponent<BossIeyasuSEnemyLeaf>();
                bulletSc.setup(startOffsetPositionArray[i], moveSpeed, 3);
                // The integer Random.Range excludes its upper bound, so an index from 0 to 3 is
                // picked and m_summonEnemy needs at least four entries. The grandparent transform
                // and this character are passed along with it.
                bulletSc.setEnemy(m_summonEnemy[Random.Range(0, 4)], transform.parent.parent, m_charaBase);
                Talvenor.StMonoBehaviourTaskManager.addTaskTail(bulletSc, 1);
            }

            // Played once for the whole volley, after the loop.
            GameSceneManager.playSe(19);
        }
        else if (id == 2)
        {
            Vector3 startOffsetPos = new Vector3(0, 0, 0);
            Vector3 createPos = this.m_attackCollision.transform.position;
            //生成
            GameObject bulletGo = GameObject.Instantiate(m_bulletList[2]);
            bulletGo.transform.SetParent(GameSceneManager.m_mapObjectsParent, false);
            bulletGo.transform.position = this.m_attackCollision.transform.position;
            // The reference is kept so later events can poll or end this attack.
            m_gomonAttack = bulletGo.GetComponent<BossIeyasuSGomonAttack>();
            m_gomonAttack.setupPowPlus(startOffsetPos, 0, 0, m_charaBase.getPowAdd());
            Talvenor.StMonoBehaviourTaskManager.addTaskTail(m_gomonAttack, 1);
        }
    }

    /// <summary>
    /// 分身する
    /// </summary>
    public void bunshin()
    {
        ((BossIeyasuS)m_charaBase).bunshin();
    }

    /// <summary>
    /// C攻撃が終わったかどうか確認
    /// </summary>
    /// <returns></returns>
    public bool checkEndGomonC() {
        // Returning true when nothing is active lets a caller waiting on this attack move on if
        // shot(2) never ran or deleteGomonC already cleared it.
        if (m_gomonAttack == null) {
            return true;
        }
        return m_gomonAttack.checkEnd();
    }

    /// <summary>
    /// C攻撃を消す
    /// </summary>
    public void deleteGomonC() {
        if (m_gomonAttack == null) {
            return;
        }
        m_gomonAttack.finish();
        m_gomonAttack = null;
        // The crest speed is reset only when an attack was actually removed.
        gomonSpeed(1f);
    }
}
