// 召喚ID（スキル42～50の順、ActionUISkillRingのSKILL_INDEX）
// 値は推定: SummonKamanosuke/SummonMochizukiの台詞リストは自分を除いてこの順に並ぶ
// （KAMA=3、MOCHIZUKI=1、二人の台詞を持つKOSUKE=2はSummonCutInの二枚絵のIDと同じ）
public class SBook
{
    /// <summary>
    /// The nine ids run without gaps from 0 to 8, so a table keyed by them needs nine entries in
    /// this order.
    /// </summary>
    public const int JUZO = 0;
    public const int MOCHIZUKI = 1;
    public const int KOSUKE = 2;
    public const int KAMA = 3;
    public const int YANMARU = 4;
    public const int SAIZO = 5;
    public const int TERUTERU = 6;
    public const int IZANAI = 7;
    public const int SANBO = 8;
}
