/*
 * Plays effects from a serialized list by index, given either as EF_ID or as a raw int from
 * animation events, and can stop every effect in the list at once.
 */
using System.Collections.Generic;
using UnityEngine;

// プレイヤーセットのエフェクト管理
public class PlayerSetEffectManager : MonoBehaviour
{
    // エフェクトID（m_effectListの番号）
    public enum EF_ID
    {
        JUMP = 0,
        SLASH_AIR_01,
        DASH,
    }

    // エフェクトリスト
    [SerializeField]
    private List<PlayerSetEffect> m_effectList;

    // 再生
    public PlayerSetEffect oneShot(EF_ID id)
    {
        return oneShot((int)id);
    }

    // 再生（アニメーションイベントからは数値で来る）
    public PlayerSetEffect oneShot(int id)
    {
        // An out-of-range id plays nothing and returns null, so callers must check the result.
        if (id < 0 || id >= m_effectList.Count) return null;

        m_effectList[id].play();
        return m_effectList[id];
    }

    // 全て停止
    public void stopForcedAll()
    {
        for (int i = 0; i < m_effectList.Count; i++)
        {
            m_effectList[i].stop();
        }
    }
}
