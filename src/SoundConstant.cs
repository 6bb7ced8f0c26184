// サウンドID
public class SoundConstant
{
    public enum BGM
    {
        ACTION_BOSS_NORMAL = 2,
    }

    /// <summary>
    /// These values match the literal ids passed to StSoundManager.playSe elsewhere, such as 1 and
    /// 2.
    /// </summary>
    public enum SE
    {
        SYSTEM_DECIDE = 1,
        PAUSE_BACK = 2,
    }
}
