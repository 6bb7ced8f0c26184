/*
 * Drives a full-screen black or white overlay Image for fades. start picks the colour from the
 * FADE value and sets the opening alpha and a phase. Phase 10 lowers alpha to 0 and then hides the
 * image, while phase 20 raises alpha to 1 and leaves the overlay shown. Update advances the
 * running phase each frame until it reaches its end and resets to 0, which isActive reports as
 * finished. A time of zero or less applies the end state at once.
 */
using UnityEngine;
using UnityEngine.UI;               //for text

public class FadeSystem : MonoBehaviour
{
    public enum FADE
    {
        WAIT = 0,
        IN,
        OUT,
        WHITE_IN,
        WHITE_OUT,
    }
	[SerializeField] protected Image m_filterImage = null;
    protected FADE m_fade = FADE.WAIT;
    protected bool m_isActive = false;
    protected float m_deltatime = 0.0f;
    /// <summary>
    /// 0 is idle, 10 fades the overlay away, and 20 fades it in.
    /// </summary>
    protected int m_phase = 0;
    protected float m_alpha = 0.0f;
    protected float m_fadeTime = 1.0f;
    protected Color m_filterColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Each frame counts as a fixed 1/60 second whatever the real frame time is, so a 0.5 s
        // fade steps alpha by 0.0334 and takes 30 frames.
        m_deltatime = 0.0167f;
        switch (m_phase)
		{
            case 0 :
                //中身なし
                break;
            case 10:
                m_alpha -= m_deltatime / m_fadeTime;
                if (m_alpha <= 0.0f)
                {
                    m_alpha = 0.0f;
                    m_phase = 0;
                    m_filterImage.gameObject.SetActive(false);
                }
                m_filterColor.a = m_alpha;
                m_filterImage.color = m_filterColor;
                break;
            case 20:
                m_alpha += m_deltatime / m_fadeTime;
                if (m_alpha >= 1.0f)
                {
                    m_alpha = 1.0f;
                    m_phase = 0;
                }
                m_filterColor.a = m_alpha;
                m_filterImage.color = m_filterColor;
                break;
        }
    }

    public void start(FADE fade, float time=0.5f)
    {
        m_fade = fade;
        m_fadeTime = time;
        // The image is enabled for every fade, including an instant fade-in, which leaves it
        // active at alpha 0.
        m_filterImage.gameObject.SetActive(true);

        switch (m_fade) {
            case FADE.IN:
            case FADE.WHITE_IN:
                if (m_fade == FADE.IN)
                {
                    m_filterColor.r = m_filterColor.g = m_filterColor.b = 0.0f;
                }
                else
                {
                    m_filterColor.r = m_filterColor.g = m_filterColor.b = 1.0f;
                }
                if (time <= 0)
                {
                    m_alpha = 0.0f;
                    m_filterColor.a = m_alpha;
                    m_filterImage.color = m_filterColor;
                    m_phase = 0;
                }
                else
                {
                    m_alpha = 1.0f;
                    m_filterColor.a = m_alpha;
                    m_filterImage.color = m_filterColor;
                    m_phase = 10;
                }
                break;
            case FADE.OUT:
            case FADE.WHITE_OUT:
                if (m_fade == FADE.OUT)
                {
                    m_filterColor.r = m_filterColor.g = m_filterColor.b = 0.0f;
                }
                else
                {
                    m_filterColor.r = m_filterColor.g = m_filterColor.b = 1.0f;
                }
                if (time <= 0)
                {
                    m_alpha = 1.0f;
                    m_filterColor.a = m_alpha;
                    m_filterImage.color = m_filterColor;
                    m_phase = 0;
                }
                else {
                    m_alpha = 0.0f;
                    m_filterColor.a = m_alpha;
                    m_filterImage.color = m_filterColor;
                    m_phase = 20;
                }
                break;
        }
    }

    /// <summary>
    /// Returns true while a timed fade is running; instant fades leave the phase at 0 and report
    /// false at once.
    /// </summary>
    public bool isActive()
    {
        if (m_phase == 0)
        {
            return false;
        }
        return true;
    }
}
