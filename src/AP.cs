// 攻撃パラメータの番号
public class AP
{
	// inferred: the first index after those PSaizoEvent's skill levels fill (0-6)
	public const int B_THROW = 7;
}
