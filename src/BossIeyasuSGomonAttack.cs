/*
 * A fixed-position hazard driven by a phase counter in execUpdate. It waits 1.5 seconds, enables
 * its collider with a sound, keeps it on for 2 seconds, then turns it off and waits another 1.5
 * seconds before reaching phase 3. checkEnd reports that final phase to the caller, which must
 * then call finish to remove the object. While the collider is on, OnTriggerStay damages each
 * character at most once per second, sharing m_hitDataList with the countdown loop in execUpdate.
 */
using Talvenor;
using UnityEngine;

/// <summary>
/// 御紋側の攻撃処理を管理しているクラス
/// </summary>
public class BossIeyasuSGomonAttack : AttackBullet {

    int m_phase;
    float m_time_phase;
    Collider m_collider;

    Vector3 m_position = new Vector3();
    /// <summary>
    /// Never changed here, so every frame the transform's scale is reset to 1,1,1.
    /// </summary>
    Vector3 m_scale = new Vector3(1, 1, 1);

    /// <summary>
    /// Startメソッド呼び出し時、それぞれの派生クラスでUpdateメソッド作成前に呼び出し
    /// </summary>
    public override void initStart()
    {
        base.initStart();
        // Cached here because phases 0 and 1 toggle it, so initStart must run before the first
        // execUpdate.
        m_collider = GetComponent<Collider>();
    }

    /// <summary>
    /// フレーム毎にしたい処理を追加
    /// </summary>
    public override void execUpdate()
    {
        float deltaTime = StTime.DELTA_TIME;

        //Transformの取得
        if (m_transform == null)
        {
            m_transform = GetComponent<Transform>();
        }

        //インターバル制の衝突処理
        for (int i = 0; i < m_hitDataList.Count; ++i)
        {
            // Counts down each recorded hit; when one expires, stepping i back keeps the entry
            // that slid into slot i from being skipped.
            m_hitDataList[i].m_interval -= deltaTime;
            if (m_hitDataList[i].m_interval <= 0)
            {
                m_hitDataList.RemoveAt(i);
                --i;
            }
        }

        // No phase moves the object, so the value read here is written back unchanged below.
        m_position = m_transform.localPosition;

        switch (m_phase) {
            case 0:
                m_time_phase += deltaTime;
                // Phase 0 is the warm-up: the collider stays off, so nothing can be hit yet.
                if (m_time_phase > 1.5)
                {
                    m_time_phase = 0;
                    m_collider.enabled = true;
                    GameSceneManager.playSe(62);
                    m_phase++;
                }
                break;

            case 1:
                m_time_phase += deltaTime;
                if (m_time_phase > 2)
                {
                    m_time_phase = 0;
                    m_collider.enabled = false;
                    // Phase 1 ends after 2 seconds of active collider.
                    m_phase++;
                }
                break;

            case 2:
                m_time_phase += deltaTime;
                if (m_time_phase > 1.5)
                {
                    m_time_phase = 0;
                    // There is no case 3, so the phase stays at 3 and the timer stops advancing.
                    m_phase++;
                }
                break;
        }

        m_transform.localPosition = m_position;
        m_transform.localScale = m_scale;
    }

    /// <summary>
    /// 衝突判定(トリガー=trueのオブジェクトに衝突)
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerEnter(Collider other)
    {

    }

    /// <summary>
    /// 衝突判定が衝突したままになっているとき(接続時にしか呼ばれない)
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerStay(Collider other)
    {
        //インターバル制の衝突処理
        for (int i = 0; i < m_hitDataList.Count; ++i)
        {
            // A character hit within the last second is still listed, so it takes no damage until
            // its entry expires.
            if (m_hitDataList[i].m_obj == other.gameObject)
            {
                return;
            }
        }

        CharacterBase cSc = other.GetComponent<CharacterBase>();
        if (cSc == null)
        {
            return;
        }
        // Characters outside the camera are ignored.
        if (!cSc.checkCameraIn())
        {
            return;
        }

        BulletHitData bulData = new BulletHitData();
        // Example: a character standing inside the hazard is hit, then hit again about one second
        // later, once execUpdate has counted this entry down to zero.
        bulData.m_interval = 1f;
        bulData.m_obj = other.gameObject;
        m_hitDataList.Add(bulData);
        //ダメージ判定
        cSc.damage(m_paramSend);

        //攻撃が当たった音
        GameSceneManager.playSe(m_paramSend.m_hitSe);
        EffectManager.playOneShot(m_paramSend.m_hitEffect, m_transform.localPosition);
    }

    public bool checkEnd() {
        // True from the moment phase 2 finishes, and stays true because the phase never advances
        // past 3.
        if (m_phase < 3) {
            return false;
        }

        return true;
    }

    public void finish() {
        //死ぬ
        kill(true);
    }
}
