/*
 * Reports the end of its m_anim layer 0 animation; subclasses can override checkEnd to use another
 * end condition.
 */
using UnityEngine;

// 会話を待たせる背景（[BG]で出す。演出のアニメーションが終わるまで会話が待つ）
public class TutorialBgWaitBase : MonoBehaviour
{
    [SerializeField]
    protected Talvenor.StAnimatorController m_anim;

    // 演出が終わったか
    public virtual bool checkEnd()
    {
        return m_anim.checkAnimEnd(0);
    }
}
