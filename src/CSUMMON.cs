// 合体召喚のエフェクトID（CombiSummonEffectManager.PREFAB_LISTの番号）
public class CSUMMON
{
    // 推定: 清海が1、甚八が2を使い、残る0
    public const int KOSUKE = 0;
}
