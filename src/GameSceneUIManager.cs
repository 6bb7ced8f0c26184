/*
 * Opens and closes the action scene's pause menu, confirm windows, continue menu, stage title and
 * announcement animations. An announcement starts by activating its Animator's object and playing
 * the state named after that object. Its end is polled by normalized time, and the caller then
 * hides it with the matching end method. openResultMenu writes the run's stats into the result
 * texts and calls saveResult. On a clear, saveResult stores the clear flag, best records,
 * first-time mission rewards and collected flags; the spirit total is saved in every case.
 */
using UnityEngine;
using UnityEngine.UI;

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

    // リザルトの記録（タイム・撃破数・最大コンボ・光の精霊）
    [SerializeField]
    private Text m_resultTime;

    [SerializeField]
    private Text m_resultKill;

    [SerializeField]
    private Text m_resultCombo;

    [SerializeField]
    private Text m_resultSpirit;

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
        // Closing the menu also closes its confirm window, so none is left open when play resumes.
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
        // confirmIndex is a ConfirmWindow.INDEX value that selects the window; sentenceId chooses
        // the text it shows.
        m_confirmWindow[confirmIndex].openCommonSentence(sentenceId);
    }

    public void closeConfirm()
    {
        // Closes every window, whichever one is open.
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
        int time = (int)GameSceneManager.PLAY_TIME;
        // The time is truncated to whole seconds, and minutes are not padded or capped: 125.7 s
        // shows as 2:05, and 3725 s as 62:05.
        m_resultTime.text = (time / 60).ToString() + ":" + (time % 60).ToString("00");
        m_resultKill.text = GameSceneManager.KILL_COUNT.ToString();
        m_resultCombo.text = GameSceneManager.COMBO_MAX_COUNT.ToString();
        m_resultSpirit.text = GameSceneManager.SPIRIT_COUNT.ToString();

        // Saving happens as the screen opens, before the result animation plays.
        saveResult();

        playAnnounce(m_resultMenu);
    }

    // リザルトをセーブデータへ（クリア時は記録・ミッション・入手物も）
    public static void saveResult()
    {
        int area = GameSceneManager.AREA_ID;
        int stage = GameSceneManager.STAGE_ID;
        int dif = GameSceneManager.DIFFICULT;

        // Without a clear, only the spirit total below is written.
        if (GameSceneManager.CLEAR)
        {
            LocalSaveManager.setFlagStageClear(area, stage, dif, 1);

            // 記録は良いものだけ残す（タイムは0が未記録）
            int time = (int)GameSceneManager.PLAY_TIME;
            // A stored time of 0 means no record, so the first clear always writes a time; after
            // that, only a lower time replaces it.
            if (LocalSaveManager.getRacordTime(area, stage, dif) == 0 || time < LocalSaveManager.getRacordTime(area, stage, dif)) LocalSaveManager.setRacordTime(area, stage, dif, time);
            // Combo, kill and spirit records are replaced only by a strictly larger value.
            if (LocalSaveManager.getRacordCombo(area, stage, dif) < GameSceneManager.COMBO_MAX_COUNT) LocalSaveManager.setRacordCombo(area, stage, dif, GameSceneManager.COMBO_MAX_COUNT);
            if (LocalSaveManager.getRacordKill(area, stage, dif) < GameSceneManager.KILL_COUNT) LocalSaveManager.setRacordKill(area, stage, dif, GameSceneManager.KILL_COUNT);
            if (LocalSaveManager.getRacordSpirit(area, stage, dif) < GameSceneManager.SPIRIT_COUNT) LocalSaveManager.setRacordSpirit(area, stage, dif, GameSceneManager.SPIRIT_COUNT);

            // ミッション：初めて達成したものに報酬（500以上は光の精霊）
            DB_MissionInfo info = DatabaseManager.getMission(area, stage);
            // Each difficulty has three missions, stored in a row. For example, dif = 2 and i = 1
            // read entry 7.
            for (int i = 0; i < 3; i++)
            {
                // Missions already flagged are skipped, so each reward is given once per
                // difficulty.
                if (LocalSaveManager.getFlagMission(area, stage, dif, i) == 0 && checkMission(info.m_missionIDList[dif * 3 + i], info.m_missionParamList[dif * 3 + i]))
                {
                    LocalSaveManager.setFlagMission(area, stage, dif, i, 1);

                    int reward = DatabaseManager.getMissionRewardNum(area, stage, dif, i);
                    // Only rewards of 500 or more are added to the spirit total here; smaller ones
                    // are not granted by this method.
                    if (reward >= 500) GameSceneManager.SPIRIT_COUNT_TOTAL += reward;
                }
            }

            // Items and gallery entries found during the run are kept only when the stage is
            // cleared.
            foreach (int id in GameSceneManager.ITEM_FLAG_LIST) LocalSaveManager.setFlag(id, 1);
            foreach (int id in GameSceneManager.GALLARY_FLAG_LIST) LocalSaveManager.setFlag(id, 1);

            LocalSaveManager.processSkillKeyCheck();
            LocalSaveManager.completeLetterOpenMasayuki();
        }

        // Runs on every result, so spirit totals, including mission rewards just added, are saved
        // even without a clear.
        LocalSaveManager.setSpirit(GameSceneManager.SPIRIT_COUNT_TOTAL);
        LocalSaveManager.saveActiveData();
    }

    // ミッション達成判定（DatabaseManager.getMissionDetailの文章どおり）
    private static bool checkMission(int id, int param)
    {
        switch (id)
        {
            // param encodes minutes * 100 + seconds. For example, 230 gives 2 * 60 + 30 = 150, so
            // a play time of 150 s or less passes.
            case 1: return (int)GameSceneManager.PLAY_TIME <= param / 100 * 60 + param % 100;
            case 2: return GameSceneManager.COMBO_MAX_COUNT >= param;
            case 3: return GameSceneManager.KILL_COUNT >= param;
            case 4: return GameSceneManager.SPIRIT_COUNT >= param;
            case 5: return GameSceneManager.CONTINUE_COUNT == 0;
            case 6: return GameSceneManager.SUMMON_COUNT == 0;
            case 7: return GameSceneManager.SUMMON_COUNT >= param;
        }
        // Unknown mission IDs never count as achieved.
        return false;
    }

    public bool openkResultMenuCheckAnimEnd()
    {
        return checkAnimEnd(m_resultMenu);
    }

    // 告知アニメーション開始
    private void playAnnounce(Animator anim)
    {
        anim.gameObject.SetActive(true);
        // The Animator must have a state named exactly like its GameObject.
        anim.Play(anim.gameObject.name, 0, 0.0f);
    }

    // 告知アニメーション終了チェック
    private bool checkAnimEnd(Animator anim)
    {
        // Becomes true once the first pass of the state has finished; a looping state would also
        // pass at the end of its first loop.
        return 1.0f <= anim.GetCurrentAnimatorStateInfo(0).normalizedTime;
    }
}
