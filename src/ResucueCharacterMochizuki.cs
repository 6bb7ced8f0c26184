/*
 * Plays event animations handed in through EVENT_ANIM. After one particular clip is requested, the
 * character falls under gravity through its CharacterController. Each request plays from its first
 * frame, and the field is then cleared so it plays once.
 */
using UnityEngine;

public class ResucueCharacterMochizuki : ResucueCharacterBase {

    private CharacterController m_cc;
    private int m_phaseRescue;
    private Vector3 m_move = new Vector3();

    //--------------------------------------------------------------//
    void Start ()
    {
        m_animator = gameObject.GetComponent<Animator>();
        m_cc = gameObject.GetComponent<CharacterController>();
    }
    //--------------------------------------------------------------//
    void Update ()
    {
	    float delta = StTime.DELTA_TIME;
	    
        // イベント再生用
        if ( string.Empty != EVENT_ANIM )
        {
            m_animator.Play( EVENT_ANIM, 0, 0f );
            // Only this clip advances m_phaseRescue. Until then the switch does nothing and the
            // character stays put.
            if ( "rescue_mochizuki_02" == EVENT_ANIM )
            {
                ++m_phaseRescue;
            }
            EVENT_ANIM = string.Empty;
        }

        switch ( m_phaseRescue )
        {
            case 0:
            break;
            // 救出後
            default:
                // 重力
                bool isGround = m_cc.isGrounded;
                float gravity = 30f;

                m_animator.SetBool( "isGround", isGround );

                if ( isGround )
                {
                    // Resetting vertical speed on the ground stops gravity from piling up. Each
                    // frame then subtracts 30 × delta, and Move applies m_move × delta.
                    m_move.y = 0f;
                }
                m_move.y -= gravity * delta;

                // 移動を適用
                if ( m_cc.enabled )
                {
                    m_cc.Move( m_move * delta );
                }
            break;
        }

    }
    //--------------------------------------------------------------//
}
