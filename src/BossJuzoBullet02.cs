/*
 * A straight-flying bullet whose first child sprite spins at 360 degrees per second. It moves by
 * m_moveDir * m_speed each frame and removes itself when it hits a wall or when m_time_live runs
 * out, passing true to kill when it has no manager and false otherwise.
 */
using Talvenor;
using UnityEngine;

public class BossJuzoBullet02 : AttackBullet
{
    private Transform m_spriteTrasnform;

    /// <summary>
    /// Replaces the base setup without calling it; only the transform, animator, default layer and
    /// sprite child are set.
    /// </summary>
    public override void initStart()
    {
        //初期化
        m_transform = transform;
        m_animator = GetComponent<Animator>();
        m_layerDef = gameObject.layer;
        m_spriteTrasnform = m_transform.GetChild(0);
    }

    /// <summary>
    /// 通常処理
    /// </summary>
    public override void execUpdate()
    {
        float deltaTime = StTime.DELTA_TIME;

        //ステージ飛び出し対策
        m_time_start -= deltaTime;

        if (m_hitWall)
        {
            //壁にあたっていたら即消滅
            if (m_manager == null)
            {
                kill(true);
            }
            else
            {
                kill(false);
            }
        }
        else
        {
            //移動
            m_transform.localPosition += m_moveDir * m_speed * deltaTime;
        }

        //指定時間旅立ったら消す
        m_time_live -= deltaTime;
        if (m_time_live <= 0)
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

        // Spins only the sprite child, so the movement direction is not affected.
        m_spriteTrasnform.localEulerAngles += new Vector3(0,0,360) * deltaTime;
    }
}
