// プレイヤーのSE ID
public class EGameSePlayerIndex
{
    // ロックオン射撃（inferred: the throw SE 18 that BossSasuke's shot plays）
    public const int LOCK_ON_SHOT = 18;
}
