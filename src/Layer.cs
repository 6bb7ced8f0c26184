// 召喚キャラのレイヤー
public class Layer
{
    // 隠れている間（推定: LayerManagerが空けている14、13とは別）
    public const int HIDE = 14;
    // 召喚キャラ（推定: 幸村の地上9/SUMMON/落下21の並びから上昇20）
    public const int SUMMON = LayerManager.PLAYER_AIR_UP;
}
