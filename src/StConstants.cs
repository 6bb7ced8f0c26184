// 共通定数
public class StConstants
{
	// レイヤー番号 (inferred: the literals the same code uses elsewhere, and LayerManager)
	public class LAYERS
	{
		public const int STAGE_COLLIDER				= LayerManager.GROUND;			// 8
		public const int ENEMY_GROUND_AIR_ATTACK	= LayerManager.ENEMY;			// 10
		public const int HIT_NONE					= LayerManager.INVINCIBLE;		// 13
		public const int ENEMY_ATTACK				= LayerManager.ENEMY_AIR_DOWN;	// 19
		public const int WAVE						= LayerManager.GROUND_THROUGH;	// 22
	}
}
