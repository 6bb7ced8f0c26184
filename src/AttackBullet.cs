/*
 * Drives a bullet along a set direction each frame until its life timer runs out. On trigger
 * contact it handles the other collider by case: a character takes damage, a stop layer freezes
 * the bullet briefly, a through layer is ignored, and anything else ends it. A setup overload must
 * run before use to set the direction, speed, life time and the AttackParam that is sent. When a
 * BulletManager was assigned, exit restores the state changed on wall hits and returns the object
 * to that manager's pool under its id.
 */
using System;
using System.Collections.Generic;
using Talvenor;
using UnityEngine;


public class AttackBullet : StMonoBehaviourTask
{
    public GameParam_Attack m_param;

    protected AttackParam m_paramSend;                ///<攻撃用パラメータ(参照)

    [SerializeField]
    protected bool m_refReverse;

    protected Transform m_transform;                  ///<自身の座標系(参照)
    protected Animator m_animator;

    protected int m_layerDef;                         ///<初期レイヤー

    protected float m_speed;                          ///<スピード
    protected float m_time_live;                      ///<生存時間
    protected bool m_hitWall;                         ///<壁に当たった

    protected Vector3 m_moveDir = Vector3.zero;       ///<移動方向
    /// <summary>
    /// Short window after setup during which reflection is refused.
    /// </summary>
    protected float m_time_start = 0.1f;              ///<スタート時解除タイマー

    protected List<GameObject> m_hitList = new List<GameObject>();  ///ヒットバック管理用

    public class BulletHitData
    {
        public GameObject m_obj;
        public float m_interval;
    }
    protected List<BulletHitData> m_hitDataList = new List<BulletHitData>();  ///ヒットバック管理用

    protected int m_id;
    protected BulletManager m_manager;

    public override void initStart()
    {
        m_transform = transform;
        m_animator = GetComponent<Animator>();
        m_layerDef = gameObject.layer;
    }

    /// <summary>
    /// m_time_start only counts down here. It is read by reflection.
    /// </summary>
    public override void execUpdate()
    {
        float dt = StTime.DELTA_TIME;

        m_time_start -= dt;

        // A bullet that hit a stop layer stays where it is until its remaining life ends.
        if (m_hitWall == false)
        {
            m_transform.localPosition += m_moveDir * m_speed * StTime.DELTA_TIME;
        }
        m_time_live -= dt;
        if (m_time_live <= 0.0f)
        {
            // Without a manager kill(true) is used. With one, kill(false) is used and exit() pools
            // the object.
            if(m_manager == null)
            {
                kill(true);
            }
            else
            {
                kill(false);
            }
        }
    }

    public override void exit()
    {
        // Unmanaged bullets skip the reset and are never pooled.
        if (m_manager == null) { return; }

        // Undoes the layer and animator changes made on a wall hit, so a pooled bullet is reused
        // in its initial state.
        this.gameObject.layer = m_layerDef;
        m_hitWall = false;

        if(m_animator != null)
        {
            m_animator.enabled = true;
        }
        m_manager.pooling(m_id, gameObject);
    }

    public void setManager(int id, BulletManager manager)
    {
        // Only the first call takes effect, which fixes the id and manager for the object's
        // lifetime.
        if (m_manager == null)
        {
            m_id = id;
            m_manager = manager;
        }
    }

    public virtual void setup(Vector3 dir, float speed, float time)
    {
        // Two frames of delta time. At 60 fps that is about 0.033 seconds.
        m_time_start = StTime.DELTA_TIME * 2.0f;
        m_moveDir = dir;
        m_speed = speed;
        m_time_live = time;

        // The same AttackParam is reused across reuses and refilled from m_param each time.
        if (m_paramSend == null) { m_paramSend = new AttackParam(); }
        m_paramSend.setup(m_param);
    }

    public virtual void setupPowPlus(Vector3 dir, float speed, float time, int powAdd)
    {
        setup(dir, speed, time);
        // The bonus is applied after setup has filled m_paramSend from m_param.
        m_paramSend.m_damage += powAdd;
    }

    public virtual void setup(Vector3 dir, float speed, float time, AttackParam ap)
    {
        m_time_start = StTime.DELTA_TIME * 2.0f;
        m_moveDir = dir;
        m_speed = speed;
        m_time_live = time;
        // Keeps the caller's AttackParam object itself, so the caller and the bullet share it.
        m_paramSend = ap;
    }

    private void OnTriggerEnter(Collider other)
    {
        //すでに消滅済みの場合はスルー
        if (m_time_live <= 0.0f) { return; }

        CharacterBase cb = other.GetComponent<CharacterBase>();
        if (cb == null)
        {
            //マップとかに当たった判定↓

            int layer = other.gameObject.layer;

            if (checkStopLayer(layer) == true)
            {
                // The bullet stops moving and animating, switches to the invincible layer, and
                // lingers for one second before it is killed.
                m_hitWall = true;
                if (m_animator != null)
                {
                    m_animator.enabled = false;
                }
                this.gameObject.layer = LayerManager.INVINCIBLE;
                m_time_live = 1.0f;
            }
            else if (checkThroughLayer(layer) == true)
            {
            }
            else
            {
                // Zero life makes the next execUpdate kill the bullet.
                m_time_live = 0.0f;
            }
            return;
        }

        // Characters outside the camera are ignored without using up the bullet.
        if (cb.checkCameraIn() == false) { return; }


        //弾が後ろから前を向いて移動してきたなら当てない
        if (0.0f < m_moveDir.z)
        {
            if (cb.getPosition().z <= 0.0f)
            {
                return;
            }
        }
        

        //ダメージ処理
        cb.damage(m_paramSend);
        // Zero life makes later triggers return early and the next execUpdate remove the bullet.
        m_time_live = 0.0f;

        GameSceneManager.playSe(m_paramSend.m_hitSe);
        EffectManager.playOneShot(m_paramSend.m_hitEffect, m_transform.localPosition);
    }

    /*
     * 壁に当たって消える・壁に当たって反射する
     */
    public bool checkStopLayer(int layer)
    {
        //8:Map
        //22:Map(CloseOnly)
        if (layer == 8 || layer == 22) { return true; }

        return false;
    }

    /*
     * 壁をすり抜ける・障害物をすり抜ける
     */
    public bool checkThroughLayer(int layer)
    {
        //15:Through
        //17:Through(Object)
        if (layer == 15 || layer == 17) { return true; }

        return false;
    }

    /*
     * 反射時の処理
     */
    public virtual bool reflection(int layer)
    {
        // Refused during the startup window set by setup.
        if(m_time_start > 0.0f)
        {
            return false;
        }

        // Also refused when the attack parameters allow no reflection.
        if (m_paramSend.m_reflection == 0) { return false; }

        // Takes the caller's layer and reverses direction. With m_refReverse set, the bullet is
        // turned so its up axis follows the new direction.
        this.gameObject.layer = layer;
        m_moveDir *= -1.0f;

        if(m_refReverse == true)
        {
            this.transform.up = m_moveDir;
        }

        return true;
    }
    /// <summary>
    /// Empty by default. Subclasses may override it.
    /// </summary>
    public virtual void setPenetrateCount(int c) { }
}
