// スキルの種類
public class DB_SkillType
{
    /// <summary>
    /// Use as an exclusive upper bound or an array size for skill IDs.
    /// </summary>
    public enum ID
    {
        // スキルID（1～51）の次
        MAX_ID = 52,
    }
}
