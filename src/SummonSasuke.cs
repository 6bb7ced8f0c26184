/*
 * A summoned fighter that follows the player and fights enemies on either of two lines, a front
 * line at z = 0 and a back line, chosen by m_lineFront. act_move and act_attack send each call to
 * the front or back version of a phase-driven state machine, advanced through m_phaseActMove and
 * m_phaseActAttack. A later phase may run in the other line's method when a phase flips
 * m_lineFront. Destinations for line changes go into m_lineMovePos during one phase and are used
 * in later ones. m_intervalAttack is a cooldown shared by the move and attack machines. setLv sets
 * duration and speed per level, and stateSummonOut plays the exit animation before destroying the
 * object.
 */
using UnityEngine;
using System.Collections.Generic;

public class SummonSasuke : SummonFighterBase
{
    /// <summary>
    /// Picks the attack animation in attack phase 1: 0 plays attack_01, 1 plays bunshin_01, and any
    /// other value plays bunshin_02.
    /// </summary>
    int m_attackType;
    /// <summary>
    /// m_lineMovePos is the destination of a line change or leap; m_lineMoveCenterPos and
    /// m_lineMoveVec hold the apex and current direction of the arcing leap in act_attackBack
    /// phases 50 to 52.
    /// </summary>
    Vector3 m_lineMovePos = new Vector3(), m_lineMoveCenterPos = new Vector3(), m_lineMoveVec = new Vector3();
    /// <summary>
    /// Lets the base class apply the level first, then overrides the summon duration and run speed
    /// for levels 1 to 3.
    /// </summary>
    public override void setLv(int lv, int id = 0)
    {
        base.setLv(lv,id);

        switch (lv)
        {
            case 1:
                m_summonTimeMax = 30;
                m_speed = 5;
                break;
            case 2:
                m_summonTimeMax = 35;
                m_speed = 5.5f;
                break;
            case 3:
                m_summonTimeMax = 35;
                m_speed = 6;
                break;
            // Any other level, including 0 or values above 3, gets the shortest duration and the
            // slowest speed.
            default:
                m_summonTimeMax = 30;
                m_speed = 4.5f;
                break;
        }
    }

    /// <summary>
    /// Runs the exit once per call and keeps the summon still throughout. Phase 0 starts the exit
    /// animation and moves it to the inactive layer. Phase 1 waits for the animation to end, then
    /// one more second.
    /// </summary>
    public override void stateSummonOut()
    {
        m_move.x = 0;
        m_move.y = 0;
        switch (m_phaseStateSummonOut)
        {
            case 0:
                m_animator.Play("move_line_01");
                gameObject.layer = StConstant.LAYER_DEACTIVE_MAP_OBJECT;
                // m_summonTime is reused here as the exit timer, so whatever it held before is
                // dropped.
                m_summonTime = 0;
                m_phaseStateSummonOut++;
                break;
            case 1:
                if (checkAnimEnd())
                {
                    m_summonTime += m_deltatime;
                    if (m_summonTime >= 1.0f)
                    {
                        Destroy(gameObject);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Only this object's z is zeroed, so the distance is measured as if it stood on the front line
    /// while the player's centre keeps its own z.
    /// </summary>
    public override float getPlayerDist()
    {
        Vector3 pos = m_center;
        pos.z = 0;

        return Vector3.Distance(pos, m_player.getCenter());
    }

    /// <summary>
    /// Both line variants share m_phaseActMove. A phase that flips m_lineFront therefore sends the
    /// next call into the other method at the same phase number.
    /// </summary>
    public override bool act_move()
    {
        if (m_lineFront)
        {
            return act_moveFront();
        }
        else
        {
            return act_moveBack();
        }
    }

    public override bool act_attack()
    {
        if (m_lineFront)
        {
            return act_attackFront();
        }
        else
        {
            return act_attackBack();
        }
    }

    /// <summary>
    /// True only when ground lies within VEC_UP below pos, so there is a floor to land on, and no
    /// ground blocks the straight line from this centre to pos.
    /// </summary>
    public bool checkSpcialAttack(Vector3 pos)
    {
		if(!Physics.Linecast (pos,pos-VEC_UP,GameSceneManager.LAYER_MASK_GROUND)){
			return false;
		}
        if (Physics.Linecast(m_center, pos, GameSceneManager.LAYER_MASK_GROUND))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Phase 0 decides each call between warping to the player, closing on a target and trailing
    /// the player. It writes only m_move.x and facing. Phases 1 and 2 split a warp over two calls.
    /// The method returns true only on the call that performs the teleport.
    /// </summary>
    public bool act_moveFront()
    {
        switch (m_phaseActMove)
        {
            case 0:
                // Warp only while the player stands on ground, either because m_forcedConveneFlag
                // is set or because checkWarpPlayerMotion passes and the player is further than
                // CONVENE_DIST away.
                if (m_player.isGround() && ((checkWarpPlayerMotion() && getPlayerDist() > CONVENE_DIST) || m_forcedConveneFlag))
                {
                    m_phaseActMove++;
                }
                else
                {
                    // With the attack cooldown over and a grounded target, face it and run at it,
                    // but stand still once within 1 unit in x so the attack phase can take over.
                    if ((m_intervalAttack <= 0.0f) && (m_target != null) && m_target.isGround())
                    {
                        float distX = m_target.getCenter().x - m_center.x;
                        if (distX > 0.0f)
                        {
                            m_scale.x = 1;
                        }
                        else
                        {
                            m_scale.x = -1;
                        }
                        if (Talvenor.StMath.Abs(distX) > 1.0f)
                        {
                            m_move.x = m_speed * m_scale.x;
                        }
                    }
                    else
                    {
                        // Trail the player: run toward them only when more than 1.5 units away in
                        // x and the chase pause m_intervalChaseP has expired. Resetting
                        // m_intervalMove gives the 0.3 s coast below a fresh start.
                        float distX = getPlayerDistX();
                        if ((Talvenor.StMath.Abs(distX) > 1.5f) && (m_intervalChaseP <= 0.0f))
                        {
                            m_intervalMove = 0;
                            if (distX > 0.0f)
                            {
                                m_scale.x = 1;
                            }
                            else
                            {
                                m_scale.x = -1;
                            }
                            m_move.x = m_speed * m_scale.x;
                        }
                        else
                        {
                            // Entering this branch with the pause expired starts a new 0.5 s
                            // pause, and later calls count it down. Example: the player comes
                            // within 1.4 units, the pause is set to 0.5, and chasing cannot resume
                            // until about 0.5 s of calls have passed, even if the player walks
                            // away.
                            if (m_intervalChaseP <= 0.0f)
                            {
                                m_intervalChaseP = 0.5f;
                            }
                            else
                            {
                                m_intervalChaseP -= m_deltatime;
                            }

                            // Keeps running in the current facing for up to 0.3 s of accumulated
                            // time after the chase stops, so the fighter coasts instead of halting
                            // at once.
                            if (m_intervalMove < 0.3f)
                            {
                                m_intervalMove += m_deltatime;
                                m_move.x = m_speed * m_scale.x;
                            }
                        }
                    }
                }
                break;
            // The teleport places the centre 1.5 units above the player's centre while the fighter
            // is hidden and on the inactive layer. It also sets a 0.5 s attack cooldown so it does
            // not strike on arrival.
            case 1:
                m_forcedConveneFlag = false;
                EffectManager.playOneShot(EffectManager.SMOKE, m_position);
                m_renderer.enabled = false;
                gameObject.layer = StConstant.LAYER_DEACTIVE_MAP_OBJECT;
                Vector3 playerPos = m_player.getCenter();
                playerPos.y += 1.5f;
                m_cc.Move(playerPos - m_center);
                m_intervalAttack = 0.5f;

                m_phaseActMove++;
                return true;
            // The fighter is shown again one call after the teleport, so the reveal happens at the
            // new position.
            case 2:
                m_renderer.enabled = true;
                gameObject.layer = StConstant.LAYER_OBJECT;
                GameSceneManager.playSe(SE.WARP1);
                m_charaEvent.effect(0);

                m_phaseActMove = 0;
                break;
        }
        return false;
    }
    /// <summary>
    /// Back-line version of the follow logic. It warps whenever the grounded player is out of
    /// camera, and it trails with m_waitPlayerDist instead of the fixed 1.5. The warp also moves
    /// the fighter onto the front line.
    /// </summary>
    public bool act_moveBack()
    {
        switch (m_phaseActMove)
        {
            case 0:
                // m_cameraIn comes from the base class. Here its false value, with a grounded
                // player, is the only trigger for the warp.
                if ( m_player.isGround() && !m_cameraIn )
                {
                    m_phaseActMove++;
                }
                else
                {
                    if ((m_intervalAttack <= 0.0f) && (m_target != null) && m_target.isGround())
                    {
                        float distX = m_target.getCenter().x - m_center.x;
                        if (distX > 0.0f)
                        {
                            m_scale.x = 1;
                        }
                        else
                        {
                            m_scale.x = -1;
                        }
                        if (Talvenor.StMath.Abs(distX) > 1.0f)
                        {
                            m_move.x = m_speed * m_scale.x;
                        }
                    }
                    else
                    {
                        float distX = getPlayerDistX();
                        if ((Talvenor.StMath.Abs(distX) > m_waitPlayerDist) && (m_intervalChaseP <= 0.0f))
                        {
                            m_intervalMove = 0;
                            if (distX > 0.0f)
                            {
                                m_scale.x = 1;
                            }
                            else
                            {
                                m_scale.x = -1;
                            }
                            m_move.x = m_speed * m_scale.x;
                        }
                        else
                        {
                            if (m_intervalChaseP <= 0.0f)
                            {
                                m_intervalChaseP = 0.5f;
                            }
                            else
                            {
                                m_intervalChaseP -= m_deltatime;
                            }

                            if (m_intervalMove < 0.3f)
                            {
                                m_intervalMove += m_deltatime;
                                m_move.x = m_speed * m_scale.x;
                            }
                        }
                    }
                }
                break;
            // Unlike the front warp this one has no smoke effect. It also sets m_lineFront to
            // true, so when stepped through act_move the next call lands in act_moveFront phase 2,
            // which does the same reveal.
            case 1:
                m_renderer.enabled = false;
                gameObject.layer = StConstant.LAYER_DEACTIVE_MAP_OBJECT;
                Vector3 playerPos = m_player.getCenter();
                playerPos.y += 1.5f;
                m_cc.Move(playerPos - m_center);
                
                m_move.y = 0;
                m_lineFront = true;
                m_intervalAttack = 0.5f;
                m_phaseActMove++;
                return true;
            case 2:
                m_renderer.enabled = true;
                gameObject.layer = StConstant.LAYER_OBJECT;
                GameSceneManager.playSe(SE.WARP1);
                m_charaEvent.effect(0);

                m_phaseActMove = 0;
                break;
        }
        return false;
    }

    /// <summary>
    /// Phase 0 picks an action after the cooldown: melee in reach, a random special, or a jump to
    /// the back line next to an idle target. Phases 1 and 2 play the attack and wait for idle.
    /// Phases 10 to 13 do the line change.
    /// </summary>
    public bool act_attackFront()
    {
        switch (m_phaseActAttack)
        {
            case 0:

                // The target is refreshed on every phase-0 call, even during cooldown, so
                // act_moveFront always chases the current nearest target within 6.
                m_target = getNearTarget(6);

                if (m_intervalAttack > 0)
                {
                    m_intervalAttack -= m_deltatime;
                }
                else if (m_isGround)
                {
                    if (m_target != null)
                    {
                        if (checkRayHitEnemy(0.75f))
                        {
                            m_attackType = 0;
                            m_phaseActAttack++;
                            return true;
                        }
                        else
                        {
                            // Random.Range(0, 50) gives 0 to 49, so each eligible call has a
                            // 2-in-50 chance of starting attack type 1 or 2.
                            int rand = Random.Range(0, 50);
                            if (rand < 2)
                            {
                                m_attackType = rand + 1;
                                m_phaseActAttack++;
                                return true;
                            }
                        }
                    }
                    else
                    {
                        // With no front target, look for an idle target on the back line within 20
                        // and aim 0.5 units short of it on this fighter's side in x.
                        m_target = getBackIdleTarget(20.0f);
                        if (m_target != null)
                        {
                            var pos = m_target.getCenter();
                            if (m_center.x < pos.x)
                            {
                                m_lineMovePos = pos + new Vector3(-0.5f, 0, 0);
                            }
                            else
                            {
                                m_lineMovePos = pos + new Vector3(0.5f, 0, 0);  
                            }
                            // Skip the line change if checkRayGroundPosition rejects the spot 1.0
                            // around the destination.
                            if ( checkRayGroundPosition(m_lineMovePos,1.0f) )
                            {
                                m_phaseActAttack = 10;
                                return true;
                            }
                        }
                    }

                }
                break;
            case 1:
                if (m_attackType == 0)
                {
                    m_animator.Play("attack_01");
                }
                else if (m_attackType == 1)
                {
                    m_animator.Play("bunshin_01");
                }
                else
                {
                    m_animator.Play("bunshin_02");
                }
                voiceAttack();
                m_move.x = 0;
                m_phaseActAttack++;
                return true;

            // Returning true while waiting keeps the attack in progress until the idle motion
            // returns. The 1.0 s cooldown then delays the next choice.
            case 2:
                if (checkIdleMotion())
                {
                    m_intervalAttack = 1.0f;
                    m_phaseActAttack = 0;
                }
                return true;
            case 10:
                m_animator.Play("move_line_01");
                m_move.x = 0;
                m_phaseActAttack++;
                return true;
            case 11:
                if (checkAnimEnd())
                {
                    // Clearing m_lineFront here means later calls through act_attack go to
                    // act_attackBack, whose phases 12 and 13 finish this move.
                    m_lineFront = false;
                    gameObject.layer = StConstant.LAYER_DEACTIVE_MAP_OBJECT;
                    // The jump is one CharacterController move by the offset from m_position, made
                    // on the inactive layer.
                    m_cc.Move(m_lineMovePos - m_position);

                    m_phaseActAttack++;
                }
                return true;
            // This phase breaks instead of returning, so the call reports false.
            case 12:
                gameObject.layer = StConstant.LAYER_OBJECT;
                m_animator.Play("move_line_02");
                m_phaseActAttack++;
                break;
            case 13:
                if (checkAnimEnd())
                {
                    m_animator.Play("idle_01");
                    m_intervalAttack = 0.1f;
                    m_phaseActAttack = 0;
                }
                return true;
        }
        return false;
    }
    /// <summary>
    /// Back-line counterpart of act_attackFront. Phase 0 can also start a leap to a grounded target
    /// on the front line (phases 50 to 52) or a move beside the player (phases 20 to 23).
    /// </summary>
    public bool act_attackBack()
    {
        switch (m_phaseActAttack)
        {
            case 0:

                m_target = getBackTarget(20);

                if (m_intervalAttack > 0)
                {
                    m_intervalAttack -= m_deltatime;
                }
                else if (m_isGround)
                {
                    if (m_target != null)
                    {
                        if (checkRayHitEnemy(0.75f))
                        {
                            m_attackType = 0;
                            m_phaseActAttack++;
                            return true;
                        }
                        else
                        {
                            // Random.Range(0, 2) gives 0 or 1, so the test below holds every time
                            // and a target out of melee reach always gets attack type 1 or 2.
                            int rand = Random.Range(0, 2);
                            if (rand < 2)
                            {
                                m_attackType = rand + 1;
                                m_phaseActAttack++;
                                return true;
                            }
                        }
                    }
                    else
                    {
                        // With no back-line target, look for a grounded target within 10. Its z is
                        // flattened to 0 so the leap ends on the front line.
                        m_target = getNearTargetGround(10.0f);
                        if (m_target != null)
                        {
                            m_lineMovePos = m_target.getCenter();
                            m_lineMovePos.z = 0;
                            if (checkSpcialAttack(m_lineMovePos))
                            {
                                m_phaseActAttack = 50;
                                return true;
                            }
                        }
                        // Failing a leap, move beside a grounded player, 0.5 units short of them
                        // on this fighter's side in x.
                        if (m_player.isGround())
                        {
                            var pos = m_player.getCenter();
                            if (m_center.x < pos.x)
                            {
                                m_lineMovePos = pos + new Vector3(-0.5f, 0, 0);
                            }
                            else
                            {
                                m_lineMovePos = pos + new Vector3(0.5f, 0, 0);
                            }
                            m_phaseActAttack = 20;
                            return true;
                        }
                    }

                }
                break;
            case 1:
                if (m_attackType == 0)
                {
                    m_animator.Play("attack_01");
                }
                else if (m_attackType == 1)
                {
                    m_animator.Play("bunshin_01");
                }
                else
                {
                    m_animator.Play("bunshin_02");
                }
                voiceAttack();
                m_move.x = 0;
                m_phaseActAttack++;
                return true;

            // Unlike the front version, a jump-down motion also ends the wait, since the leap
            // hands over to phase 2 in mid-air.
            case 2:
                if (checkIdleMotion() || checkJumpDownMotion())
                {
                    m_intervalAttack = 1.0f;
                    m_phaseActAttack = 0;
                }
                return true;
            case 10:
                m_animator.Play("move_line_01");
                m_move.x = 0;
                m_phaseActAttack++;
                return true;
            case 11:
                if (checkAnimEnd())
                {
                    gameObject.layer = StConstant.LAYER_DEACTIVE_MAP_OBJECT;
                    m_cc.Move(m_lineMovePos - m_position);
                    
                    m_phaseActAttack++;
                }
                return true;
            case 12:
                gameObject.layer = StConstant.LAYER_OBJECT;
                m_animator.Play("move_line_02");
                m_phaseActAttack++;
                break;
            case 13:
                if (checkAnimEnd())
                {
                    m_phaseActAttack = 0;
                }
                return true;

            // Phases 20 to 23 repeat the 10 to 13 sequence but stay on the back line until the
            // landing animation ends, then switch to the front.
            case 20:
                m_animator.Play("move_line_01");
                m_move.x = 0;
                m_phaseActAttack++;
                return true;
            case 21:
                if (checkAnimEnd())
                {
                    gameObject.layer = StConstant.LAYER_DEACTIVE_MAP_OBJECT;
                    m_cc.Move(m_lineMovePos - m_position);

                    m_phaseActAttack++;
                }
                return true;
            case 22:
                gameObject.layer = StConstant.LAYER_OBJECT;
                m_animator.Play("move_line_02");
                m_phaseActAttack++;
                break;
            case 23:
                if (checkAnimEnd())
                {
                    m_lineFront = true;
                    m_animator.Play("idle_01");
                    m_intervalAttack = 0.1f;
                    m_phaseActAttack = 0;
                }
                return true;

            // Builds a two-leg arc. The apex is the midpoint to the destination raised 2 units.
            // Example: centre (0,0,5), destination (4,0,0), midpoint (2,0,2.5), apex (2,2,2.5),
            // first direction (2,2,-2.5) normalised.
            case 50:
                m_animator.Play("attack_03");
                voiceAttack();
                m_move.x = 0;
                m_lineMoveCenterPos = m_center + (m_lineMovePos - m_center)/2;
                m_lineMoveCenterPos.y +=2;
                m_lineMoveVec = m_lineMoveCenterPos - m_center;
                m_lineMoveVec.Normalize();
                m_phaseActAttack++;
                return true;
            // The first leg flies at 0.8 times the run speed until the centre reaches the apex
            // height. The direction is then re-aimed straight at the destination.
            case 51:
                m_move = m_lineMoveVec * m_speed *0.8f;
                if (m_center.y >= m_lineMoveCenterPos.y)
                {
                    m_lineMoveVec = m_lineMovePos - m_center ;
                    m_lineMoveVec.Normalize();
                    
                    m_phaseActAttack++;
                }
                return true;
            // The second leg ends once the centre reaches z 0 or less. Setting m_lineFront sends
            // phase 2 to act_attackFront, whose wait ends only on the idle motion.
            case 52:
                m_move = m_lineMoveVec * m_speed *0.8f;
                if (m_center.z <= 0)
                {
                    m_lineFront = true;
                    m_animator.Play("attack_04");
                    voiceAttack();
                    m_phaseActAttack = 2;
                }
                return true;
        }
        return false;
    }
    /// <summary>
    /// Builds a weighted list of voice ids from the active summons and returns one uniformly at
    /// random.
    /// </summary>
    public override int callVoiceID()
    {
        List<int> callList = new List<int>();

        // 912 is always added, so the list is never empty and the random index is always valid.
        callList.Add(912);
        if (GameSceneManager.checkSummonActive(0))
        {
            callList.Add(914);
        }
        if (GameSceneManager.checkSummonActive(1))
        {
            callList.Add(916);
        }
        if (GameSceneManager.checkSummonActive(2))
        {
            // Summon 2 adds two entries, so its lines are twice as likely as any single entry.
            // Example: with only summons 0 and 2 active the list is 912, 914, 918, 920, and each
            // id has a 1-in-4 chance.
            callList.Add(918);
            callList.Add(920);
        }
        
        if (GameSceneManager.checkSummonActive(3))
        {
            callList.Add(922);
        }
        if (GameSceneManager.checkSummonActive(4))
        {
            callList.Add(924);
        }
        if (GameSceneManager.checkSummonActive(5))
        {
            callList.Add(926);
        }
        if (GameSceneManager.checkSummonActive(6))
        {
            callList.Add(928);
        }
        if (GameSceneManager.checkSummonActive(8))
        {
            callList.Add(910);
        }
        // The int overload of Random.Range excludes its maximum, so the index covers 0 to Count-1.
        return callList[Random.Range(0,callList.Count)];
    }
}
