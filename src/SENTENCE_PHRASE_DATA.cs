// 文章データベースの文章ID
public class SENTENCE_PHRASE_DATA
{
    // 記録その壱～参でゲームを開始しますか?（+セーブ番号）
    public const int SAVE_DATA_WIN_LOAD_CONFIRM = 1;

    // 記録その壱～参を削除しますか?（+セーブ番号）
    public const int SAVE_DATA_WIN_DELETE_CONFIRM = 4;
}
