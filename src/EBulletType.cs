// 弾の種類（反射した弾に付けるレイヤー）
public class EBulletType
{
    // 反射した敵の弾はプレイヤーの弾として敵に当たる（inferred: player-bullet layer 16）
    public const int ENEMY_ROCKET = LayerManager.BULLET_PLAYER;
}
