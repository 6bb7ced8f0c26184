/*
 * Gives a frame time scaled by a slow-motion factor that lasts a set number of real seconds. Each
 * read first calls update, which once per frame subtracts unscaled frame time and restores normal
 * speed when the time runs out. For example, startSlow(0.5f, 1) halves DELTA_TIME for about one
 * real second.
 */
using UnityEngine;

// ゲーム内の時間（スローモーション中は縮む）
public class StTime
{
    // カットイン等で使う固定の1フレーム時間
    public const float FIXED_TIME = 1.0f / 60.0f;

    // スロー倍率
    private static float m_slowScale = 1.0f;

    // スローの残り時間（実時間）
    private static float m_slowTime = 0.0f;

    // 最後に更新したフレーム
    private static int m_frame = -1;

    // 1フレームの時間
    public static float DELTA_TIME
    {
        get
        {
            update();
            return Time.deltaTime * m_slowScale;
        }
    }

    // スロー開始
    public static void startSlow(float scale, float time)
    {
        // Updating first settles this frame, so the next read in the same frame does not charge
        // the new slow time with a countdown step.
        update();
        m_slowScale = scale;
        m_slowTime = time;
    }

    // スロー終了
    public static void resetSlow()
    {
        m_slowScale = 1.0f;
        m_slowTime = 0.0f;
    }

    // スロー中か
    public static bool checkSlow()
    {
        update();
        return m_slowTime > 0.0f;
    }

    // フレームが変わったらスローの時間を進める
    private static void update()
    {
        if (m_frame == Time.frameCount) return;
        m_frame = Time.frameCount;

        if (m_slowTime <= 0.0f) return;
        m_slowTime -= Time.unscaledDeltaTime;
        if (m_slowTime <= 0.0f) resetSlow();
    }
}
