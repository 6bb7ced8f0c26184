/*
 * Base for summoned helper characters. The first setLv registers the summon's id and object with
 * the game scene, and escape, also run on destroy, removes them. setup caches the sprite child's
 * animator and renderer and the starting position and scale. Camera visibility is tested from that
 * cached position, and damage, attack and periodic chatter voices are played from serialized
 * lists. Most gameplay hooks are empty virtuals. m_center and m_deltatime are not assigned in this
 * class.
 */
using UnityEngine;
using System.Collections.Generic;

public class SummonCharacterBase : MonoBehaviour {

    [SerializeField] protected SummonCharacterEventBase m_charaEvent;

    // ボイス
    [SerializeField] protected List<int>    m_voiceDamage;
    [SerializeField] protected List<int>    m_voiceAttack;


    // 基本
    protected Transform m_transform;
    protected Transform m_transformSprite;
    protected Animator m_animator;
    protected SpriteRenderer m_renderer;
    protected float m_deltatime;

    protected int   m_summonId;
    /// <summary>
    /// Guards registration so the scene receives this summon only once.
    /// </summary>
    protected bool  m_summonRegist;

    protected bool  m_cameraIn;
    /// <summary>
    /// Set by forcedConvene; nothing in this class reads it.
    /// </summary>
    protected bool  m_forcedConveneFlag; // 強制撤収

    // モーション番号
    protected readonly int HASH_IDLE_01 = Animator.StringToHash( "Base Layer.idle_01" );
    /// <summary>
    /// These hash full state paths that include the layer name, so they are compared with
    /// fullPathHash.
    /// </summary>
    protected readonly int HASH_IDLE_02 = Animator.StringToHash( "Base Layer.idle_02" );
    protected readonly int HASH_RUN_01 = Animator.StringToHash( "Base Layer.run_01" );
    protected readonly int HASH_JUMP_UP = Animator.StringToHash( "Base Layer.jump_up" );
    protected readonly int HASH_JUMP_DOWN = Animator.StringToHash( "Base Layer.jump_down" );


    // パラメータ
    protected Vector3 m_position = new Vector3();
    protected Vector3 m_scale = new Vector3(1f,1f,1f);
    protected Vector3 m_center = new Vector3();

    protected int   m_lv = 1;
    /// <summary>
    /// −1 is the default position id returned by getFollowPositionID.
    /// </summary>
    protected int   m_followPositionID = -1;

    // ボイス再生
    protected float m_callVoiceInterval = 4f;

    //--------------------------------------------------------------//
    void Start ()
    {
        setup();
    }
    //--------------------------------------------------------------//
    // 終了
    //--------------------------------------------------------------//
    void OnDestroy( )
    {
        // Destroying the object unregisters it through escape.
        escape();
    }
    //--------------------------------------------------------------//
    // レベル反映
    //--------------------------------------------------------------//
    public virtual void setLv( int lv, int id = 0 )
    {
        // Level and id are overwritten on every call. Registration happens only on the first call,
        // so the scene keeps the id passed then.
        m_lv = lv;
        m_summonId = id;

        // 召喚取得
        if ( ! m_summonRegist )
        {
            m_summonRegist = true;

            GameSceneManager.addSummonID( m_summonId );
            GameSceneManager.addSummonChara( this );
        }
    }
    //--------------------------------------------------------------//
    // レベル取得
    //--------------------------------------------------------------//
    public virtual int getLv( )
    {
        return m_lv;
    }
    //--------------------------------------------------------------//
    // ID取得
    //--------------------------------------------------------------//
    public virtual int getSummonID( )
    {
        return m_summonId;
    }
    //--------------------------------------------------------------//
    // 撤退
    //--------------------------------------------------------------//
    public virtual void escape( )
    {
        GameSceneManager.removeSummonID( m_summonId );
        GameSceneManager.removeSummonChara( this );
    }
    //--------------------------------------------------------------//
    // 強制撤退
    //--------------------------------------------------------------//
    public virtual void forcedReturn( )
    {
    }
    //--------------------------------------------------------------//
    // 召喚位置
    //--------------------------------------------------------------//
    public virtual int getFollowPositionID()
    {
        return m_followPositionID;
    }
    //--------------------------------------------------------------//
    // 初期化
    //--------------------------------------------------------------//
    public virtual void setup()
    {
        m_transform = transform;
        // Expects child 0 to carry an Animator and a SpriteRenderer. The animator is disabled
        // here, so its state does not advance until something enables it.
        m_transformSprite = m_transform.GetChild(0);
        m_animator = m_transformSprite.GetComponent<Animator>();
        m_animator.enabled = false;
        m_renderer = m_transformSprite.GetComponent<SpriteRenderer>();
        m_renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;

        m_position = m_transform.position;
        m_scale = m_transform.localScale;
    }
    //--------------------------------------------------------------//
    // カメライン判定
    //--------------------------------------------------------------//
    public virtual bool calcCameraIn()
    {
        Vector3 pos = m_position;
        // Projects the cached position into clip space with the view-projection matrix. A w of 0
        // returns false so the division below never divides by zero.
        var clipPos = GameSceneManager.m_cameraShake.MATRIX_VP * new Vector4(pos.x, pos.y, pos.z, 1.0f);

        if (clipPos.w == 0f)
        {
            return false;
        }

        float x = clipPos.x / clipPos.w;
        float y = clipPos.y / clipPos.w;
        float z = clipPos.z / clipPos.w;

        // Normalised coordinates reach ±1 at the screen edges, so ±1.5 adds a 50% margin. For
        // example, x/w = 1.2 still counts as in view and 1.6 does not.
        float limit = 1.5f;
        if (x < -limit)
        {
            return false;
        }
        else if (x > limit)
        {
            return false;
        }

        if (y < -limit)
        {
            return false;
        }
        else if (y > limit)
        {
            return false;
        }

        if (z < -limit)
        {
            return false;
        }
        else if (z > limit)
        {
            return false;
        }

        return true;
    }
    //--------------------------------------------------------------//
    // 座標取得
    //--------------------------------------------------------------//
    public Vector3 getPosition()
    {
        return m_position;
    }
    //--------------------------------------------------------------//
    // 向き取得
    //--------------------------------------------------------------//
    public Vector3 getScale()
    {
        return m_scale;
    }
    //--------------------------------------------------------------//
    // 中心座標取得
    //--------------------------------------------------------------//
    public Vector3 getCenter()
    {
        return m_center;
    }
    //--------------------------------------------------------------//
    // 一列に並ぶかどうか
    //--------------------------------------------------------------//
    public virtual bool getLineFront( )
    {
        // By default a summon joins the line; derived classes may override this.
        return true;
    }
    //--------------------------------------------------------------//
    // 強制撤収
    //--------------------------------------------------------------//
    public virtual void forcedConvene( )
    {
        m_forcedConveneFlag = true;
    }
    //--------------------------------------------------------------//
    // スキル発動
    //--------------------------------------------------------------//
    public virtual void efficacy( int id )
    {
    }
    //--------------------------------------------------------------//
    // 終了
    //--------------------------------------------------------------//
    public virtual void finish( )
    {
    }
    //--------------------------------------------------------------//
    // ショット
    //--------------------------------------------------------------//
    public virtual void shot( int id )
    {
    }

    //--------------------------------------------------------------//
    // ダメージ
    //--------------------------------------------------------------//
    public virtual void damage( AttackParam ap )
    {
    }
    //--------------------------------------------------------------//
    // モーション
    //--------------------------------------------------------------//
    //--------------------------------------------------------------//
    // モーション最終フレームを再生しているか
    //--------------------------------------------------------------//
    public bool checkAnimEnd()
    {
        // normalizedTime reaches 1 once the current state on layer 0 has played through. A looping
        // state keeps counting past it.
        return ( 1.0f <= m_animator.GetCurrentAnimatorStateInfo(0).normalizedTime )? true:false;
    }
    //--------------------------------------------------------------//
    // 待機時かどうか
    //--------------------------------------------------------------//
    public bool checkIdleMotion( )
    {
        var info = m_animator.GetCurrentAnimatorStateInfo(0);
        if ( info.fullPathHash == HASH_IDLE_01 ||
             info.fullPathHash == HASH_IDLE_02 )
        {
            return true;
        }

        return false;
    }
    //--------------------------------------------------------------//
    // ジャンプ落下時かどうか
    //--------------------------------------------------------------//
    public bool checkJumpDownMotion( )
    {
        if ( m_animator.GetCurrentAnimatorStateInfo(0).fullPathHash == HASH_JUMP_DOWN )
        {
            return true;
        }

        return false;
    }

    //--------------------------------------------------------------//
    // SummonReturn可能なモーションか
    //--------------------------------------------------------------//
    public bool checkSummonReturnPossibleMotion()
    {
        var info = m_animator.GetCurrentAnimatorStateInfo(0);
        // Only idle or run states allow a summon return.
        if ( info.fullPathHash == HASH_IDLE_01 ||
             info.fullPathHash == HASH_IDLE_02 ||
             info.fullPathHash == HASH_RUN_01 )
        {
            return true;
        }
        return false;
    }
    //--------------------------------------------------------------//
    // ボイス（ダメージ）
    //--------------------------------------------------------------//
    public void voiceDamage( int id = -1 )
    {
        // Ids at or past the list's end are ignored, and a missing list plays nothing.
        if ( null == m_voiceDamage
             || m_voiceDamage.Count <= id )
        {
            return;
        }

        // −1 plays a random entry from the whole list.
        if ( -1 == id )
        {
            GameSceneManager.playVoice(
                m_voiceDamage[ Random.Range( 0, m_voiceDamage.Count ) ] );
        }
        else
        {
            GameSceneManager.playVoice( m_voiceDamage[ id ] );
        }
    }
    //--------------------------------------------------------------//
    // ボイス（攻撃）
    //--------------------------------------------------------------//
    public void voiceAttack( int id = -1 )
    {
        if ( null == m_voiceAttack
             || m_voiceAttack.Count <= id )
        {
            return;
        }

        if ( -1 == id )
        {
            GameSceneManager.playVoice(
                m_voiceAttack[ Random.Range( 0, m_voiceAttack.Count ) ] );
        }
        else
        {
            GameSceneManager.playVoice( m_voiceAttack[ id ] );
        }
    }

    //--------------------------------------------------------------//
    // 雑談用ID取得
    //--------------------------------------------------------------//
    public virtual int callVoiceID()
    {
        // The base chatter id is 0; derived classes can override it.
        return 0;
    }
    //--------------------------------------------------------------//
    // ボイス（雑談）再生
    //--------------------------------------------------------------//
    public virtual void callVoice()
    {
        // 再生判定用
        if ( 0f < m_callVoiceInterval )
        {
            m_callVoiceInterval -= m_deltatime;
            return;
        }
        // After a voice the next gap is 5 to 13 seconds, since Random.Range returns between 0 and
        // 8 here.
        m_callVoiceInterval = Random.Range( 0f, 8f ) + 5f;

        GameSceneManager.playVoice( callVoiceID() );
    }

}
