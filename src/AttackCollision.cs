/*
 * Hit volume for a character's attack. Awake deactivates it and takes the owner's CharacterBase
 * from two parents up. attack(time) turns it on for that many seconds, and Update turns it off and
 * clears the hit list when the time runs out. While active, OnTriggerStay damages each
 * CharacterBase once, plays the hit sound and effect, and for special 1 records a throwable target
 * for getTarget. The timed HitData list lets subclasses re-hit the same object after an interval.
 * attackHitAttack pushes the owner back when two attacks meet.
 */
using System.Collections.Generic;
using UnityEngine;

public class AttackCollision : MonoBehaviour
{
    protected AttackParam m_param;            ///<攻撃パラメータ
    protected AttackParam m_paramFliped;      ///<攻撃パラメータ(飛ばし)
    protected float m_time;                   ///<攻撃持続時間
    protected Transform m_transform;          ///<自身の座標系
    protected GameObject m_target;            ///<ターゲットのオブジェクト
    protected CharacterBase m_charaBase;        ///<攻撃できるキャラクターの場合、その攻撃キャラの参照

    /// <summary>
    /// Objects already hit during the current activation; attack does not clear it, only a timeout
    /// or reset does.
    /// </summary>
    protected List<GameObject> m_hitList = new List<GameObject>(); ///ヒットバック管理用

    public class HitData
    {
        public GameObject m_obj;
        public float m_time;
    }
    /// <summary>
    /// Each entry records when an object was hit; updateHitDataList removes entries older than a
    /// given interval.
    /// </summary>
    protected List<HitData> m_hitDataList = new List<HitData>();  ///ヒットバック管理用

    private void Awake()
    {
        this.gameObject.SetActive(false);
        if (transform.parent.parent != null)
        {
            m_charaBase = transform.parent.parent.GetComponent<CharacterBase>();
        }
    }

    // Update is called once per frame
    void Update ()
    {
        //攻撃判定持続
        m_time -= StTime.DELTA_TIME;
        if (m_time <= 0.0f)
        {
            this.gameObject.SetActive(false);
            m_hitList.Clear();
        }
    }

    //攻撃判定リセット
    public void reset()
    {
        this.gameObject.SetActive(false);
        m_hitList.Clear();
        m_hitDataList.Clear();
    }

    //攻撃判定開始
    public void attack(float time)
    {
        if(m_transform == null)
        {
            // Cached here because OnTriggerStay uses m_transform, and the volume only gets
            // contacts after attack has activated it.
            m_transform = GetComponent<Transform>();
        }

        m_time = time;
        this.gameObject.SetActive(true);

        // A grab target from an earlier activation is dropped each time a new attack starts.
        m_target = null;
    }

    //攻撃力などのパラメータセット
    public void setAttackParam(AttackParam param)
    {
        m_param = param;
    }

    //判定に成功
    private void OnTriggerStay(Collider other)
    {
        //既に触れました。
        GameObject obj = other.gameObject;
        for (int i = 0; i < m_hitList.Count; ++i)
        {
            if (obj == m_hitList[i]) { return; }
        }

        //触られてない物だったら攻撃してヒットリストに足す。
        CharacterBase cb = obj.GetComponent<CharacterBase>();
        if (cb == null)
        {
            return;
        }
        m_hitList.Add(obj);

        //ヒットSE再生
        GameSceneManager.playSe(m_param.m_hitSe);

        //ヒットエフェクト再生
        if (0 <= m_param.m_hitEffect)
        {
            // The effect is placed on the target's bounds at the point nearest this volume's
            // centre.
            Vector3 pos = other.ClosestPointOnBounds(m_transform.position);
            EffectManager.playOneShot(m_param.m_hitEffect, pos);
        }

        //ダメージ・ひるみ・吹き飛ばし等
        cb.damage(m_param);

        //何かしらの特殊処理系
        switch (m_param.m_special)
        {
            //掴む
            case 1:
                // The target is kept only if the character reports it can be thrown.
                if (cb.checkThrow() == true)
                {
                    m_target = obj;
                }
                break;
        }
    }


    public GameObject getTarget()
    {
        return m_target;
    }



    /*
     * 同対象への連続ヒットを防ぐ処理のための配列更新
     */
    public void updateHitDataList(float time)
    {
        float dt = StTime.DELTA_TIME;

        for (int i = 0; i < m_hitDataList.Count; ++i)
        {
            m_hitDataList[i].m_time += dt;
            // Example: with time 1.0, an entry aged 0.95 that gains 0.1 this frame reaches 1.05
            // and is removed.
            if (time <= m_hitDataList[i].m_time)
            {
                m_hitDataList.RemoveAt(i);
                // Stepping back keeps the entry that shifted into slot i from being skipped.
                i--;
            }
        }
    }

    /*
     * 同対象への連続ヒットを防ぐ処理のための配列追加
     */
    public void addHitData(GameObject obj)
    {
        // A new entry's age starts at 0 seconds.
        HitData data = new HitData();
        data.m_obj = obj;
        m_hitDataList.Add(data);
    }

    /*
     * 相手が攻撃存在ならば互いを飛ばし合わず、自身のみ飛ばされる処理
     */
    public bool attackHitAttack(GameObject obj)
    {
        AttackCollision ac = obj.GetComponent<AttackCollision>();
        if (ac == null) { return false; }

        if (m_charaBase == null) { return false; }

        //自分のみダメージ&自身飛ばされ
        if (m_paramFliped == null)
        {
            // Built once and reused: no damage, 0.3 s of damage state, 0.2 s of push back, and a
            // push strength of 7.
            m_paramFliped = new AttackParam();
            m_paramFliped.m_damage = 0;
            m_paramFliped.m_damageTime = 0.3f;
            m_paramFliped.m_pushBackTime = 0.2f;
            m_paramFliped.m_pushBack.x = 7.0f;
        }
        // Abs keeps the strength at 7 even though the field was flipped on an earlier call. The
        // sign is opposite to the owner's x scale, so scale 1 gives -7 and scale -1 gives 7.
        m_paramFliped.m_pushBack.x = Mathf.Abs(m_paramFliped.m_pushBack.x) * -m_charaBase.getScale().x;
        m_charaBase.damage(m_paramFliped);

        return true;
    }
}
