// 共通の定数
public class StConstant
{
    // マップに当たらないオブジェクトのレイヤー（推定: LayerManagerが空けている14、清海は落下中これで地面を抜ける）
    public const int LAYER_DEACTIVE_MAP_OBJECT = 14;
    // 通常のオブジェクトのレイヤー（推定: 佐助のワープ出現、召喚の基底がCOLLISION_SUMMON_GROUNDを使うところ）
    public const int LAYER_OBJECT = LayerManager.PLAYER;
}
