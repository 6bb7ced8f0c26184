/*
 * Sets up a summon's attack from the character's level. The level minus one picks both the attack
 * parameters in m_apList and a hitbox size. It also sets the special effect id.
 */
using UnityEngine;
using System.Collections.Generic;

public class SummonJinpachEvent : SummonCharacterEventBase
{
    [SerializeField]
    AttackCollision m_attackCollision;

    /// <summary>
    /// Indexed by level minus one, so only levels 1 to 3 have a size.
    /// </summary>
    Vector3[] m_hitScale = new Vector3[]
    {
        new Vector3(2f,2.8f,1f),
        new Vector3(3f,4f,1f),
        new Vector3(4f,6f,1f)
    };

    [SerializeField]
    List<GameParam_Attack> m_apList;

    public override void setParam_Attack( int paramIndex )
    {
        // paramIndex is not used; level 1 maps to index 0.
        int index = m_charaBase.getLv()-1;

        AttackParam ap = new AttackParam();
        ap.setup(m_apList[index]);
        if( m_charaBase.getScale().x < 0 )
        {
            // Mirrors the horizontal knockback when the character is flipped (negative x scale),
            // so targets are pushed in the facing direction.
            ap.m_pushBack.x *= -1;
        }

        m_attackCollision.setAttackParam(ap);

        setCollisionScale(m_hitScale[index]);
    }

    public override void collision_attack( float time )
    {
        m_attackCollision.attack(time);
    }

    public override void effectSp( int id )
    {
        int index = m_charaBase.getLv()-1;
        // The id passed in is ignored; the effect id equals the level, e.g. level 2 gives 2.
        base.effectSp( index+1 );
    }

    public override void setCollisionScale( Vector3 scale )
    {
        m_attackCollision.transform.localScale = scale;
        // Lifts the box by half its height so that, for a collider centred on its transform, it
        // grows upward from the origin; level 3's height 6 gives y 3.
        m_attackCollision.transform.localPosition = new Vector3(0,scale.y/2,0);
    }
}
