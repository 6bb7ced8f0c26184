// ゲームの仕組みに効くスキルのID
public class SkillIndex
{
    public enum INDEX
    {
        S_SOUL_L = 32,      // スキルのストック上限
        M_SOUL_S = 33,      // 開始時のスキルゲージ
        S_SOUL_S = 34,      // 魂の吸収範囲
        S_SOUL_SS = 35,     // スキル魂の吸収範囲
        S_LIFE_SS = 36,     // コンティニュー回数
    }
}
