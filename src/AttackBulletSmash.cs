/*
 * Spinning bullet that always flies straight and turns 1280 degrees per second around z. Every
 * object it touches is considered only once, and each on-camera CharacterBase among them is
 * damaged with the fixed effect 10. setSprite prepares a launch. It sets the sprite on the first
 * child's renderer, mirrors it by direction, plays effect 16, resets the rotation and clears the
 * hit list.
 */
using Talvenor;
using UnityEngine;

public class AttackBulletSmash : AttackBullet
{
    private SpriteRenderer m_renderer;

    public override void execUpdate()
    {
        // Unlike the other bullets, there is no wall stop: movement continues until the lifetime
        // runs out.
        this.transform.localPosition += m_moveDir * m_speed * StTime.DELTA_TIME;

        m_time_live -= StTime.DELTA_TIME;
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

        this.transform.localEulerAngles += new Vector3(0.0f, 0.0f, 1280.0f) * StTime.DELTA_TIME;

    }

    private void OnTriggerEnter(Collider other)
    {
        for (int i = 0; i < m_hitList.Count; ++i)
        {
            if (m_hitList[i] == other.gameObject) { return; }
        }
        m_hitList.Add(other.gameObject);

        CharacterBase cb = other.GetComponent<CharacterBase>();
        if (cb == null) { return; }
        if (cb.checkCameraIn() == false) { return; }

        cb.damage(m_paramSend);
        GameSceneManager.playSe(m_paramSend.m_hitSe);
        EffectManager.playOneShot((int)EffectManager.EFFECT.EFFECT_10, this.transform.localPosition);
    }

    /// <summary>
    /// The renderer is found lazily on the first child, so setSprite works even if no other setup
    /// ran first.
    /// </summary>
    private void setupRenderer()
    {
        if (m_renderer == null)
        {
            m_renderer = transform.GetChild(0).GetComponent<SpriteRenderer>();
        }
    }

    public void setSprite(Sprite sprite, int dir = 1)
    {
        setupRenderer();
        m_renderer.sprite = sprite;

        // A dir of 0 or less mirrors the sprite on x and plays the launch effect at angle 0
        // instead of 180.
        if (0 < dir)
        {
            m_renderer.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            EffectManager.playOneShotAngle((int)EffectManager.EFFECT.EFFECT_16,
                this.transform.localPosition, 180.0f);
        }
        else
        {
            m_renderer.transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
            EffectManager.playOneShotAngle((int)EffectManager.EFFECT.EFFECT_16,
                this.transform.localPosition, 0.0f);
        }

        this.transform.localEulerAngles = Vector3.zero;

        m_hitList.Clear();
    }
}
