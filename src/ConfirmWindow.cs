// 確認ウィンドウの種類
public class ConfirmWindow
{
    /// <summary>
    /// Indexes GameSceneUIManager.m_confirmWindow: BACK_TITLE is 0 and RETIRE is 1.
    /// </summary>
    public enum INDEX
    {
        BACK_TITLE = 0,
        RETIRE,
    }
}
