/*
 * A fighter summon variant with its own level table, collision layers, multi-height attack rays,
 * jump rules and voice choice. It keeps SummonFighterBase's state machine and replaces only the
 * steps it overrides: the base Update calls updateLayer, and stateNormal calls act_attack and
 * act_jump each frame. setLv tunes the speed and time fields that those base methods read.
 */
using UnityEngine;
using System.Collections.Generic;

//召喚キャラクター呪像
public class SummonJuzo : SummonFighterBase
{
	/// <summary>
	/// Heights above the feet at which act_attack casts its forward enemy rays, set in the
	/// Inspector; a null or empty list means no attack can start.
	/// </summary>
	[SerializeField]
	List<float> m_checkRayHeightList;
	[SerializeField]
	float m_juzoShootRange = 2f;

    public override void updateLayer()
    {
        //通常のコリジョンの時だけ行う
        if( gameObject.layer != (int)ECOLLISION.NULL )
        {
            // Unlike the base class, a grounded fighter gets the down layer here, so this method
            // never picks the ground layer; only the base warp step sets it, until the next
            // Update.
            if( m_isGround )
            {
                //地面にいるときはこの処理
                gameObject.layer = (int)ECOLLISION.COLLISION_SUMMON_DOWN;
            }
            else
            {
                if( m_move.y > 0 || checkRayThroughGround() )
                {
                    //上昇中はこの処理
                    gameObject.layer = (int)ECOLLISION.COLLISION_SUMMON_UP;
                }
                else
                {
                    //落下中はこの処理
                    gameObject.layer = (int)ECOLLISION.COLLISION_SUMMON_DOWN;
                }
            }
        }
    }

    public override void setLv(int lv,int id=0)
    {
        base.setLv(lv,id);

        // Level 1 and any unlisted level give 30 s at speed 3.5, while levels 2 and 3 allow 35 s
        // and slow down to 3 and 2.5.
        switch(lv)
        {
        case 1:
            //Mr.僧侶と同値
            m_summonTimeMax = 30f;
            m_speed = 3.5f;
            break;
        case 2:
            m_summonTimeMax = 35f;
            m_speed = 3f;
            break;
        case 3:
            m_summonTimeMax = 35f;
            m_speed = 2.5f;
            break;
        //Mr.僧侶と同値
        default:
            m_summonTimeMax = 30f;
            m_speed = 3.5f;
            break;
        }
    }

	/// <summary>
	/// The base enemy probe with a height chosen by the caller instead of 0.5; for example, height
	/// 1, the default range 2 and radius 0.3 test 2.3 units ahead at one unit up.
	/// </summary>
	public bool checkJuzoRayHitEnemy(float height, float size=0.2f )
	{
		float cs = m_cc.radius;
		float hitSize = cs+size;

		Vector3 position = m_position;
		position.y += height;

		Vector3 dir = new Vector3(1,0,0);
		if( m_scale.x <= 0 )
		{
			dir.x *= -1;
		}

		int mask=(1<<LayerManager.ENEMY)|(1<<LayerManager.ENEMY_AIR_DOWN)|(1<<LayerManager.ENEMY_AIR_UP);
		if( Physics.Linecast( position,position + dir*hitSize ,mask) ) {return true;}//衝突確認

		return false;
	}

	public override bool act_attack()
    {
        switch( m_phaseActAttack )
        {
        case 0:
            m_target = getNearTarget();
            if( m_intervalAttack > 0 )//攻撃演出のインターバル
            {
                m_intervalAttack -= m_deltatime;
            }
            else
            {
				//経度Y方向レイ
				if( m_target != null && m_checkRayHeightList != null )
				{
					// The first height whose ray hits an enemy starts the attack; the order only
					// decides how soon the loop stops.
					for (int i=0;i<m_checkRayHeightList.Count;++i)
					{
						if( checkJuzoRayHitEnemy(m_checkRayHeightList[i],m_juzoShootRange) )
						{
							++m_phaseActAttack;
							return true;
						}
					}
				}
            }
            break;

        case 1:
            m_animator.Play("attack_01",0,0);
            voiceAttack();
            m_move.x = 0;
            ++m_phaseActAttack;
            return true;

        case 2:
            if( checkIdleMotion() || checkJumpDownMotion() )
            {
                m_intervalAttack = 1f;
                m_phaseActAttack = 0;//進行を戻す
            }
            return true;
        }

        return false;
    }

	public override bool act_jump()
	{
		// When m_lv is above 1 this returns false at once, so no jump ever starts; otherwise it
		// follows the base rules, but without the speed condition on enemy contact, the jump
		// ordered by act_move, or the jump sound.
		if(m_lv > 1)
		{
			return false;
		}

		switch( m_phaseActJump )
        {
        case 0:
            if( m_intervalJump <= 0.3f )//無駄に置くジャンプ
            {
                m_intervalJump += m_deltatime;
            }
            else
            {
                //初期化
                if( m_isGround ) {m_jumpCount = 0;}
                else if( m_jumpCount == 0 ) {m_jumpCount = 1;}

                if( m_jumpCount >= m_jumpCountMax ) {break;}

                float y = getPlayerDistY();

                if( m_jumpCount == 0 && getPlayerDistY() > 3 ) { ++m_phaseActJump; }
                else if( m_jumpCount == 1 && getPlayerDistY() > 1.5f ) { ++m_phaseActJump; }
                else if( checkRayHitWall(0.2f) ) { ++m_phaseActJump; }//モデリングに近づいたらジャンプ
                else if( checkRayHitEnemy(0.2f) ) { ++m_phaseActJump; }//モデリングに近づいたらジャンプ
                else if( y >= -0.1f && !checkRayHitGround(0.5f) )
                {
                    ++m_phaseActJump;
                }
            }
            break;

        case 1:
            m_move.y = m_jumpPower;

            if( m_jumpCount == 0 ) {m_charaEvent.effect(1);}
            else {m_charaEvent.effect(2);}

            ++m_jumpCount;
            m_intervalJump = 0;
            m_phaseActJump = 0;//進行を戻す
            return true;
        }

        return false;
    }

    /// <summary>
    /// Builds a pool that always holds 810, adds entries for each active summon among IDs 0–5, 7
    /// and 8 (two for ID 2), and picks one uniformly; for example, with only ID 2 active, 810, 816
    /// and 818 each have a one-in-three chance.
    /// </summary>
    public override int callVoiceID()
    {
        List<int> voiceList = new List<int>();

        voiceList.Add( 810 );

        if( GameSceneManager.checkSummonActive( 0 ) )
        {
            voiceList.Add( 812 );
        }
        if( GameSceneManager.checkSummonActive( 1 ) )
        {
            voiceList.Add( 814 );
        }
        if( GameSceneManager.checkSummonActive( 2 ) )
        {
            voiceList.Add( 816 );
            voiceList.Add( 818 );
        }
        if( GameSceneManager.checkSummonActive( 3 ) )
        {
			voiceList.Add( 820 );
        }
		if( GameSceneManager.checkSummonActive( 4 ) )
        {
			voiceList.Add( 822 );
        }
		if( GameSceneManager.checkSummonActive( 5 ) )
        {
			voiceList.Add( 824 );
		}
        if( GameSceneManager.checkSummonActive( 7 ) )
        {
            voiceList.Add( 826 );
        }
        if( GameSceneManager.checkSummonActive( 8 ) )
        {
            voiceList.Add( 808 );
        }

        return voiceList[Random.Range(0,voiceList.Count)];
    }
}
