using UnityEngine;

/// <summary>
/// Variant that hits the same character repeatedly, once per HIT_INTERVAL seconds, instead of once
/// per activation. Hits are tracked in the base class's timed HitData list rather than the plain
/// hit list.
/// </summary>
public class AttackCollisionAlways : AttackCollision
{
    [SerializeField]
    private float HIT_INTERVAL = 1.0f;

    private void Update()
    {
        //攻撃判定持続
        m_time -= StTime.DELTA_TIME;
        if (m_time <= 0.0f)
        {
            // Timing out does not clear the HitData list, so an object hit just before
            // deactivation stays blocked on the next activation until its interval passes.
            this.gameObject.SetActive(false);
        }

        updateHitDataList(HIT_INTERVAL);
    }

    //判定に成功
    private void OnTriggerStay(Collider other)
    {
        GameObject obj = other.gameObject;

        //ヒット間隔中のオブジェクトならスルー
        for (int i = 0; i < m_hitDataList.Count; ++i)
        {
            if (obj == m_hitDataList[i].m_obj) { return; }
        }

        CharacterBase cb = obj.GetComponent<CharacterBase>();
        if (cb == null)
        {
            return;
        }

        // Entries are added only for characters, so other objects never block anything.
        addHitData(obj);

        //ヒットSE再生
        GameSceneManager.playSe(m_param.m_hitSe);

        //ヒットエフェクト再生
        if (0 <= m_param.m_hitEffect)
        {
            Vector3 pos = other.ClosestPointOnBounds(m_transform.position);
            EffectManager.playOneShot(m_param.m_hitEffect, pos);
        }

        //ダメージ・ひるみ・吹き飛ばし等
        cb.damage(m_param);
    }
}
