/*
 * Shows the saved spirit total as a seven-digit zero-padded number (1234 becomes 0001234), polling
 * the save every frame and rewriting the text only when the value changes.
 */
using UnityEngine;
using UnityEngine.UI;
using Talvenor;

public class SkillTreeSpiritCount : MonoBehaviour {
    private void Start() {
        m_num = LocalSaveManager.getSpirit();
        m_countNumText.text = m_num.ToString("0000000");
    }

    private void Update() {
        if (m_num != LocalSaveManager.getSpirit()) {
            m_num = LocalSaveManager.getSpirit();

            m_countNumText.text = m_num.ToString("0000000");
        }
    }

    [SerializeField] private Text m_countNumText;

    private int m_num = 0;
}
