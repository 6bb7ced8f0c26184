/*
 * A sound test screen. Up and down move a cursor over four rows: BGM, SE, jingle and voice. Left
 * and right change the number in the chosen row, wrapping around by the counts taken from
 * StSoundManager. A plays the chosen sound, and each number is shown zero-padded in its Text. Only
 * the BGM row can stop playback, with Y, and only the voice row steps by 100 while L is held.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugSoundTest : MonoBehaviour
{
    [SerializeField] private RectTransform m_cursorRT = null;
    [SerializeField] private Text m_bgmNumText = null;
    [SerializeField] private Text m_seNumText = null;
    [SerializeField] private Text m_jingleNumText = null;
    [SerializeField] private Text m_voiceNumText = null;
    private int m_cursor = 0;
    private int m_bgmNum = 0;
    private int m_seNum = 0;
    private int m_jingleNum = 0;
    private int m_voiceNum = 0;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Talvenor.StPadController.getRepeat(Talvenor.StPadController.KEY.UP) == true)
        {
            // Adding 4 before % keeps the result from going negative; from row 0, up gives (0 - 1
            // + 4) % 4 = 3, the bottom row.
            m_cursor = (m_cursor - 1 + 4) % 4;
            // Rows are 120 units apart starting at y 226, so row 3 sits at 226 - 360 = -134.
            m_cursorRT.anchoredPosition = new Vector2(20.0f, 226 + -120 * m_cursor);
        }
        else if (Talvenor.StPadController.getRepeat(Talvenor.StPadController.KEY.DOWN) == true)
        {
            m_cursor = (m_cursor + 1) % 4;
            m_cursorRT.anchoredPosition = new Vector2(20.0f, 226 + -120 * m_cursor);
        }

        // The row is read after any cursor move this frame, so left and right act on the newly
        // chosen row.
        switch (m_cursor)
        {
            case 0:
                if (Talvenor.StPadController.getRepeat(Talvenor.StPadController.KEY.LEFT) == true)
                {
                    // Adding the count before % wraps 0 to the last index: with 10 tracks, 0
                    // becomes 9. With an empty list, the % by zero throws.
                    m_bgmNum = (m_bgmNum - 1 + StSoundManager.getBgmCount()) % StSoundManager.getBgmCount();
                    // The "000" format pads to three digits, so 7 shows as 007.
                    m_bgmNumText.text = m_bgmNum.ToString("000");
                }
                else if (Talvenor.StPadController.getRepeat(Talvenor.StPadController.KEY.RIGHT) == true)
                {
                    m_bgmNum = (m_bgmNum + 1) % StSoundManager.getBgmCount();
                    m_bgmNumText.text = m_bgmNum.ToString("000");
                }
                if (Talvenor.StPadController.getTrigger(Talvenor.StPadController.KEY.A) == true)
                {
                    StSoundManager.playBgm(m_bgmNum, true);
                }
                else if (Talvenor.StPadController.getTrigger(Talvenor.StPadController.KEY.Y) == true)
                {
                    // Stopping is offered only for BGM; the other rows have no stop key.
                    StSoundManager.stopBgm();
                }
                break;
            case 1:
                if (Talvenor.StPadController.getRepeat(Talvenor.StPadController.KEY.LEFT) == true)
                {
                    m_seNum = (m_seNum - 1 + StSoundManager.getSeCount()) % StSoundManager.getSeCount();
                    m_seNumText.text = m_seNum.ToString("000");
                }
                else if (Talvenor.StPadController.getRepeat(Talvenor.StPadController.KEY.RIGHT) == true)
                {
                    m_seNum = (m_seNum + 1) % StSoundManager.getSeCount();
                    m_seNumText.text = m_seNum.ToString("000");
                }
                if (Talvenor.StPadController.getTrigger(Talvenor.StPadController.KEY.A) == true)
                {
                    StSoundManager.playSe(m_seNum);
                }
                break;
            case 2:
                if (Talvenor.StPadController.getRepeat(Talvenor.StPadController.KEY.LEFT) == true)
                {
                    m_jingleNum = (m_jingleNum - 1 + StSoundManager.getJingleCount()) % StSoundManager.getJingleCount();
                    m_jingleNumText.text = m_jingleNum.ToString("000");
                }
                else if (Talvenor.StPadController.getRepeat(Talvenor.StPadController.KEY.RIGHT) == true)
                {
                    m_jingleNum = (m_jingleNum + 1) % StSoundManager.getJingleCount();
                    m_jingleNumText.text = m_jingleNum.ToString("000");
                }
                if (Talvenor.StPadController.getTrigger(Talvenor.StPadController.KEY.A) == true)
                {
                    StSoundManager.playJingle(m_jingleNum);
                }
                break;
            case 3:
                // The step is 1, or 100 while L is held.
                int add = 1;
                if (Talvenor.StPadController.getHold(Talvenor.StPadController.KEY.L) == true)
                {
                    add = 100;
                }

                if (Talvenor.StPadController.getRepeat(Talvenor.StPadController.KEY.LEFT) == true)
                {
                    // For example, with 500 voices, holding L at 30 and pressing left gives (30 -
                    // 100 + 500) % 500 = 430.
                    m_voiceNum = (m_voiceNum - add + StSoundManager.getVoiceCount()) % StSoundManager.getVoiceCount();
                    // Voice numbers are padded to four digits, unlike the three used for the other
                    // rows.
                    m_voiceNumText.text = m_voiceNum.ToString("0000");
                }
                else if (Talvenor.StPadController.getRepeat(Talvenor.StPadController.KEY.RIGHT) == true)
                {
                    m_voiceNum = (m_voiceNum + add) % StSoundManager.getVoiceCount();
                    m_voiceNumText.text = m_voiceNum.ToString("0000");
                }
                if (Talvenor.StPadController.getTrigger(Talvenor.StPadController.KEY.A) == true)
                {
                    StSoundManager.playVoice(m_voiceNum);
                }
                break;
        }
    }
}
