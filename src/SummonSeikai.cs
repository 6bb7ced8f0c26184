/*
 * A summon that drops onto the player from above, lands with a single area attack, and removes
 * itself later. If summons 1 and 3 are both active when it starts, it returns them and runs as a
 * combination, setting a global flag. Start places it and handles the combination check. Update
 * drives the fall, landing, wind-down and removal phases, and it advances the animator by hand
 * each frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class SummonSeikai : SummonCharacterBase
{
	protected CharacterController m_cc;

	int m_phase;
    float m_attackTime;
    bool m_changeLayer;

    Transform m_transformPlayer;
    Vector3 m_fallVec = new Vector3(0,-0.5f,0);

    bool m_combinationFlag;
    List<int> m_combinationIDList = new List<int>();

	void Start ()
    {
        setup();
		m_cc = GetComponent<CharacterController>();

        m_transformPlayer = GameSceneManager.m_player.transform;

        // Spawns 10 units above the player and slightly toward negative z, on the inactive layer
        // for now.
        m_transform.localPosition = m_transformPlayer.localPosition;
        m_transform.localPosition += new Vector3(0,10.0f,-0.01f);

        m_changeLayer = false;
        gameObject.layer = StConstant.LAYER_DEACTIVE_MAP_OBJECT;

        
        if(GameSceneManager.checkSummonActive(1) &&
            GameSceneManager.checkSummonActive(3))
        {
            GameSceneManager.forcedReturnSummonID(1);
            GameSceneManager.forcedReturnSummonID(3);
            GameSceneManager.SUMMON_COMBINATION = true;
            m_combinationFlag = true;
        }
	}
	
	void Update ()
    {
        m_deltatime = StTime.DELTA_TIME;
        switch(m_phase)
        {
            case 0:
                // The fall speed starts at 0.5 per frame and grows by 0.5 per second of fall.
                // After about 3 s without landing it passes 2, and the summon is removed.
                if(m_fallVec.y < -2.0f)
                {
                    m_phase = 10;
                }
                else
                {
                    if (!m_changeLayer)
                    {
                        // Once within 2 units above the player, the summon switches to the
                        // invincible layer. The flag makes this happen only once.
                        if (m_transform.localPosition.y - m_transformPlayer.localPosition.y <= 2.0f)
                        {
                            gameObject.layer = LayerManager.INVINCIBLE;
                            m_changeLayer = true;
                        }
                    }
                    if (!m_cc.isGrounded)
                    {
                        m_fallVec.y -= 0.5f * m_deltatime;
                        m_cc.Move(m_fallVec);
                    }
                    else
                    {
                        m_animator.Play("summon_02");
                        m_charaEvent.setParam_Attack(0);
                        m_charaEvent.collision_attack(1.5f);
                        GameSceneManager.m_cameraShake.shake(2.0f, 8);
                        m_charaEvent.effectSp(0);
                        if (m_combinationFlag)
                        {
                            CombiSummonEffectManager.effect(1, m_transform.localPosition);
                        }

                        // Phase 2 has no case, so after summon_03 starts, only the animator update
                        // runs until finish or escape.
                        m_phase++;
                    }
                }
                break;

            case 1:
                m_attackTime += m_deltatime;
                if (m_attackTime > 2.0f)
                {
                    m_animator.Play("summon_03");
                    m_phase++;
                }
                break;

            case 10:
                Destroy(gameObject);
                break;

        }
        m_animator.Update(m_deltatime);
	}
    /// <summary>
    /// Ending jumps to phase 10, so the object is destroyed on the next Update.
    /// </summary>
    public override void finish()
    {
        m_phase = 10;
    }
    public override void escape()
    {
        base.escape();
        // Only the instance that set the global combination flag clears it.
        if (m_combinationFlag)
        {
            GameSceneManager.SUMMON_COMBINATION = false;
        }
    }
}
