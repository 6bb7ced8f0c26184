//****************************************************************
// タグ名&レイヤー名
//****************************************************************
public class LayerManager {
	/// <summary>Ground設定のレイヤーのインデックス値</summary>
	public const int GROUND = 8;
	/// <summary>Player設定のレイヤーのインデックス値</summary>
	public const int PLAYER = 9;
	/// <summary>Enemy設定のレイヤーのインデックス値</summary>
	public const int ENEMY = 10;
	/// <summary>EffectB設定のレイヤーのインデックス値</summary>
	public const int EFFECT_B = 11;
	/// <summary>EffectF設定のレイヤーのインデックス値</summary>
	public const int EFFECT_F = 12;
	/// <summary>Invincible設定のレイヤーのインデックス値</summary>
	public const int INVINCIBLE = 13;
	/// <summary>AttackPlayer設定のレイヤーのインデックス値</summary>
	public const int ATTACK_PLAYER = 15;
	/// <summary>BulletPlayer設定のレイヤーのインデックス値</summary>
	public const int BULLET_PLAYER = 16;
	/// <summary>AttackEnemy設定のレイヤーのインデックス値</summary>
	public const int ATTACK_ENEMY = 17;
	/// <summary>BulletEnemy設定のレイヤーのインデックス値</summary>
	public const int BULLET_ENEMY = 18;
	/// <summary>EnemyAirDown設定のレイヤーのインデックス値</summary>
	public const int ENEMY_AIR_DOWN = 19;
	/// <summary>PlayerAirUp設定のレイヤーのインデックス値</summary>
	public const int PLAYER_AIR_UP = 20;
	/// <summary>PlayerAirDown設定のレイヤーのインデックス値</summary>
	public const int PLAYER_AIR_DOWN = 21;
	/// <summary>GroundThrough設定のレイヤーのインデックス値</summary>
	public const int GROUND_THROUGH = 22;
	/// <summary>Wall設定のレイヤーのインデックス値</summary>
	public const int WALL = 23;
	/// <summary>Ladder設定のレイヤーのインデックス値</summary>
	public const int LADDER = 24;
	/// <summary>WallArea設定のレイヤーのインデックス値</summary>
	public const int WALL_AREA = 25;
	/// <summary>EnemyAirUp設定のレイヤーのインデックス値</summary>
	public const int ENEMY_AIR_UP = 26;
	/// <summary>PlayerGroundThrough設定のレイヤーのインデックス値</summary>
	public const int PLAYER_GROUND_THROUGHT = 28;
}
