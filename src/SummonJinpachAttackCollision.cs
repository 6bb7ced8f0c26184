/*
 * Applies an attack's damage to each character that enters the trigger, once per character while
 * it stays in the hit list. Each overlapping collider is checked against that list, and then the
 * optional sound and effect play before damage is dealt.
 */
using UnityEngine;

public class SummonJinpachAttackCollision : AttackCollision
{
    void OnTriggerStay(Collider other)
    {
        GameObject otherGameObject = other.gameObject;

        //繰り返し判定を防ぐ
        for( int i=0; i<m_hitList.Count; ++i )
        {
            // Objects already hit return early, so staying inside the trigger across frames does
            // not deal damage again.
            if( otherGameObject == m_hitList[i] )
            {
                return;
            }
        }

        //当たった判定
        CharacterBase chara = otherGameObject.GetComponent<CharacterBase>();
        //キャラ属性持ち以外は兼ねる
        if( chara == null ) { return; }

        //キャラ属性持ち
        m_hitList.Add(otherGameObject);
        // A negative index means no sound; 0 is valid, which is why the test is >= 0.
        if( m_param.m_hitSe >= 0 )
        {
            GameSceneManager.playSe(m_param.m_hitSe);
        }
        if( m_param.m_hitEffect >= 0 )
        {
            EffectManager.playOneShot(m_param.m_hitEffect,chara.getCenter());
        }

        // Damage uses the same parameter set that chose the sound and effect.
        chara.damage(m_param);
    }
}
