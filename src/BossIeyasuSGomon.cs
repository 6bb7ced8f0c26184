using UnityEngine;

/// <summary>
/// 家康の御紋エフェクト（演出イベントで状態とスピードを変える）
/// </summary>
public class BossIeyasuSGomon : MonoBehaviour
{
    [SerializeField]
    Animator m_animator;

    /// <summary>
    /// 状態の変更（アニメーターの"state"で遷移する）
    /// </summary>
    /// <param name="index">変更番号</param>
    public void changeAnim(int index)
    {
        m_animator.SetInteger("state", index);
    }

    /// <summary>
    /// 回転スピードの変更
    /// </summary>
    /// <param name="speed">スピード</param>
    public void changeSpeed(float speed)
    {
        m_animator.speed = speed;
    }
}
