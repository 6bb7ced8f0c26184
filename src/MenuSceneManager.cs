/*
 * Runs the menu scene: Start caps the frame rate and opens stage select, either through
 * SSelectController or directly, and Update fades in, waits for the fade to end, then hands each
 * frame to the controller. Static shift methods let other code reopen the stage select or option
 * UI through the single instance.
 */
using UnityEngine;

public class MenuSceneManager : MonoBehaviour {
    public static MenuSceneManager m_instance = null;

    protected int m_phase;
	[SerializeField] protected GameObject m_sselectUIObj;
    [SerializeField] protected GameObject m_menuOptionUIObj;
    protected StageSelectUI m_sselectUI;
    protected MenuOption m_menuOptionUI;
    protected SSelectController m_sselectController;

    void Start () {
        m_instance = this;
        UnityEngine.Application.targetFrameRate = 60;
        // With vSync off, Unity honours the 60 fps target set above.
        QualitySettings.vSyncCount = 0;
        CommonSystem.guidance(-1);
        m_sselectUI = m_sselectUIObj.GetComponent<StageSelectUI>();
        m_menuOptionUI = m_menuOptionUIObj.GetComponent<MenuOption>();
        m_sselectController = m_sselectUIObj.GetComponent<SSelectController>();
        if (m_sselectController != null) {
            m_sselectController.startup();
        } else {
            awakeStageSelect();
        }
    }
    
    void Update () {
        switch (m_phase) {
        case 0:
            Talvenor.StPadController.setActiveStickSync(true);
            m_menuOptionUI.setupDefault();
            CommonSystem.fadeStart(FadeSystem.FADE.IN, 0.5f);
			CommonSystem.showNowLoading(false);
            m_phase++;
            break;
        case 1:
            // Without a controller the phase stays at 1 for good, since awakeStageSelect already
            // opened the UI in Start.
            if (m_sselectController == null || CommonSystem.isFadeActive()) { break; }
            m_sselectController.startOpen();
            m_phase++;
            break;
        case 2:
            m_sselectController.exec();
            break;
        }
        // ZL and ZR request the same vibration, differing only in the second argument.
        if (Talvenor.StPadController.getTrigger(Talvenor.StPadController.KEY.ZL)) {
            Talvenor.StPadController.vibrationOrder(0.2f, 0, 0, 0f, 1f, 1f, 0f);
        } else if (Talvenor.StPadController.getTrigger(Talvenor.StPadController.KEY.ZR)) {
            Talvenor.StPadController.vibrationOrder(0.2f, 0, 1, 0f, 1f, 1f, 0f);
        }
    }

    void OnDestroy () {
        m_instance = null;
    }

    public void awakeStageSelect () {
        m_sselectUIObj.SetActive(true);
        m_sselectUI.open();
    }
    public void awakeMenuOption () {
        m_menuOptionUIObj.SetActive(true);
        m_menuOptionUI.open();
    }
    /// <summary>
    /// Valid only while a MenuSceneManager has run Start; m_instance is null before that and after
    /// OnDestroy.
    /// </summary>
    public static void shiftStageSelect () {
        m_instance.awakeStageSelect();
    }
    public static void shiftMenuOption () {
        m_instance.awakeMenuOption();
    }
}
