/*
 * Deals this attack's damage once per object while the trigger overlaps it, and only to characters
 * standing on the ground; each hit may also play a sound and an effect.
 */
using UnityEngine;

public class SummonSeikaiAttackCollision : AttackCollision
{
    void OnTriggerStay(Collider other)
    {
        GameObject obj = other.gameObject;
        for (int i = 0; i < m_hitList.Count; i++)
        {
            if (obj == m_hitList[i])
            {
                return;
            }
        }
        CharacterBase charaBase = obj.GetComponent<CharacterBase>();
        if (charaBase == null)
        {
            return;
        }
        if (!charaBase.isGround())
        {
            return;
        }
        // Recording the object here stops later stays from hitting it again.
        m_hitList.Add(obj);

        if (m_param.m_hitSe >= 0)
        {
            GameSceneManager.playSe(m_param.m_hitSe);
        }
        if ( m_param.m_hitEffect >= 0 )
        {
            EffectManager.playOneShot(m_param.m_hitEffect, other.transform.position);
        }

        charaBase.damage(m_param);
    }
}
