// エフェクト制御の定数
public class EffectControll
{
	public class ATTACHE_PARAM
	{
		// inferred: the smoke EnemyBaseEa.stateMigawari plays where a substitute reappears
		public const int WARP = EffectManager.SMOKE;
	}
}
