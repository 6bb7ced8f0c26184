// 召喚キャラのコリジョンレイヤー
// 値は推定: プレイヤーと同じ地上9/上昇20/落下21、判定なしは敵が無敵時に使う13
public enum ECOLLISION
{
    NULL = LayerManager.INVINCIBLE,
    /// <summary>
    /// These three states reuse the player's layers, so summons collide just as the player does.
    /// </summary>
    COLLISION_SUMMON_GROUND = LayerManager.PLAYER,
    COLLISION_SUMMON_UP = LayerManager.PLAYER_AIR_UP,
    COLLISION_SUMMON_DOWN = LayerManager.PLAYER_AIR_DOWN,
}
