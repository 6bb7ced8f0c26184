/*
 * Handles melee hits from one attack collider. While another collider overlaps, each character not
 * yet in the inherited hit list is recorded once. It then gets the hit sound, hit effect, damage,
 * a possible throw target and pad vibration from the current attack parameters. Other colliders
 * are ignored unless enableSkillReclection has set the reflection flag; in that case, overlapping
 * bullets are sent back.
 */
using UnityEngine;
using Talvenor;

public class PSaizoAttackCollision : AttackCollision {

    // コンボを継続する為に相手の反撃弾を消すスキル
    private bool m_skill_reflection;

    //--------------------------------------------------------------//
    // 当たり判定で重なっている間
    //--------------------------------------------------------------//
    void OnTriggerStay( Collider other )
    {
        GameObject hitObj = other.gameObject;

        // A linear search over objects already hit. A match returns at once, so a character in the
        // list is not hit again on later physics steps of the same overlap.
        for ( int i = 0; i < m_hitList.Count; i++ )
        {
            if ( hitObj == m_hitList[i] )
            {
                return;
            }
        }

        CharacterBase enemyChara = hitObj.GetComponent<CharacterBase>();
        if ( null == enemyChara )
        {
            // Bullets are not added to the hit list, so reflection is tried on every stay
            // callback. The effect plays only when reflection reports success.
            if ( m_skill_reflection )
            {
                // 反撃弾はO.K.
                AttackBullet ab = hitObj.GetComponent<AttackBullet>();
                if ( null != ab )
                {
                    if ( ab.reflection( EBulletType.ENEMY_ROCKET ) )
                    {
                        EffectManager.playOneShot( EffectManager.REFLECTION, transform.position );
                    }
                }
            }

            return;
        }

        m_hitList.Add( hitObj );

        // SE
        if ( 0 <= m_param.m_hitSe )
        {
            GameSceneManager.playSe( m_param.m_hitSe );
        }

        // EFFECT
        if ( 0 <= m_param.m_hitEffect )
        {
            // Placing the effect at the point on the other collider's bounds nearest this attacker
            // puts it at the contact edge.
            Vector3 effectPos = other.ClosestPointOnBounds( m_transform.position );
            EffectManager.playOneShot( m_param.m_hitEffect, effectPos );
        }

        // ダメージ
        enemyChara.damage( m_param );


        // Special value 1 is a grab: the character becomes m_target only if checkThrow accepts it.
        switch ( m_param.m_special )
        {
        case 1:
            if ( enemyChara.checkThrow( ) )
            {
                m_target = hitObj;
            }
            break;
        }
    
        // VIBRATION
        if ( m_param.m_pushBack.x < 0f ) StPadController.vibrationOrder( 0.1f, 0, 0, 0f, 1f, 1f, 0f );
        else if ( m_param.m_pushBack.x > 0f ) StPadController.vibrationOrder( 0.1f, 0, 1, 0f, 1f, 1f, 0f );
        else StPadController.vibrationOrder( 0.3f, 0, -1, 0f, 1f, 1f, 0f );
    }
    //--------------------------------------------------------------//
    public void enableSkillReclection( )
    {
        m_skill_reflection = true;
    }
    //--------------------------------------------------------------//
}
