/*
 * Sets up a summon's attack from a parameter index chosen by the caller, flips the knockback to
 * match its facing, and plays a fixed special effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class SummonJuzoEvent : SummonCharacterEventBase
{
    [SerializeField]
    AttackCollision m_attackCollision;

    [SerializeField]
    List<GameParam_Attack> m_apList;

    public override void setParam_Attack( int paramIndex )
    {
        AttackParam ap = new AttackParam();
        // paramIndex must be a valid index into m_apList.
        ap.setup(m_apList[paramIndex]);
        if( m_charaBase.getScale().x < 0 )
        {
            // A negative x scale means the character is flipped, so the push direction is
            // reversed.
            ap.m_pushBack.x *= -1;
        }

        m_attackCollision.setAttackParam(ap);
    }

    //呪像
    public override void collision_attack( float time )
    {
        m_attackCollision.attack(time);
    }

    public override void effectSp( int id )
    {
        // Plays effect 3 whatever id is passed.
        base.effectSp(3);
    }

    public override void reset_attack()
    {
        m_attackCollision.reset();
    }
}
