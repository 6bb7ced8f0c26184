// レイヤー番号
public enum LAYER_NO
{
	// inferred: the other bosses test 13 (LayerManager.INVINCIBLE) at the same place
	ENEMY_NOT_HIT = LayerManager.INVINCIBLE,
}
