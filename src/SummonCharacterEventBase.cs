/*
 * Base handler for a summoned character's events. Effect calls go to the serialized effect
 * manager, efficacy and finish pass to the summoned character, and sounds play through the scene
 * manager. The attack, shot and collision hooks are empty here so that subclasses can override
 * them. The sprite renderer is looked up on first use and cached.
 */
using UnityEngine;

public class SummonCharacterEventBase : MonoBehaviour {

    [SerializeField] protected SummonCharacterBase m_charaBase;
    [SerializeField] protected PlayerSetEffectManager m_efManager; // エフェクトマネージャー
    [SerializeField] protected BulletManager m_bulletManager; // 弾マネージャー

    /// <summary>
    /// Filled by spriteRenderEnable on its first successful lookup; null until then.
    /// </summary>
    private SpriteRenderer m_renderer;

//--------------------------------------------------------------//
    public virtual void effect( int id )
    {
        m_efManager.oneShot( id );
    }
//--------------------------------------------------------------//
    public virtual void effectSp( int id )
    {
        // Makes the same call as effect in this base; subclasses can override it to handle special
        // effects separately.
        m_efManager.oneShot( id );
    }
//--------------------------------------------------------------//
    public void effectStop( int id )
    {
        // The id is not used; every effect the manager holds is stopped forcibly.
        m_efManager.stopForcedAll();
    }
//--------------------------------------------------------------//
    public virtual void efficacy( int id )
    {
        m_charaBase.efficacy( id );
    }
//--------------------------------------------------------------//
    public virtual void finish()
    {
        m_charaBase.finish();
    }
//--------------------------------------------------------------//
    public virtual void shot( int id )
    {
    }
//--------------------------------------------------------------//
    public virtual void setParam_Attack( int paramIndex )
    {
    }
    //--------------------------------------------------------------//
    public virtual void collision_attack( float time )
    {
    }
    //--------------------------------------------------------------//
    public virtual void reset_attack()
    {
    }
//--------------------------------------------------------------//
    public virtual void playSe( int id )
    {
        GameSceneManager.playSe( id );
    }
//--------------------------------------------------------------//
    public virtual void spriteRenderEnable( bool flag )
    {
        // If this object has no SpriteRenderer, the lookup repeats on each call and the flag is
        // ignored.
        if ( null == m_renderer )
        {
            m_renderer = GetComponent<SpriteRenderer>();
            if ( null == m_renderer )
            {
                return;
            }
        }

        m_renderer.enabled = flag;
    }
    //--------------------------------------------------------------//
    // イベント用位置、サイズ
    //--------------------------------------------------------------//
    public virtual void setCollisionPosition( Vector3 pos )
    {
    }
    /// <summary>
    /// Empty in this base, like setCollisionPosition; overriding classes decide what the scale
    /// applies to.
    /// </summary>
    public virtual void setCollisionScale( Vector3 scale )
    {
    }
}
