/*
 * Holds one target taken from GameSceneManager.m_eCameraInListB and drops it when the target dies
 * or leaves that list. The sprite is drawn at the target's center only while a target is held.
 * corsorMove steps to another target along x, and getTarget and getTargetTransform expose the
 * current one.
 */
using UnityEngine;

// ロックオンカーソル：背後の列の画面内の敵を選ぶ（背面への手裏剣の狙い）
public class LockOnCursor : MonoBehaviour
{
    private CharacterBase m_target = null;
    private SpriteRenderer m_renderer;

    void Start()
    {
        m_renderer = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        // 倒した・画面外に出た敵からは外れる
        if(m_target != null && (m_target.checkDeath() || GameSceneManager.m_eCameraInListB.Contains(m_target) == false)) {
            m_target = null;
        }

        if(m_target != null) {
            transform.position = m_target.getCenter();
        }
        m_renderer.enabled = m_target != null;
    }

    /// <summary>カーソル移動：今の対象（無ければプレイヤー）からdirの向きで最も近い画面内の敵へ。その向きに居なければ反対の端へ戻る.</summary>
    public void corsorMove(int dir)
    {
        float from = (m_target != null) ? m_target.getCenter().x : GameSceneManager.m_player.getCenter().x;
        CharacterBase near = null;
        CharacterBase wrap = null;

        foreach(CharacterBase cb in GameSceneManager.m_eCameraInListB) {
            float d = (cb.getCenter().x - from) * dir;
            // Example: from = 0, dir = 1, with enemies at x = -3, 2 and 5. Their d values are -3,
            // 2 and 5, so near becomes the enemy at 2, while wrap ends at -3, the farthest in the
            // opposite direction.
            if(cb != m_target && d > 0.0f && (near == null || d < (near.getCenter().x - from) * dir)) {
                near = cb;
            }
            if(wrap == null || (cb.getCenter().x - wrap.getCenter().x) * dir < 0.0f) {
                wrap = cb;
            }
        }

        // If the list is empty, both candidates stay null and the target is cleared.
        m_target = (near != null) ? near : wrap;
    }

    public CharacterBase getTarget()
    {
        return m_target;
    }

    public Transform getTargetTransform()
    {
        return (m_target != null) ? m_target.transform : null;
    }
}
