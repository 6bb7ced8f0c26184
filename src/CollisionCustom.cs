// コリジョンのレイヤー
public class CollisionCustom
{
	// layer numbers as EnemyBaseEa.layerControl sets them: 10 ground, 19 air, 13 not hit (inferred)
	public enum CollisionLayer
	{
		enemy = LayerManager.ENEMY,
		dead = LayerManager.INVINCIBLE,
		enemyFall = LayerManager.ENEMY_AIR_DOWN,
	}
}
