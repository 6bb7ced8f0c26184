// イージング
public class Easing
{
    // 4次のイン・アウト（t:経過時間 totaltime:全体の時間 max:最大値 min:最小値）
    public static float InOutQuart(float t, float totaltime, float max, float min)
    {
        // After subtracting min, max holds the range. The curve runs from min at t = 0, through
        // min + range / 2 at half the time, to max at totaltime.
        max -= min;
        t /= totaltime / 2;
        if (t < 1)
        {
            return max / 2 * t * t * t * t + min;
        }
        t -= 2;
        return -max / 2 * (t * t * t * t - 2) + min;
    }
}
