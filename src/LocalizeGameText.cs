/// <summary>
/// Static helpers that build display text. getDifficulty maps ids 0 to 2 to fixed labels and
/// returns an empty string for any other id, and the other methods append a fixed suffix to a
/// count.
/// </summary>
public class LocalizeGameText
{
    public LocalizeGameText()
    {
    }

    public static string getDifficulty(int id)
    {
        string str = string.Empty;
        switch (id)
        {
            case 0: str = "やさしい"; break;
            case 1: str = "そこそこ"; break;
            case 2: str = "むずかしい"; break;
        }
        return str;
    }
    public static string getComboNum(int c)
    {
        return c.ToString() + "連撃";
    }
    public static string getKillNum(int c)
    {
        return c.ToString() + "撃破";
    }
    public static string getSpiritNum(int c)
    {
        return c.ToString() + "魂";
    }

}
