// 攻撃属性
public class AttackAttribute
{
	public const int NONE	= 0;
	// inferred: the other bosses test DamageAttribute.STUN (100) at the same place
	public const int ARROW	= DamageAttribute.STUN;
}
