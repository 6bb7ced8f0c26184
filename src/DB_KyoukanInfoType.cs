// 共感（手紙）の情報
public class DB_KyoukanInfoType
{
    /// <summary>
    /// TOMONARI and MAX are unrelated values that share one enum.
    /// </summary>
    public enum ID
    {
        // 手紙を全て集めると解放されるキャラクター（タイトルのキャラクター11）
        TOMONARI = 11,

        // 手紙の数
        MAX = 36,
    }
}
