/*
 * Drives the skill detail window: setSkillID fills the name, description, level step, spirit cost
 * or lock-scroll icons for a skill from the database and save data, then plays the open or close
 * animation. An id of 0 means close; content is left untouched then, so the closing window still
 * shows the last skill. m_nowID tracks what is shown, starting at -1 before any call.
 * getSkillCategory picks which scroll sprite the lock icons use.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SkillWindow : MonoBehaviour {
    
    void Start() {
        
    }

    void Update() {

    }

    public void setSkillID(int id, bool animFlag = true) {
        // Ignores a close request when nothing is open, whether initially (-1) or already closed
        // (0), so the close animation is not replayed.
        if (m_nowID <= 0 && id == 0) return;

        m_nowID = id;
        if (m_textGeneater == null) {
            m_textGeneater = new TextGenerator();
        }

        float maxTextWidth = 800;

        if (m_nowID != 0) {

            DB_SkillInfo skillInfo = DatabaseManager.getSkillParam(id);
            DB_SkillDetailInfo detailText = DatabaseManager.getSkillDetail(id);
            int lv = LocalSaveManager.getSkillLv(id);
            int maxSkillLvNow = DatabaseManager.getSkillLvMaxNow(id);
            bool openRoad = DatabaseManager.checkSkillRootOpen(id);
            bool openLock = DatabaseManager.checkSkillLockOpen(id);
            int effectLv = lv - 1;
            if (effectLv < 0) effectLv = 0;

            m_nameText.text = detailText.m_name;
            // Overlong names are squeezed horizontally: a preferred width of 1000 against the 800
            // limit gives an x scale of 0.8.
            if (m_nameText.preferredWidth > maxTextWidth) {
                m_nameText.GetComponent<RectTransform>().localScale = new Vector3(maxTextWidth / m_nameText.preferredWidth, 1.0f, 1.0f);
            }
            else {
                m_nameText.GetComponent<RectTransform>().localScale = new Vector3(1.0f, 1.0f, 1.0f);
            }
            // Description entries are indexed by level minus one, clamped at zero, so levels 0 and
            // 1 both show entry 0 and level 3 shows entry 2.
            m_detailText2.setText(detailText.m_detail[effectLv]);

            m_getMakimonoIcon.SetActive(false);

            // An unopened route or lock hides all level and cost widgets; the scroll icons appear
            // only when the lock itself is closed and has exactly three lock flags.
            if (!openRoad || !openLock) {
                m_lvText.enabled = false;
                m_spiritMojiText.enabled = false;
                m_spiritNumText.enabled = false;
                m_maxImage.enabled = false;

                if (!openLock && skillInfo.m_lockFlagList.Count == 3) {
                    int getCategory = getSkillCategory(id);
                    int lockMakimonoCount = DatabaseManager.getSkillLockMakimonoGetCount(id);

                    // All three icons are first dimmed to grey, then the loop below restores full
                    // colour to as many as have been collected; with a count of 2, icons 0 and 1
                    // are lit and icon 2 stays grey.
                    m_getMakimonoIconImageList[0].color = new Color(0.4f, 0.4f, 0.4f, 1);
                    m_getMakimonoIconImageList[1].color = new Color(0.4f, 0.4f, 0.4f, 1);
                    m_getMakimonoIconImageList[2].color = new Color(0.4f, 0.4f, 0.4f, 1);

                    m_getMakimonoIconImageList[0].sprite = m_getMakimonoSpriteList[getCategory];
                    m_getMakimonoIconImageList[1].sprite = m_getMakimonoSpriteList[getCategory];
                    m_getMakimonoIconImageList[2].sprite = m_getMakimonoSpriteList[getCategory];

                    m_getMakimonoIcon.SetActive(true);

                    for (int i = 0; i < lockMakimonoCount; i++) {
                        m_getMakimonoIconImageList[i].color = new Color(1, 1, 1, 1);
                    }
                }
            }
            else if (lv == 0) {
                m_lvText.enabled = true;
                m_spiritMojiText.enabled = true;
                m_spiritNumText.enabled = true;
                m_maxImage.enabled = false;

                // Level labels are word entries offset by the level; at level 0 this shows word 60
                // → word 61.
                m_lvText.text = DatabaseManager.getWord(60 + lv) + " → " + DatabaseManager.getWord(60 + lv + 1);
                // The cost is indexed by the current level, so it is the entry shown beside the
                // current → next label.
                m_spiritNumText.text = skillInfo.m_needSpiritList[lv].ToString();
            }
            else if (lv == maxSkillLvNow) {
                m_lvText.enabled = true;
                m_spiritMojiText.enabled = false;
                m_spiritNumText.enabled = false;
                m_maxImage.enabled = true;

                m_lvText.text = DatabaseManager.getWord(60 + lv);
            }
            else {
                m_lvText.enabled = true;
                m_spiritMojiText.enabled = true;
                m_spiritNumText.enabled = true;
                m_maxImage.enabled = false;

                m_lvText.text = DatabaseManager.getWord(60 + lv) + " → " + DatabaseManager.getWord(60 + lv + 1);
                // At level 2, for example, cost entry 2 is shown next to word 62 → 63.
                m_spiritNumText.text = skillInfo.m_needSpiritList[lv].ToString();
            }
        }

        // With animFlag false the content is refreshed without replaying any animation.
        if (!animFlag) return;

        if (m_nowID == 0) {
            m_animator.Play("SkillWindow_Close", 0, 0);
        }
        else {
            // Plays from time 0 on every call with a nonzero id, so switching skills while open
            // restarts the open animation.
            m_animator.Play("SkillWindow_Open", 0, 0);
        }
    }

    /// <summary>
    /// Returns the index into m_getMakimonoSpriteList: ids 1–25 and 51 give 0, 26–33 give 2, 34–41
    /// give 1, and any other id falls back to 0.
    /// </summary>
    public int getSkillCategory(int id) {
        switch (id) {
            case 1:     //力
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
            case 10:
            case 11:
            case 12:
            case 13:
            case 14:
            case 15:
            case 16:
            case 17:
            case 18:
            case 19:
            case 20:
            case 21:
            case 22:
            case 23:
            case 24:
            case 25:
            case 51:
                return 0;
            case 26:    //知恵
            case 27:
            case 28:
            case 29:
            case 30:
            case 31:
            case 32:
            case 33:
                return 2;
            case 34:    //技
            case 35:
            case 36:
            case 37:
            case 38:
            case 39:
            case 40:
            case 41:
                return 1;
            default:
                return 0;
        }
    }

    [SerializeField]
    Animator m_animator = null;
    [SerializeField]
    private Text m_nameText = null;
    [SerializeField]
    private Text m_detailText = null;
    [SerializeField]
    private Text m_lvText = null;
    [SerializeField]
    private Text m_spiritMojiText = null;
    [SerializeField]
    private Text m_spiritNumText = null;
    [SerializeField]
    private Image m_maxImage = null;
    [SerializeField]
    private SkillDetailText m_detailText2 = null;
    [SerializeField]
    private GameObject m_getMakimonoIcon = null;
    [SerializeField]
    private List<Image> m_getMakimonoIconImageList = null;
    [SerializeField]
    private List<Sprite> m_getMakimonoSpriteList = null;

    /// <summary>
    /// -1 means never set, 0 means closed, any other value is the skill currently shown.
    /// </summary>
    private int m_nowID = -1;
    private TextGenerator m_textGeneater;
}
