/*
 * Each frame, pulls particles in their last second of life toward the player's center. Positions
 * are turned into world space using the position captured in Start, with Y and Z swapped both
 * ways. The result is lerped toward GameSceneManager.m_player.getCenter() and written back. At
 * most 50 particles are read and written per frame.
 */
using UnityEngine;

public class ConvergeParticlePlayer : MonoBehaviour
{
    private ParticleSystem m_ps;
    private float m_time;
    private Vector3 m_position;
    private ParticleSystem.Particle[] m_particles = new ParticleSystem.Particle[50];

    // Use this for initialization
    void Start()
    {
        m_ps = GetComponent<ParticleSystem>();
        // Captured once, so later movement of this object is not reflected in the conversion.
        m_position = this.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        //パーティクルの状態取得（初速を変更する場合StartLifetimeを参照して書く）
        int count = m_ps.GetParticles(m_particles);

        //反復処理（条件にあわせ反復処理の処理変更）
        Vector3 pos = new Vector3();
        Vector3 temp = new Vector3();
        Vector3 offset = new Vector3();
        for (int i = 0; i < count; i++)
        {
            // The lerp factor is 1 - remaining/start and is reapplied to the already-moved
            // position each frame. With start 2 s and 0.5 s left, the particle moves 75% of the
            // way this frame.
            float nokori = m_particles[i].remainingLifetime;
            float nokoriall = m_particles[i].startLifetime;
            if (nokori <= 1.0f)
            {
                pos = m_particles[i].position;
                // Y and Z are exchanged here and again at 384–386, so the round trip is symmetric.
                temp.Set(m_position.x + pos.x, m_position.y + pos.z, m_position.z + pos.y);
                
                offset = Vector3.Lerp(temp, GameSceneManager.m_player.getCenter(), 1.0f - (nokori / nokoriall)); 

                temp = offset - m_position;
                pos.x = temp.x;
                pos.y = temp.z;
                pos.z = temp.y;

                // Only particles with at most 1 s left are changed; the rest are written back as
                // read.
                m_particles[i].position = pos;
            }
        }

        //ParticleSystemにパーティクルを設定
        m_ps.SetParticles(m_particles, count);
    }
}
