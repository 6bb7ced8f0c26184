/*
 * Runs the options menu as a phase machine driven from Update. open() plays the open animation and
 * loads the stored screen and quality choices, and phase 0 waits for that animation. Phase 1
 * highlights the first row, phase 2 handles input, and phases 50–51 play the close animation, then
 * hand over to stage select and deactivate the object. Screen and quality changes are written to
 * OptionParam and applied at once, with no separate confirm step.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MenuOption : MonoBehaviour {
    [SerializeField] private List<Image> m_title;
    [SerializeField] private List<Text> m_screenList;
    [SerializeField] private List<Text> m_qualityList;
    [SerializeField] private Text m_seText;

    /// <summary>
    /// Fetched in open() rather than Start, so open() must run before Update uses it.
    /// </summary>
    private MyAnimatorController m_anim;
    private int m_phase;
    /// <summary>
    /// Index of the highlighted row in m_title, or -1 while no row is highlighted during opening
    /// and closing.
    /// </summary>
    private int m_selectT;
    private int m_selectScreen;
    private int m_selectQuality;
    /// <summary>
    /// Sound effect ID chosen on the test row, ranging from 0 to StSoundManager.getSeMaxID().
    /// </summary>
    private int m_selectSeID;
    private bool m_sceneStart;
    private bool m_sceneEnd;

    private Transform m_transform;

    void Start () {
    }

    void Update () {
        switch (m_phase) {
        case 0:
            if (m_anim.checkAnimEnd()) {
                CommonSystem.guidance(0);
                m_phase++;
            }
            break;
        case 1:
            m_selectT = 0;
            updateSelectTitle();
            updateSelectScreen();
            updateSelectQuality();
            m_phase++;
            break;
        case 2:
            selectOption();
            break;
        case 50:
            CommonSystem.guidance(-1);
            m_selectT = -1;
            updateSelectTitle();
            m_anim.play("MenuOption_Close");
            m_phase++;
            break;
        case 51:
            if (m_anim.checkAnimEnd()) {
                MenuSceneManager.shiftStageSelect();
                gameObject.SetActive(false);
            }
            break;
        }
    }

    public void open () {
        if (m_anim == null) { m_anim = GetComponent<MyAnimatorController>(); }
        m_anim.play("MenuOption_Open");
        m_selectScreen = OptionParam.m_screen;
        m_selectQuality = OptionParam.m_quality;
        updateSelectScreen();
        updateSelectQuality();
        m_transform = transform;
        m_selectT = -1;
        updateSelectTitle();
        m_phase = 0;
    }

    public void selectOption () {
        if (Talvenor.StPadController.getTrigger(Talvenor.StPadController.KEY.UP)) {
            // Rows wrap: with four titles, UP from row 0 gives (0-1+4)%4 = 3.
            m_selectT = (m_selectT - 1 + m_title.Count) % m_title.Count;
            updateSelectTitle();
        } else if (Talvenor.StPadController.getTrigger(Talvenor.StPadController.KEY.DOWN)) {
            m_selectT = (m_selectT + 1) % m_title.Count;
            updateSelectTitle();
        } else if (Talvenor.StPadController.getTrigger(Talvenor.StPadController.KEY.B)) {
            m_phase = 50;
        }

        // This runs in the same frame after any UP, DOWN or B press, using the possibly new row;
        // rows are 0 screen, 1 quality, 2 sound test, 3 exit.
        switch (m_selectT) {
        case 0:
            if (Talvenor.StPadController.getTrigger(Talvenor.StPadController.KEY.LEFT)) {
                m_selectScreen = (m_selectScreen - 1 + m_screenList.Count) % m_screenList.Count;
                updateSelectScreen();
            } else if (Talvenor.StPadController.getTrigger(Talvenor.StPadController.KEY.RIGHT)) {
                m_selectScreen = (m_selectScreen + 1) % m_screenList.Count;
                updateSelectScreen();
            }
            break;
        case 1:
            if (Talvenor.StPadController.getTrigger(Talvenor.StPadController.KEY.LEFT)) {
                m_selectQuality = (m_selectQuality - 1 + m_qualityList.Count) % m_qualityList.Count;
                updateSelectQuality();
            } else if (Talvenor.StPadController.getTrigger(Talvenor.StPadController.KEY.RIGHT)) {
                m_selectQuality = (m_selectQuality + 1) % m_qualityList.Count;
                updateSelectQuality();
            }
            break;
        case 2:
            int max = StSoundManager.getSeMaxID();
            // A negative maximum leaves no effects to cycle, so the row ignores input.
            if (max < 0) { break; }
            if (Talvenor.StPadController.getTrigger(Talvenor.StPadController.KEY.LEFT)) {
                // Adding max modulo max+1 steps back by one with wrap: with max 9, ID 0 becomes 9
                // and ID 4 becomes 3.
                m_selectSeID = (m_selectSeID + max) % (max + 1);
                updateSelectSE();
            } else if (Talvenor.StPadController.getTrigger(Talvenor.StPadController.KEY.RIGHT)) {
                m_selectSeID = (m_selectSeID + 1) % (max + 1);
                updateSelectSE();
            } else if (Talvenor.StPadController.getTrigger(Talvenor.StPadController.KEY.A)) {
                StSoundManager.playSe(m_selectSeID);
            }
            break;
        case 3:
            if (Talvenor.StPadController.getTrigger(Talvenor.StPadController.KEY.A)) {
                m_phase = 50;
            }
            break;
        }
    }

    public void updateSelectTitle () {
        for (int i = 0; i < m_title.Count; i++) {
            m_title[i].color = new Color(1, 1, 1, 1);
        }
        if (m_selectT == -1) { return; }
        // Unselected titles are white and the selected one is tinted cyan.
        m_title[m_selectT].color = new Color(0.2f, 1, 0.9f, 1);
    }

    public void updateSelectScreen () {
        for (int i = 0; i < m_screenList.Count; i++) {
            m_screenList[i].color = new Color(0.0f, 0.0f, 0.0f, 1);
        }
        // Every entry is reset to black before the chosen one turns red, so only one stays marked.
        m_screenList[m_selectScreen].color = Color.red;
        OptionParam.m_screen = m_selectScreen;
        // The list index is cast straight to the resolution size enum, so list order must match
        // the enum order; each step saves and applies the choice, including the call from open().
        Talvenor.StScreenResolution.setResolution((Talvenor.StScreenResolution.SIZE)m_selectScreen, false);
    }

    public void updateSelectQuality () {
        for (int i = 0; i < m_qualityList.Count; i++) {
            m_qualityList[i].color = new Color(0.0f, 0.0f, 0.0f, 1);
        }
        m_qualityList[m_selectQuality].color = Color.red;
        OptionParam.m_quality = m_selectQuality;
        // As with the screen list, the index is cast to the quality level enum and applied
        // immediately.
        Talvenor.StQualitySettings.setLevel((Talvenor.StQualitySettings.LEVEL)m_selectQuality);
    }

    public void updateSelectSE () {
        // Shown as three digits, so ID 7 reads "SE:007".
        m_seText.text = "SE:" + m_selectSeID.ToString("000");
    }

    /// <summary>
    /// Reloads the stored screen and quality choices and reapplies them without touching the
    /// animation or phase.
    /// </summary>
    public void setupDefault () {
        m_selectScreen = OptionParam.m_screen;
        m_selectQuality = OptionParam.m_quality;
        updateSelectScreen();
        updateSelectQuality();
    }
}
