/*
 * A projectile that stays in place for one second, then moves along m_moveDir at m_speed until
 * m_time_live runs out. At that point it stops its particle effect and keeps moving for 2 more
 * seconds before killing itself, passing true to kill when it has no manager and false otherwise.
 * A sound repeats every second while it waits and while its lifetime runs. Hits go through
 * OnTriggerStay, and m_hitDataList limits each character to one hit per second, counted down in
 * execUpdate.
 */
using Talvenor;
using UnityEngine;

/// <summary>
/// 家康の追尾オーラ弾用クラス
/// </summary>
public class BossIeyasuSSparkBall : AttackBullet
{
    /// <summary>
    /// Counts down from 1 during phase 0; once it reaches zero the ball starts to move.
    /// </summary>
    private float m_time_phase = 1f; //動作停止時間
    int m_phase;

    ParticleSystem m_ps;
    /// <summary>
    /// Time since the particles were stopped; used to let them fade out before removal.
    /// </summary>
    float m_psDisappearTime;
    /// <summary>
    /// Starts at 0, so the first sound plays on the very first update.
    /// </summary>
    float m_seTime;

    /// <summary>
    /// Startメソッド呼び出し時、それぞれの派生クラスでUpdateメソッド作成前に呼び出し
    /// </summary>
    public override void initStart()
    {
        base.initStart();
        // Expects the particle system on the first child; initStart fails without one.
        m_ps = transform.GetChild(0).GetComponent<ParticleSystem>();
    }

    /// <summary>
    /// フレーム毎にしたい処理を追加
    /// </summary>
    public override void execUpdate()
    {
        float a_deltaTime = StTime.DELTA_TIME;

        //インターバル制の衝突処理
        for (int i = 0; i < m_hitDataList.Count; ++i)
        {
            // Counts down each recorded hit; when one expires, stepping i back keeps the next
            // entry from being skipped.
            m_hitDataList[i].m_interval -= a_deltaTime;
            if (m_hitDataList[i].m_interval <= 0)
            {
                m_hitDataList.RemoveAt(i);
                --i;
            }
        }

        switch (m_phase)
        {
            case 0:
                //待機時間
                m_time_phase -= a_deltaTime;
                if (m_time_phase <= 0f)
                {
                    m_phase++;
                }
                break;

            case 1:
                //移動
                m_transform.localPosition += m_moveDir * m_speed * a_deltaTime;

                //攻撃判定時間
                m_time_live -= a_deltaTime;
                // When the lifetime ends, Stop(true) also stops the child systems. Existing
                // particles stay visible while phase 2 keeps the ball moving.
                if (m_time_live <= 0f)
                {
                    m_ps.Stop(true);
                    m_phase++;
                }

                break;

            case 2:
                //移動
                m_transform.localPosition += m_moveDir * m_speed * a_deltaTime;

                m_psDisappearTime += a_deltaTime;
                // Two seconds after the particles stop, the ball removes itself.
                if(m_psDisappearTime > 2)
                {
                    if (m_manager == null)
                    {
                        kill(true);
                    }
                    else
                    {
                        kill(false);
                    }
                }

                break;
        }

        // A separate switch so the sound timer runs during both the wait and the flight, but not
        // during the fade-out.
        switch (m_phase)
        {
            case 0:
            case 1:
                //SEを鳴らす
                m_seTime -= a_deltaTime;
                if(m_seTime <= 0)
                {
                    // Resetting to 1 repeats the sound once per second.
                    m_seTime = 1;
                    GameSceneManager.playSe(57);
                }
                break;
        }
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
            // A character already hit within the last second is skipped until its entry expires.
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
        // Characters outside the camera take no damage.
        if (!cSc.checkCameraIn())
        {
            return;
        }

        BulletHitData bulData = new BulletHitData();
        // One-second interval: a character staying inside the ball is damaged again once
        // execUpdate removes this entry.
        bulData.m_interval = 1f;
        bulData.m_obj = other.gameObject;
        m_hitDataList.Add(bulData);
        //ダメージ判定
        cSc.damage(m_paramSend);

        //攻撃が当たった音
        GameSceneManager.playSe(m_paramSend.m_hitSe);
        EffectManager.playOneShot(m_paramSend.m_hitEffect, m_transform.localPosition);
    }
}
