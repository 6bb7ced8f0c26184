// ガイダンスID
public class GuidanceData
{
    /// <summary>
    /// Guidance message IDs, each fixed to an explicit number.
    /// </summary>
    public enum INDEX
    {
        RETIRE = 65,
    }
}
