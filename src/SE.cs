// 召喚のSE ID
public class SE
{
    // ワープ出現音（推定: 他の召喚がワープ出現で鳴らす26）
    public const int WARP1 = 26;
    // お守りの回復音（推定: 未使用の番号）
    public const int SMN_KOSUKE_3 = 68;
    // 弾の発射音（推定: 佐助の分身の弾と同じ18）
    public const int SMN_KOSUKE_5 = 18;
    // 爆弾の投擲音（推定: 弾の発射と同じ18）
    public const int SMN_MOCHIZUKI_1 = 18;
}
