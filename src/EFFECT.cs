// 召喚のエフェクトID（EffectManagerのリストの番号）
public class EFFECT
{
    // ワープのエフェクト（推定: 他の召喚がワープで出す24）
    public const int WARP2 = EffectManager.SMOKE;
}
