// 難易度
public class GameDifficult
{
    /// <summary>
    /// By implicit numbering, NORMAL is 0, HARD is 1 and VERY_HARD is 2.
    /// </summary>
    public enum INDEX
    {
        NORMAL = 0,
        HARD,
        VERY_HARD,
    }
}
