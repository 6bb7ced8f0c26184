// ボイスID
public class EVoiceIndex
{
    // 手裏剣の掛け声 1～3投目（inferred: Saizo's voices sit at 51-55, the item voices at 54/55）
    public const int SHOT1 = 51;
}
