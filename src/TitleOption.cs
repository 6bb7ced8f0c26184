/*
 * Runs the title options for the three volumes, vibration, screen size and fullscreen. Up and down
 * wrap the cursor over the items, and left and right write the chosen value to LocalSaveManager at
 * once. B saves the system data; once the save ends, the phase becomes 100, which
 * checkShiftSaveData reports to the caller. Shown values are re-read from the save data after each
 * change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Talvenor;

public class TitleOption : MonoBehaviour
{
    // 項目
    private const int SELECT_BGM = 0;
    /// <summary>
    /// Item numbers double as indexes into m_valueList, whose entries must follow this order.
    /// </summary>
    private const int SELECT_SE = 1;
    private const int SELECT_VOICE = 2;
    private const int SELECT_VIBRATION = 3;
    private const int SELECT_SCREEN = 4;
    private const int SELECT_FULLSCREEN = 5;
    private const int SELECT_MAX = 6;

    // オフ・オンの単語ID
    private const int WORD_OFF = 131;

    // 画面サイズの単語ID
    private const int WORD_SCREEN = 135;

    // カーソルオブジェクト
    [SerializeField]
    private GameObject m_cursorObj;

    // 各項目の値
    [SerializeField]
    private List<Text> m_valueList;

    // フェーズ
    private int m_phase;

    // 選択項目
    private int m_select;

    private void Update()
    {
        switch (m_phase)
        {
            case 0:
                // Only one key is acted on per frame, checked in the order up, down, left, right,
                // then B.
                if (StPadController.getRepeat(StPadController.KEY.UP))
                {
                    // Adding SELECT_MAX first keeps the modulo non-negative: from 0, (0 - 1 + 6) %
                    // 6 = 5 moves to the last item.
                    m_select = (m_select - 1 + SELECT_MAX) % SELECT_MAX;
                    updataCursor();
                    StSoundManager.playSe(5);
                }
                else if (StPadController.getRepeat(StPadController.KEY.DOWN))
                {
                    m_select = (m_select + 1) % SELECT_MAX;
                    updataCursor();
                    StSoundManager.playSe(5);
                }
                else if (StPadController.getRepeat(StPadController.KEY.LEFT))
                {
                    changeValue(-1);
                }
                else if (StPadController.getRepeat(StPadController.KEY.RIGHT))
                {
                    changeValue(1);
                }
                else if (StPadController.getTrigger(StPadController.KEY.B))
                {
                    // 変更を保存
                    LocalSaveManager.saveSystemData();
                    // Phase 1 reads no keys, so nothing changes while the save is pending.
                    m_phase++;
                    StSoundManager.playSe(2);
                }
                break;

            // 保存が終わったらセーブデータ画面へ
            case 1:
                if (LocalSaveManager.checkSaveLoadEnd())
                {
                    m_phase = 100;
                }
                break;

            // Phase 100 is idle; only open or close set the phase back to 0.
            case 100:
                break;
        }
    }

    public void open()
    {
        this.gameObject.SetActive(true);
        m_phase = 0;
        m_select = 0;
        updataCursor();
        updateValue();
        CommonSystem.guidance(3);
    }

    public void close()
    {
        this.gameObject.SetActive(false);
        m_phase = 0;
    }

    public bool checkShiftSaveData()
    {
        if (m_phase == 100)
        {
            return true;
        }

        return false;
    }

    public void updataCursor()
    {
        // The cursor takes only the selected value's y position; x and z are set to 0.
        m_cursorObj.transform.localPosition = new Vector3(0, m_valueList[m_select].transform.localPosition.y, 0);
    }

    // 選択項目の値を変更して反映
    public void changeValue(int add)
    {
        SaveDataSystem sys = LocalSaveManager.SAVE_DATA_SYSTEM;
        // All three volumes are copied first, so one setSoundVolume call below can write them
        // together whichever item changed.
        int bgm = sys.m_volumeBgm;
        int se = sys.m_volumeSe;
        int voice = sys.m_volumeVoice;

        switch (m_select)
        {
            case SELECT_BGM:
                // Clamping means pressing past a limit leaves the value unchanged, but the sound
                // still plays.
                bgm = Mathf.Clamp(bgm + add, 0, StSoundManager.m_volumeIntMax);
                break;
            case SELECT_SE:
                se = Mathf.Clamp(se + add, 0, StSoundManager.m_volumeIntMax);
                break;
            case SELECT_VOICE:
                voice = Mathf.Clamp(voice + add, 0, StSoundManager.m_volumeIntMax);
                break;
            case SELECT_VIBRATION:
                LocalSaveManager.setVibration(Mathf.Clamp(sys.m_vibration + add, 0, 1));
                break;
            case SELECT_SCREEN:
            case SELECT_FULLSCREEN:
                int screen = sys.m_screenResolution;
                int full = sys.m_fullscreen;
                // The screen index is capped at the SIZE count minus one, so with three sizes it
                // stays within 0 to 2.
                if (m_select == SELECT_SCREEN) screen = Mathf.Clamp(screen + add, 0, System.Enum.GetValues(typeof(StScreenResolution.SIZE)).Length - 1);
                else full = Mathf.Clamp(full + add, 0, 1);
                LocalSaveManager.setScreen(screen, full);
                StScreenResolution.setResolution((StScreenResolution.SIZE)screen, full == 1);
                break;
        }
        // These two calls run for every item, not only the volume ones.
        LocalSaveManager.setSoundVolume(bgm, se, voice);
        LocalSaveManager.startParamSystem();

        updateValue();
        StSoundManager.playSe(5);
    }

    // 値の表示
    public void updateValue()
    {
        SaveDataSystem sys = LocalSaveManager.SAVE_DATA_SYSTEM;
        m_valueList[SELECT_BGM].text = sys.m_volumeBgm.ToString();
        m_valueList[SELECT_SE].text = sys.m_volumeSe.ToString();
        m_valueList[SELECT_VOICE].text = sys.m_volumeVoice.ToString();
        // WORD_OFF plus the 0 or 1 flag picks the off or on word.
        m_valueList[SELECT_VIBRATION].text = DatabaseManager.getWord(WORD_OFF + sys.m_vibration);
        // Screen words follow WORD_SCREEN in SIZE order, e.g. size 2 reads word 137.
        m_valueList[SELECT_SCREEN].text = DatabaseManager.getWord(WORD_SCREEN + sys.m_screenResolution);
        m_valueList[SELECT_FULLSCREEN].text = DatabaseManager.getWord(WORD_OFF + sys.m_fullscreen);
    }
}
