/*
 * Animation-event handler for a player character. setupSkill turns saved skill levels into flags
 * and bonuses and builds per-slot attack parameters. The other methods then give melee parameters
 * and fire the bullet patterns that animations request. The bonuses stay at zero until setupSkill
 * runs. Until it fills m_apList, setParam_Attack and getAttackParam read the global attack table
 * instead. Aimed shots share m_backEnemyPosList, which updateBackEnemyList rebuilds, sorted by
 * distance, just before each volley. Guard, summon and invincibility requests are forwarded to the
 * character after casting it to PSaizo; the cast throws if the character is another type.
 */
using UnityEngine;
using System.Collections.Generic;
using Talvenor;

public class PSaizoEvent : CharacterEventBase {
    //---------------------------------------------//
    // INSPECTOR
    //---------------------------------------------//
    public bool MOVE_STICK_FLAG;

    // SKILL_LV
    [SerializeField] protected List<GameParam_Attack> m_apList; // スキル込みの攻撃力
    /// <summary>
    /// Indexed as slot + (skill level − 1) × 30, so each level holds a 30-slot block; slot 3 at
    /// level 2 is entry 33. setupSkill copies one entry per slot from here into m_apList.
    /// </summary>
    [SerializeField] protected List<GameParam_Attack> m_apListAll; // スキル込み無しの全レベル分の攻撃力（他からの取得用）

    // LOCK ON
    [SerializeField] protected LockOnCursor m_lockOnCursor;
    //---------------------------------------------//

    // SKILL
    bool m_open_penetrate; // 貫通スキル
    bool m_open_double; // 外回転乱射スキル
    bool m_open_simultaneous; // 一斉放射スキル
    bool m_open_rengeki; // 連撃スキル

    /// <summary>
    /// Upper bound checked by shotSkillLv: a request whose lv is at or below it fires. It keeps its
    /// earlier value when the saved level is 0.
    /// </summary>
    int m_simultaneous_lv;

    // ATTACK ADD
    int m_attackPlus;
    /// <summary>
    /// Added to every bullet's power as the saved level minus one, so level 1 adds nothing and
    /// level 3 adds 2.
    /// </summary>
    int m_shotPlus;
    /// <summary>
    /// Only the id 2+ volley uses this: (level − 1) × 3, floored at 0. For example, level 3 gives 6
    /// and level 0 gives 0.
    /// </summary>
    int m_shotKiwamiPlus;

    // BULLET ANGLE
    private Vector3[] m_bRot = { new Vector3( 0f, 0f, 0f ),
                                 new Vector3( 0f, 0f, 20f ),
                                 new Vector3( 0f, 0f, 90f ) };

    // PENETRATE
    int m_penetrateCount;

    // RENGEKI
    int m_rengekiUseCombo;
    /// <summary>
    /// Flat bonus, set to 3 by setupSkill. It is added to melee and bullet power once the combo
    /// counter reaches m_rengekiUseCombo.
    /// </summary>
    int m_rengekiUsePow;

    // BACK ENEMY
    private List<Vector3> m_backEnemyPosList = new List<Vector3>( );


    //--------------------------------------------------------------//
    // 攻撃パラメータセット
    //--------------------------------------------------------------//
    public override void setParam_Attack( int paramIndex )
    {
        // paramIndex reads m_apList once setupSkill has built it; otherwise it reads the global
        // attack table at the same index.
        AttackParam ap = new AttackParam( );

        if ( null == m_apList || 0 == m_apList.Count )
        {
            // GameParam
            ap.setup( GameSceneManager.m_paramManager.m_listAttackParam[paramIndex] );
        }
        else
        {
            // スキル込みの攻撃力
            ap.setup( m_apList[paramIndex] );
        }


        GameSceneManager.playSe( ap.m_swingSe );
        GameSceneManager.playVoice( ap.m_voice );

        Vector3 scale = m_charaBase.getScale( );
        // 攻撃ダメージにスキル分を追加
        if ( 0 < ap.m_damage )
        {
            // Only moves that already deal damage get the flat and combo bonuses, so a zero-damage
            // move stays at zero. For example, 10 with attack bonus 2 and combo bonus 3 becomes
            // 15.
            ap.m_damage += m_attackPlus;
            ap.m_damage += getRengekiSkillPowAdd( );
        }
        // ノックバック補正
        if ( scale.x < 0f )
        {
            // A negative x scale means the character faces left, so the knock-back is mirrored:
            // (4, 1, 0) becomes (−4, 1, 0).
            ap.m_pushBack.x *= -1f;
        }

        m_attackCollision.setAttackParam( ap );
    }
    //--------------------------------------------------------------//
    // ショット
    //--------------------------------------------------------------//
    public override void shot( int id )
    {
        // Every bullet below is created at size 6 × 1.3 = 7.8, with the same 3 as the following
        // argument.
        float size = 6f;
        Vector3 scale = m_charaBase.getScale( );
        
        GameObject bulObj;

        // 乱射の弾威力加算
        int shotPow = m_shotPlus;

        // 連撃の弾威力加算
        shotPow += getRengekiSkillPowAdd( );
        
        // 貫通弾使用
        int bulId = 0;
        // Bullet type 1 is chosen when penetration is open. The id 2+ branch replaces it with type
        // 2 and sets no penetration count.
        if ( m_open_penetrate )
        {
            bulId = 1;
        }
        // id 0 fires straight along the facing, plus a raised second bullet when the double skill
        // is open.
        if ( 0 == id )
        {
            Vector3 dir = Vector3.right;
            if ( scale.x < 0f )
            {
                dir.x *= -1f;
            }
            // The climb motion flips the sign once more, so a left-facing climb fires to the
            // right.
            if ( m_charaBase.checkShotClimbMotion() )
            {
                // よじ登りモーションは向きが逆のため撃つ角度を逆に
                dir.x *= -1;
            }
            
            bulObj = m_bullet.bulletPowPlus( bulId, dir, size * 1.3f, 3f, shotPow );
            bulObj.transform.localEulerAngles = m_bRot[0];
            if ( m_open_penetrate )
            {
                setupPenetrate( bulObj );
            }
            if ( m_open_double )
            {
                // The extra bullet keeps x and adds y 0.3. Its z rotation is 20° scaled by dir.x,
                // so it tilts +20° when firing right and −20° when firing left.
                dir.y = 0.3f;
                bulObj = m_bullet.bulletPowPlus( bulId, dir, size * 1.3f, 3f, shotPow );
                bulObj.transform.localEulerAngles = m_bRot[1] * dir.x;
                if ( m_open_penetrate )
                {
                    setupPenetrate( bulObj );
                }
            }

            // Only ids 0 and 1 add to the shot count, which later picks the voice.
            m_charaBase.shotCount( 1 );
        }
        else if ( 1 == id )
        {
            // id 1 defaults to firing along +z. The double skill tilts this default to x 0.25 and
            // adds a second bullet below.
            Vector3 dir = Vector3.zero; dir.z = 1f;
            Vector3 enemyPos = Vector3.zero;
            Vector3 myPos = m_bullet.transform.position;

            if ( m_open_double )
            {
                dir.x = 0.25f;
            }

            // 背後の敵リスト
            updateBackEnemyList( myPos, true );

            // second target
            CharacterBase targetChara = m_lockOnCursor.getTarget();
            // A locked-on target wins over the nearest listed enemy. With neither, the default
            // direction is used unnormalised, e.g. (0.25, 0, 1).
            if (targetChara != null)
            {
                enemyPos = targetChara.getCenter();
                dir = enemyPos - myPos; dir.Normalize();
            }
            else if ( 0 < m_backEnemyPosList.Count )
            {
                enemyPos = m_backEnemyPosList[0];
                dir = enemyPos - myPos; dir.Normalize();
            }

            bulObj = m_bullet.bulletPowPlus( bulId, dir, size * 1.3f, 3f, shotPow );
            bulObj.transform.localEulerAngles = m_bRot[0];
            if ( m_open_penetrate )
            {
                setupPenetrate( bulObj );
            }
            if ( m_open_double )
            {
                // The second bullet aims at the second-nearest listed enemy when there is one;
                // otherwise it fires at (−0.25, 0, 1), mirroring the default. Penetration is then
                // set on whichever of these two bullets was made.
                if ( 1 < m_backEnemyPosList.Count )
                {
                    enemyPos = m_backEnemyPosList[1];
                    dir = enemyPos - myPos; dir.Normalize();

                    bulObj = m_bullet.bulletPowPlus( bulId, dir, size * 1.3f, 3f, shotPow );
                    bulObj.transform.localEulerAngles = m_bRot[0];
                }
                else
                {
                    dir.x = -0.25f; dir.y = 0f; dir.z = 1f;

                    bulObj = m_bullet.bulletPowPlus( bulId, dir, size * 1.3f, 3f, shotPow );
                    bulObj.transform.localEulerAngles = m_bRot[0];
                }

                if ( m_open_penetrate )
                {
                    setupPenetrate( bulObj );
                }
            }

            m_charaBase.shotCount( 1 );
        }
        else
        {
            // id 2 and above fire the full volley: eight fixed bullets, then one at each listed
            // enemy, all with m_shotKiwamiPlus added. The fixed bullets go left, right, raised
            // left and right, straight up, and three along z.
            bulId = 2;
            shotPow += m_shotKiwamiPlus;

            Vector3 dir = Vector3.right;
            Vector3 enemyPos = Vector3.zero;
            Vector3 pos = m_charaBase.getCenter();

            // 4方向
            bulObj = m_bullet.bulletPowPlus( bulId, dir, size * 1.3f, 3f, shotPow );
            // m_bRot[0] is zero, so scaling it by dir.x leaves the rotation at zero.
            bulObj.transform.localEulerAngles = m_bRot[0]*dir.x;
            dir.x = -1f;
            bulObj = m_bullet.bulletPowPlus( bulId, dir, size * 1.3f, 3f, shotPow );
            bulObj.transform.localEulerAngles = m_bRot[0]*dir.x;
            dir.x = 1f; dir.y = 0.5f;
            bulObj = m_bullet.bulletPowPlus( bulId, dir, size * 1.3f, 3f, shotPow );
            // Multiplying (0, 0, 20) by ±1 tilts each raised side bullet toward its own side.
            bulObj.transform.localEulerAngles = m_bRot[1]*dir.x;
            dir.x = -1f; dir.y = 0.5f;
            bulObj = m_bullet.bulletPowPlus( bulId, dir, size * 1.3f, 3f, shotPow );
            bulObj.transform.localEulerAngles = m_bRot[1]*dir.x;

            dir.x = 0f; dir.y = 1f;
            bulObj = m_bullet.bulletPowPlus( bulId, dir, size * 1.3f, 3f, shotPow );
            bulObj.transform.localEulerAngles = m_bRot[2];

            dir.x = 0f; dir.y = 0f; dir.z = 1f;
            bulObj = m_bullet.bulletPowPlus( bulId, dir, size * 1.3f, 3f, shotPow );
            bulObj.transform.localEulerAngles = m_bRot[0];
            dir.x = -0.5f; dir.y = 0.5f; dir.z = 1f;
            bulObj = m_bullet.bulletPowPlus( bulId, dir, size * 1.3f, 3f, shotPow );
            bulObj.transform.localEulerAngles = m_bRot[0];
            dir.x = 0.5f; dir.y = 0.5f; dir.z = 1f;
            bulObj = m_bullet.bulletPowPlus( bulId, dir, size * 1.3f, 3f, shotPow );
            bulObj.transform.localEulerAngles = m_bRot[0];

            // 近距離3方向
            updateBackEnemyList( pos, true );
            // The count is not capped: each in-view enemy with no ground in between gets a bullet,
            // nearest first. An empty list fires none here.
            for ( int i = 0; i < m_backEnemyPosList.Count ; i++ )
            {
                enemyPos = m_backEnemyPosList[i];

                dir = enemyPos - pos;
                dir.Normalize();

                bulObj = m_bullet.bulletPowPlus( bulId, dir, size * 1.3f, 3f, shotPow );
                bulObj.transform.localEulerAngles = m_bRot[0];
            }
        }
    
        GameSceneManager.playSe( EGameSePlayerIndex.LOCK_ON_SHOT );
        // The voice index is SHOT1 offset by the shot count minus one. A count of 1 plays SHOT1
        // and a count of 2 plays the next entry.
        GameSceneManager.playVoice( EVoiceIndex.SHOT1 + m_charaBase.getShotCount() - 1 );
    }

    //--------------------------------------------------------------//
    public void setupPenetrate( GameObject obj )
    {
        // m_penetrateCount is the saved level plus one; for example, level 2 gives 3.
        AttackBullet ab = obj.GetComponent<AttackBullet>();
        // 貫通させる
        ab.setPenetrateCount( m_penetrateCount );
    }
    //--------------------------------------------------------------//
    public void shotSkill( int id )
    {
        // Fires nothing unless m_open_simultaneous is set.
        if ( ! m_open_simultaneous ) return;

        shot( id );
    }
    //--------------------------------------------------------------//
    public void shotSkillLv( int lv )
    {
        // Fires one id 1 volley per call when the saved level reaches lv. With level 2, calls with
        // lv 1 and 2 fire and lv 3 does not.
        if ( m_simultaneous_lv >= lv )
        {
            shot( 1 );
        }
    }
    //--------------------------------------------------------------//
    // 最も近い敵の位置を返す
    //--------------------------------------------------------------//
    public Transform getEnemyTransformNearBack( Vector3 pos, bool checkRayGround = false )
    {
        // Searches m_eListB for the on-camera character closest to a reference point. The point
        // shifts 5 units along x toward the left stick when the stick's x leaves the ±0.05 dead
        // zone. The null check accepts the first candidate even beyond the 1000000 start value.
        // The result is null when no character qualifies.
        Transform tf = null;
        float minDistance = 1000000f;
        float distance = 0f;
        Vector3 myPos = pos;

        // 移動方向から重み付け
        if ( 0.05f < StPadController.getStickL( 0 ).x )
        {
            myPos.x += 5f;
        }
        else if ( -0.05f > StPadController.getStickL( 0 ).x )
        {
            myPos.x -= 5f;
        }

        CharacterBase charaBase;
        List<CharacterBase> list = GameSceneManager.m_eListB;
        for ( int i = 0; i < list.Count; ++i )
        {
            charaBase = list [i];

            if ( ! charaBase.checkCameraIn() ) continue;

            Vector3 pos0 = charaBase.getCenter();

            if ( checkRayGround )
            {
                // 地面が間に入っている場合は候補外
                if ( Physics.Linecast( myPos, pos0, GameSceneManager.LAYER_MASK_GROUND ) ) continue;
            }

            distance = Vector3.Distance( myPos, pos0 );

            if ( null == tf || minDistance > distance )
            {
                minDistance = distance;
                tf = charaBase.transform;
            }
        }

        return tf;
    }

    //--------------------------------------------------------------//
    // 背後に近い順で背後の敵リストを更新
    //--------------------------------------------------------------//
    public void updateBackEnemyList( Vector3 pos, bool checkRayGround = false )
    {
        // Cleared first so the list holds only this call's results; shot reads it right after
        // calling this.
        m_backEnemyPosList.Clear();
        Vector3 myPos = pos;

        // 移動方向から重み付け
        if ( 0.05f < StPadController.getStickL(0).x )
        {
            myPos.x += 5f;
        }
        else if ( -0.05f > StPadController.getStickL(0).x )
        {
            myPos.x -= 5f;
        }


        CharacterBase charaBase;
        Vector3 pos0;
        // Uses the camera-in list directly, so unlike getEnemyTransformNearBack there is no
        // per-character camera check.
        List<CharacterBase> list = GameSceneManager.m_eCameraInListB;
        for ( int i = 0; i < list.Count; ++i )
        {
            charaBase = list [i];

            pos0 = charaBase.getCenter();

            if ( checkRayGround )
            {
                // 地面が間に入っている場合は候補外
                if ( Physics.Linecast( myPos, pos0, GameSceneManager.LAYER_MASK_GROUND ) ) continue;
            }

            m_backEnemyPosList.Add( pos0 );
        }

        // Sorted ascending by distance from the shifted point, so index 0 is nearest. For example,
        // at x 0 with the stick pushed right, the point moves to x 5. Enemies at x 3 and x 9 are
        // then 2 and 4 away, so x 3 comes first.
        if ( 1 < m_backEnemyPosList.Count )
        {
            m_backEnemyPosList.Sort( ( Vector3 a,  Vector3 b ) => {
                return Vector3.Distance( myPos, a ).CompareTo( Vector3.Distance( myPos, b ) );
            } );
        }
    }

    //--------------------------------------------------------------//
    // 無敵状態
    //--------------------------------------------------------------//
    public void inbincible( int flag )
    {
        PSaizo chara = (PSaizo) m_charaBase;

        // Any non-zero flag turns invincibility on; only 0 turns it off.
        if ( 0 == flag )
        {
            chara.invincible( false );
        }
        else
        {
            chara.invincible( true );
        }
    }
    //--------------------------------------------------------------//
    // ガード開始
    //--------------------------------------------------------------//
    public virtual void guardStart( )
    {
        PSaizo chara = (PSaizo) m_charaBase;
        chara.guardStart();
    }
    //--------------------------------------------------------------//
    // 召喚
    //--------------------------------------------------------------//
    public void summon()
    {
        PSaizo chara = (PSaizo) m_charaBase;
        chara.summon();
    }
    //--------------------------------------------------------------//
    // 召喚演出用
    //--------------------------------------------------------------//
    public void summonCutIn()
    {
        PSaizo chara = (PSaizo) m_charaBase;
        chara.summonCutIn();
    }

    //--------------------------------------------------------------//
    // パワーアップ
    //--------------------------------------------------------------//
    public void setupSkill()
    {

        // 一斉放射
        if ( 0 < LocalSaveManager.getSkillLv( 16 ) )
        {
             // The level is stored only when positive.
             m_simultaneous_lv = LocalSaveManager.getSkillLv( 16 );
        }

        // 貫通弾
        if ( 0 < LocalSaveManager.getSkillLv( 29 ) )
        {
            m_open_penetrate = true;
            m_penetrateCount = LocalSaveManager.getSkillLv( 29 ) + 1;
        }
        // 外回転乱射
        if ( 0 < LocalSaveManager.getSkillLv( 30 ) )
        {
            m_open_double = true;
        }

        // 反撃弾消し
        if ( 0 < LocalSaveManager.getSkillLv( 31 ) )
        {
            ((PSaizoAttackCollision)m_attackCollision).enableSkillReclection();
        }

        // 連撃共通部分
        if ( 0 < LocalSaveManager.getSkillLv( 41 ) )
        {
            int lv = LocalSaveManager.getSkillLv( 41 );
            m_rengekiUsePow = 3;
            // The combo threshold falls by 50 per level: level 1 needs 150, level 2 needs 100 and
            // level 3 needs 50. The bonus stays 3.
            m_rengekiUseCombo = 200 - lv * 50;

            m_open_rengeki = true;
        }

        // 攻撃補正
        m_attackPlus = LocalSaveManager.getSkillLv( 37 );

        // 弾攻撃補正
        m_shotPlus = LocalSaveManager.getSkillLv( 12 ) - 1;

        // 極ショット補正
        m_shotKiwamiPlus = LocalSaveManager.getSkillLv( 18 );
        // Level 0 gives −3 here, which the check below raises to 0.
        m_shotKiwamiPlus = (m_shotKiwamiPlus - 1) * 3;
        if ( m_shotKiwamiPlus < 0 )
        {
            m_shotKiwamiPlus = 0;
        }


        // SKILL_LV用攻撃パラメータ作成
        if ( null == m_apListAll || 0 == m_apListAll.Count )
        {
            // Without m_apListAll, m_apList keeps whatever it held. The attack methods use it if
            // non-empty and the global table otherwise.
            return;
        }

        // Thirty slots start null. Only slots 0–6, 10, 11, 13 and 20–25 are filled below, each
        // only when its saved level is at least 1.
        m_apList = new List<GameParam_Attack>();

        for ( int i = 0 ; i < 30; i++)
        {
            m_apList.Add( null );
        }

        int apListT = 0;  // 30の倍数で増加するスキル込み攻撃力配列用の添え字

        // 通常
        apListT = LocalSaveManager.getSkillLv( 1 ) - 1;
        // Level 3 reads entry 0 + 2 × 30 = 60; level 0 gives −1 and leaves the slot null.
        if ( 0 <= apListT ) m_apList[0] = m_apListAll[0 + apListT * 30];

        // 構え強反
        apListT = LocalSaveManager.getSkillLv( 2 ) - 1;
        if ( 0 <= apListT ) m_apList[1] = m_apListAll[1 + apListT * 30];

        // 構え素振り
        apListT = LocalSaveManager.getSkillLv( 3 ) - 1;
        if ( 0 <= apListT ) m_apList[2] = m_apListAll[2 + apListT * 30];
    
        // 強攻撃(ぶった切る)
        apListT = LocalSaveManager.getSkillLv( 4 ) - 1;
        if ( 0 <= apListT ) m_apList[3] = m_apListAll[3 + apListT * 30];
    
        // 上攻撃
        apListT = LocalSaveManager.getSkillLv( 6 ) - 1;
        if ( 0 <= apListT ) m_apList[4] = m_apListAll[4 + apListT * 30];
    
        // 下攻撃
        apListT = LocalSaveManager.getSkillLv( 5 ) - 1;
        if ( 0 <= apListT ) m_apList[5] = m_apListAll[5 + apListT * 30];
    
        // 攻撃決め
        apListT = LocalSaveManager.getSkillLv( 15 ) - 1;
        if ( 0 <= apListT ) m_apList[6] = m_apListAll[6 + apListT * 30];

        // 上正面よわ振り
        apListT = LocalSaveManager.getSkillLv( 10 ) - 1;
        if ( 0 <= apListT ) m_apList[10] = m_apListAll[10 + apListT * 30];
    
        // 下正面よわ振り
        apListT = LocalSaveManager.getSkillLv( 11 ) - 1;
        if ( 0 <= apListT ) m_apList[11] = m_apListAll[11 + apListT * 30];

        // 残リン斬塵剣
        apListT = LocalSaveManager.getSkillLv( 9 ) - 1;
        if ( 0 <= apListT ) m_apList[20] = m_apListAll[20 + apListT * 30];
    
        // 焔刃一閃
        apListT = LocalSaveManager.getSkillLv( 7 ) - 1;
        if ( 0 <= apListT ) m_apList[21] = m_apListAll[21 + apListT * 30];
    
        // 御剣乃巫 弓
        apListT = LocalSaveManager.getSkillLv( 25 ) - 1;
        if ( 0 <= apListT ) m_apList[22] = m_apListAll[22 + apListT * 30];
    
        // 御剣乃巫 穿光千矢
        apListT = LocalSaveManager.getSkillLv( 18 ) - 1;
        // This saved level also sets m_shotKiwamiPlus above.
        if ( 0 <= apListT ) m_apList[23] = m_apListAll[23 + apListT * 30];
    
        // 召喚・紅翼鳳帝呼翔閃
        apListT = LocalSaveManager.getSkillLv( 8 ) - 1;
        if ( 0 <= apListT ) m_apList[24] = m_apListAll[24 + apListT * 30];
    
        // ガードカウンター
        apListT = LocalSaveManager.getSkillLv( 24 ) - 1;
        if ( 0 <= apListT ) m_apList[25] = m_apListAll[25 + apListT * 30];
    
        // 化身・ダメージ投射
        apListT = LocalSaveManager.getSkillLv( 51 ) - 1;
        if ( 0 <= apListT ) m_apList[13] = m_apListAll[13 + apListT * 30];
    }

    //--------------------------------------------------------------//
	// 指定した攻撃パラメータを返す（スキル補正込み）
    //--------------------------------------------------------------//
	public virtual AttackParam getAttackParam( int id )
    {
        // Same lookup and damage bonuses as setParam_Attack, but with no sounds, no knock-back
        // mirroring and no hand-off to the collider. The result can therefore be read without side
        // effects.
        AttackParam ap = new AttackParam( );

        if ( null == m_apList || 0 == m_apList.Count )
        {
            // GameParam
            ap.setup( GameSceneManager.m_paramManager.m_listAttackParam[id] );
        }
        else
        {
            // スキル込みの攻撃力
            ap.setup( m_apList[id] );
        }
        
        // 攻撃ダメージにスキル分を追加
        if ( 0 < ap.m_damage )
        {
            ap.m_damage += m_attackPlus;
            ap.m_damage += getRengekiSkillPowAdd( );
        }

		return ap;
	}

    //--------------------------------------------------------------//
    // 連撃スキル
    //--------------------------------------------------------------//
    public int getRengekiSkillPowAdd()
    {
        // With level 2 the threshold is 100, so a combo of 100 adds 3 and a combo of 99 adds 0.
        // Without the skill, m_open_rengeki is false and this returns 0.
        if ( m_open_rengeki && GameSceneManager.COMBO_COUNT >= m_rengekiUseCombo )
        {
            return m_rengekiUsePow;
        }

        return 0;
    }
}
