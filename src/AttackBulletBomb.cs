/*
 * Bullet that flies until its first contact, then turns into an explosion. It hides its sprite and
 * animator, shows its first child as the blast, and keeps the explosion alive for 0.8 seconds.
 * Every object it touches is considered only once, and each CharacterBase among them is damaged.
 * setup caches the components and clears the hit list so a reused bullet starts fresh.
 */
using Talvenor;
using UnityEngine;

public class AttackBulletBomb : AttackBullet
{
    private SpriteRenderer m_renderer;
    private GameObject m_bombEf;

    public override void initStart()
    {
        if (m_animator != null)
        {
            m_animator = GetComponent<Animator>();
        }

        if (m_renderer != null)
        {
            m_renderer = GetComponent<SpriteRenderer>();
        }

        if (m_bombEf != null)
        {
            m_bombEf = transform.GetChild(0).gameObject;
        }

        // Records the object's starting layer in m_layerDef.
        m_layerDef = gameObject.layer;
    }

    public override void execUpdate()
    {
        if (m_hitWall == false)
        {
            // Movement stops once m_hitWall is set, which happens on any contact.
            this.transform.localPosition += m_moveDir * m_speed * StTime.DELTA_TIME;
        }

        m_time_live -= StTime.DELTA_TIME;
        // The argument passed to kill depends only on whether a manager owns this bullet.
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


    public override void setup(Vector3 dir, float speed, float time, AttackParam ap)
    {
        base.setup(dir, speed, time, ap);

        m_hitList.Clear();

        if (m_animator == null)
        {
            m_animator = GetComponent<Animator>();
        }

        if (m_renderer == null)
        {
            m_renderer = GetComponent<SpriteRenderer>();
        }

        if(m_bombEf == null)
        {
            m_bombEf = transform.GetChild(0).gameObject;
        }

        // Restores the in-flight look that a previous explosion hid.
        m_renderer.enabled = true;
        m_animator.enabled = true;
        m_bombEf.SetActive(false);
    }

    private void OnTriggerEnter(Collider other)
    {
        for (int i = 0; i < m_hitList.Count; ++i)
        {
            if (m_hitList[i] == other.gameObject) { return; }
        }
        m_hitList.Add(other.gameObject);


        // Only the first contact starts the blast and sets the 0.8 second timer; later contacts
        // during the blast still deal damage but do not extend it.
        if (m_bombEf.activeSelf == false)
        {
            m_renderer.enabled = false;
            m_animator.enabled = false;
            m_bombEf.SetActive(true);

            m_time_live = 0.8f;
            GameSceneManager.playSe(m_paramSend.m_hitSe);
        }

        CharacterBase cb = other.GetComponent<CharacterBase>();
        if (cb != null)
        {
            cb.damage(m_paramSend);
        }
        m_hitWall = true;
    }
}
