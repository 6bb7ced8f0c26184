// ダメージ属性
public class ATTR
{
	// inferred: the other bosses test DamageAttribute.STUN (100) at the same place
	public const int KNOCK_DOWN = DamageAttribute.STUN;
}
