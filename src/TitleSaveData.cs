/*
 * Runs the title screen's save-slot menu as a phase-driven state machine advanced once per frame
 * by Update. The player moves a cursor over three slot windows and presses A to load a slot or X
 * to delete one; either choice opens a shared confirm dialog and then waits on LocalSaveManager
 * before continuing. B and Y only park the machine in idle phases 200 and 100, which the owning
 * screen polls through checkShiftTitle and checkShiftOption. setSaveData must supply the slot
 * array before input is read, and open resets the phase to 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Talvenor;

public class TitleSaveData : MonoBehaviour
{
    // セーブファイル最大数
    private const int SAVE_MAX = 3;

    // カーソルオブジェクト
    [SerializeField]
    private GameObject m_cursorObj;

    // ウィンドウリスト
    [SerializeField]
    private List<TitleSaveDataWindow> m_windowList;

    // 確認ウィンドウ
    [SerializeField]
    private TitleSaveDataConfirmWindow m_confirmWindow;

    // ブラックカーテン
    [SerializeField]
    private GameObject m_blackCurtain;


    // セーブデータリスト
    private SaveData[] m_saveData;


    // フェーズ
    private int m_phase;

    // 選択データ番号
    private int m_select;

    // 確認時テキスト
    private string[] LOAD_CONFIRM_STR = { "記録その壱でゲームを開始しますか?", "記録その弐でゲームを開始しますか?", "記録その参でゲームを開始しますか?" };

    // 消去確認テキスト
    private string[] DELETE_CONFIRM_STR = { "記録その壱を削除しますか?", "記録その弐を削除しますか?", "記録その参を削除しますか?" };

    private void Start()
    {
        // The cursor stays hidden until phase 0 shows it on the first Update.
        m_cursorObj.SetActive(false);
        StPadController.setActiveStickSync(true);
    }

    private void Update()
    {
        // Phases in use are 0 (show cursor), 10 (slot choice), 11–21 (load), 50–53 (delete), and
        // 100 and 200 (idle hand-off). After a load the phase reaches 22, which has no case, so
        // the menu stops reacting until open resets it.
        switch (m_phase)
        {
            case 0:
                m_cursorObj.SetActive(true);
                m_phase = 10;
                break;

            case 10:
                if (StPadController.getRepeat(StPadController.KEY.UP))
                {
                    // Adding SAVE_MAX before the modulo wraps upward movement, so slot 0 with UP
                    // gives (0-1+3)%3 = 2.
                    m_select = (m_select - 1 + SAVE_MAX) % SAVE_MAX;
                    updataCursor();
                    StSoundManager.playSe(5);
                }
                else if (StPadController.getRepeat(StPadController.KEY.DOWN))
                {
                    m_select = (m_select + 1) % SAVE_MAX;
                    updataCursor();
                    StSoundManager.playSe(5);
                }

                if (StPadController.getTrigger(StPadController.KEY.A))
                {
                    // Moves to phase 11, so the load dialog opens on the next frame.
                    m_phase++;
                    StSoundManager.playSe(1);

                    CommonSystem.guidance(1);
                }
                else if (StPadController.getTrigger(StPadController.KEY.B))
                {
                    m_phase = 200;
                    StSoundManager.playSe(2);
                }
                else if (StPadController.getTrigger(StPadController.KEY.Y))
                {
                    m_phase = 100;
                    StSoundManager.playSe(1);
                }
                else if (StPadController.getTrigger(StPadController.KEY.X))
                {
                    // A save date of 0 marks an empty slot. Deleting is only offered for slots
                    // holding data, and an empty slot plays sound 3 instead.
                    if (m_saveData[m_select].m_saveDate != 0)
                    {
                        m_phase = 50;
                        CommonSystem.guidance(2);
                        StSoundManager.playSe(1);
                    }
                    else
                    {
                        StSoundManager.playSe(3);
                    }
                }
                break;

            // ロード確認ダイアログ表示
            case 11:
                selectData(m_select);
                m_phase++;
                break;
            // ロード確認
            case 12:
                // A and B are checked independently here, so a B press in the same frame overrides
                // the move to phase 20.
                if (StPadController.getTrigger(StPadController.KEY.A))
                {
                    m_phase = 20;
                    StSoundManager.playSe(1);
                }

                if (StPadController.getTrigger(StPadController.KEY.B))
                {
                    selectData(-1);
                    m_phase = 10;
                    StSoundManager.playSe(2);
                    CommonSystem.guidance(0);
                }
                break;
            
            case 20:
                // The chosen slot becomes the active save in LocalSaveManager before any loading
                // starts.
                LocalSaveManager.SAVE_FILE_ACTIVE_NUM = m_select;
                LocalSaveManager.SAVE_DATA = m_saveData[m_select];

                // 新規ゲームの場合は初期化データで補
                if (m_saveData[m_select].m_saveDate == 0)
                {
                    // An empty slot is given initialised parameters, so a new game starts from
                    // defaults.
                    LocalSaveManager.initParam();
                }

                LocalSaveManager.startParam();
                m_phase++;
                break;

            case 21:
                // ロードが完了したらフェードスタート
                if (LocalSaveManager.checkSaveLoadEnd())
                {
                    // Updates the slot window's shown date from the data that just finished
                    // loading.
                    setDate(m_select, LocalSaveManager.SAVE_DATA.m_saveDate);

                    // チュートリアルをクリアしておらず、チュートリアル可能な場合はチュートリアルをプレイする
                    if (LocalSaveManager.getFlagStageClear(1, 1, -1) == 0)
                    {
                        TutorialSceneManager.TUTORIAL_EVENT_ID = 10;
                        CommonSystem.changeScene("TutorialScene", true);
                    }
                    else
                    {
                        // 通常遷移
                        CommonSystem.changeScene("MenuScene", true);
                    }

                    // Leaves phase 21 so the scene change is requested only once.
                    m_phase++;
                }
                break;

            // 削除確認ダイアログ表示
            case 50:
                selectDataDelete(m_select);
                m_phase++;
                break;
            // 削除確認
            case 51:
                if (StPadController.getTrigger(StPadController.KEY.A))
                {
                    m_phase++;
                    StSoundManager.playSe(1);

                }
                else if (StPadController.getTrigger(StPadController.KEY.B))
                {
                    selectDataDelete(-1);
                    m_phase = 10;
                    StSoundManager.playSe(2);
                    CommonSystem.guidance(0);
                }
                break;

            case 52:
                // Deletion resets the parameters and then writes them to the chosen slot. Phase 53
                // waits for that write to finish.
                LocalSaveManager.initParam();
                LocalSaveManager.saveData(m_select, false);

                m_phase++;
                break;

            case 53:
                // セーブが完了したらダイアログを閉じる
                if (LocalSaveManager.checkSaveLoadEnd())
                {
                    setDate(m_select, LocalSaveManager.SAVE_DATA.m_saveDate);

                    selectDataDelete(-1);
                    // Replaces the cached entry so the X check in phase 10 reads the new state of
                    // this slot.
                    m_saveData[m_select] = LocalSaveManager.SAVE_DATA;
                    m_phase = 10;
                    CommonSystem.guidance(0);
                }
                break;

            // Idle phases: nothing happens until the owner sees them through checkShiftOption or
            // checkShiftTitle and acts.
            case 100:
                break;
            case 200:
                break;
        }
    }

    /// <summary>
    /// Reactivates the menu with the cursor hidden. Phase 0 shows it again on the next Update.
    /// </summary>
    public void open()
    {
        this.gameObject.SetActive(true);
        m_cursorObj.SetActive(false);
        m_phase = 0;
        CommonSystem.guidance(0);
    }

    public void close()
    {
        this.gameObject.SetActive(false);
        m_cursorObj.SetActive(false);
        m_phase = 0;
    }

    public bool checkShiftTitle()
    {
        if (m_phase == 200)
        {
            return true;
        }

        return false;
    }

    public bool checkShiftOption()
    {
        if (m_phase == 100)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Stores the caller's array itself; the menu indexes it with slot numbers 0 to 2.
    /// </summary>
    public void setSaveData(SaveData[] s)
    {
        m_saveData = s;
    }

    public void updataCursor()
    {
        // The slot rows are 196 units apart starting at y 224, so slots 0, 1 and 2 sit at 224, 28
        // and -168.
        m_cursorObj.transform.localPosition = new Vector3(0, 224 - 196 * m_select, 0);
    }

    // ウィンドウ日付設定
    public void setDate(int index, long date)
    {
        // The window list is indexed by slot number, so it must hold a window for each of the
        // SAVE_MAX slots.
        m_windowList[index].setDate(date);
    }

    // データ選択ダイアログ
    public void selectData(int index)
    {
        // Sends all slot windows to the back first, so only the chosen one is lifted above the
        // curtain below.
        for (int i = 0; i < SAVE_MAX; i++)
        {
            m_windowList[i].transform.SetSiblingIndex(0);
        }

        // An index of 0 or more opens the load dialog for that slot. A negative index closes the
        // dialog and returns the cursor to its slot.
        if (index >= 0)
        {
            // Each call moves its object to the end of the sibling list in turn. The curtain ends
            // up behind the dialog, then the chosen window, with the cursor on top.
            m_blackCurtain.transform.SetSiblingIndex(99);
            m_confirmWindow.transform.SetSiblingIndex(99);
            m_windowList[index].transform.SetSiblingIndex(99);
            m_cursorObj.transform.SetSiblingIndex(99);

            m_blackCurtain.SetActive(true);
            m_confirmWindow.gameObject.SetActive(true);
            // The sentence id is the first load-confirm id plus the slot index, so one sentence is
            // read per slot from consecutive ids.
            m_confirmWindow.setText(DatabaseManager.getSentence(SENTENCE_PHRASE_DATA.SAVE_DATA_WIN_LOAD_CONFIRM + index));

            // カーソルを確認ウィンドウの位置へ
            m_cursorObj.transform.localPosition = new Vector3(0, m_confirmWindow.transform.localPosition.y, 0);
        }
        else
        {
            updataCursor();
            m_blackCurtain.SetActive(false);
            m_confirmWindow.gameObject.SetActive(false);
        }
    }

    // データ選択ダイアログ（削除）
    public void selectDataDelete(int index)
    {
        // Uses the same layering and close logic as selectData, but takes its text from the
        // delete-confirm sentences.
        for (int i = 0; i < SAVE_MAX; i++)
        {
            m_windowList[i].transform.SetSiblingIndex(0);
        }

        if (index >= 0)
        {
            m_blackCurtain.transform.SetSiblingIndex(99);
            m_confirmWindow.transform.SetSiblingIndex(99);
            m_windowList[index].transform.SetSiblingIndex(99);
            m_cursorObj.transform.SetSiblingIndex(99);

            m_blackCurtain.SetActive(true);
            m_confirmWindow.gameObject.SetActive(true);
            // Offsets the delete-confirm sentence id by the slot index, in the same way as the
            // load dialog.
            m_confirmWindow.setText(DatabaseManager.getSentence(SENTENCE_PHRASE_DATA.SAVE_DATA_WIN_DELETE_CONFIRM + index));

            // カーソルを確認ウィンドウの位置へ
            m_cursorObj.transform.localPosition = new Vector3(0, m_confirmWindow.transform.localPosition.y, 0);
        }
        else
        {
            updataCursor();
            m_blackCurtain.SetActive(false);
            m_confirmWindow.gameObject.SetActive(false);
        }
    }
}
