using UnityEngine;

// アクションシーンのUI管理
public class GameSceneUIManager : MonoBehaviour
{
    // ポーズ中の確認
    public enum CONFIRM_PAUSE
    {
        RETURN_TITLE = 0,
    }

    // ポーズ中の確認文章（CONFIRM_PAUSE順）
    private int[] PAUSE_CONFIRM_SENTENCE = { 14 };

    // ポーズメニュー
    [SerializeField]
    private GameObject m_pauseMenu;

    // ポーズ中のキーコンフィグ
    [SerializeField]
    private GameObject m_pauseKeyConfig;

    // ポーズ中の確認ウィンドウ
    [SerializeField]
    private ActionUIConfirmWindow m_pauseConfirm;

    // 確認ウィンドウ（ConfirmWindow.INDEX順）
    [SerializeField]
    private ActionUIConfirmWindow[] m_confirmWindow;

    // コンティニュー
    [SerializeField]
    private ActionUIContinue m_continue;

    // 開始時のステージ名
    [SerializeField]
    private ActionUIStageTitle m_stageTitle;

    // 力尽きた告知
    [SerializeField]
    private Animator m_announceRetire;

    // クリア告知
    [SerializeField]
    private Animator m_announceClear;

    // リザルト
    [SerializeField]
    private Animator m_resultMenu;

    // アイテム取得告知
    [SerializeField]
    private ActionUIItemAnnounce m_itemAnnounce;

    public void openPauseMenu()
    {
        m_pauseMenu.SetActive(true);
    }

    public void closePauseMenu()
    {
        m_pauseMenu.SetActive(false);
        closePauseConfirm();
    }

    public void openPauseConfirm(int index)
    {
        m_pauseConfirm.openCommonSentence(PAUSE_CONFIRM_SENTENCE[index]);
    }

    public void closePauseConfirm()
    {
        m_pauseConfirm.close();
    }

    public void closePauseKeyConfig()
    {
        m_pauseKeyConfig.SetActive(false);
    }

    public void openContinueMenu()
    {
        m_continue.open();
    }

    public void closeContinueMenu()
    {
        m_continue.close();
    }

    public void openConfirmWindowSentence(int confirmIndex, int sentenceId)
    {
        m_confirmWindow[confirmIndex].openCommonSentence(sentenceId);
    }

    public void closeConfirm()
    {
        for (int i = 0; i < m_confirmWindow.Length; i++)
        {
            m_confirmWindow[i].close();
        }
    }

    public void playAnnounceStart()
    {
        m_stageTitle.open();
    }

    public bool checkEndAnnounceStart()
    {
        return m_stageTitle.checkAnimEnd();
    }

    public void playAnnounceRetire()
    {
        playAnnounce(m_announceRetire);
    }

    public bool checkEndAnnounceRetire()
    {
        return checkAnimEnd(m_announceRetire);
    }

    public void endAnnounceRetire()
    {
        m_announceRetire.gameObject.SetActive(false);
    }

    public void playAnnounceClear()
    {
        playAnnounce(m_announceClear);
    }

    public bool checkEndAnnounceClear()
    {
        return checkAnimEnd(m_announceClear);
    }

    public void endAnnounceClear()
    {
        m_announceClear.gameObject.SetActive(false);
    }

    public void playAnnounceItem(int flag)
    {
        m_itemAnnounce.announce(flag);
    }

    public void openResultMenu()
    {
        playAnnounce(m_resultMenu);
    }

    public bool openkResultMenuCheckAnimEnd()
    {
        return checkAnimEnd(m_resultMenu);
    }

    // 告知アニメーション開始
    private void playAnnounce(Animator anim)
    {
        anim.gameObject.SetActive(true);
        anim.Play(anim.gameObject.name, 0, 0.0f);
    }

    // 告知アニメーション終了チェック
    private bool checkAnimEnd(Animator anim)
    {
        return 1.0f <= anim.GetCurrentAnimatorStateInfo(0).normalizedTime;
    }
}
