using Talvenor;
using UnityEngine;

/// <summary>
/// Bullet that can pass through several characters. m_penetrateCount of -1 means unlimited hits. A
/// positive count is decremented per damaging hit, and reaching 0 ends the bullet on the next
/// execUpdate. Example: a count of 2 ends it right after the second hit. When it touches something
/// that is not a character and m_wallPenetrate is off, it stops and lingers 1 second with its
/// animator off. Each setup overload clears the hit list so a reused bullet can hit the same
/// targets again.
/// </summary>
public class AttackBulletPenetrate : AttackBullet
{
    [SerializeField]
    private bool m_wallPenetrate;
    /// <summary>
    /// Set to 0, the count never changes and never ends the bullet early.
    /// </summary>
    private int m_penetrateCount = -1;

    public override void execUpdate()
    {
        float dt = StTime.DELTA_TIME;

        if (m_hitWall == false)
        {
            m_transform.localPosition += m_moveDir * m_speed * dt;
        }
        m_time_live -= dt;
        if (m_time_live <= 0.0f)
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
    }

    public override void setup(Vector3 dir, float speed, float time)
    {
        base.setup(dir, speed, time);
        m_hitList.Clear();
    }

    public override void setupPowPlus(Vector3 dir, float speed, float time, int powAdd)
    {
        base.setupPowPlus(dir, speed, time, powAdd);
        m_hitList.Clear();
    }

    public override void setup(Vector3 dir, float speed, float time, AttackParam ap)
    {
        base.setup(dir, speed, time, ap);
        m_hitList.Clear();
    }

    private void OnTriggerEnter(Collider other)
    {
        for(int i = 0; i < m_hitList.Count; ++i)
        {
            if (m_hitList[i] == other.gameObject) { return; }
        }
        // Objects are recorded before the camera and direction checks, so a character skipped here
        // is never hit later by this bullet.
        m_hitList.Add(other.gameObject);

        CharacterBase cb = other.GetComponent<CharacterBase>();
        if (cb == null)
        {
            if (m_wallPenetrate == false)
            {
                m_hitWall = true;
                m_time_live = 1.0f;

                if (m_animator != null)
                {
                    m_animator.enabled = false;
                }
            }
            return;
        }

        if (cb.checkCameraIn() == false) { return; }
        //弾が後ろから前を向いて移動してきたなら当てない
        if (0.0f < m_moveDir.z)
        {
            if (cb.getPosition().z <= 0.0f)
            {
                return;
            }
        }

        cb.damage(m_paramSend);
        GameSceneManager.playSe(m_paramSend.m_hitSe);
        EffectManager.playOneShot(m_paramSend.m_hitEffect, m_transform.localPosition);

        if (m_penetrateCount == -1) { return; }

        if (0 < m_penetrateCount)
        {
            m_penetrateCount -= 1;
            if (m_penetrateCount == 0)
            {
                m_time_live = 0.0f;
            }
        }
    }

    public override void setPenetrateCount(int c)
    {
        m_penetrateCount = c;
    }
}
