/*
 * A lock-on marker that adds itself to the task manager's execution list on Awake and removes
 * itself after 1.5 seconds of StTime.
 */
using Talvenor;
using UnityEngine;

/// <summary>
/// ロックオンマーク用
/// </summary>
public class BossJuzoTarget : StMonoBehaviourTask
{
    protected float m_time = 0;

    void Awake()
    {
        //初期化処理
        StMonoBehaviourTaskManager.addTaskTail(this, (int)TASK_SORT_NO.TASK_EXEC);
    }

    /// <summary>
    /// フレーム毎にしたい処理を追加
    /// </summary>
    public override void execUpdate()
    {
        m_time += StTime.DELTA_TIME;
        // Just over 1.5 seconds of accumulated game time removes the marker.
        if (m_time > 1.5f)
        {
            kill(true);
        }
    }
}
