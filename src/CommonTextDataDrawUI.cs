/*
 * Fills the Text component on this object with a word or a sentence from DatabaseManager, chosen
 * by id. When a maximum width is set, it squeezes the text sideways to fit. Start applies the
 * inspector id.
 */
using UnityEngine;
using UnityEngine.UI;               //for text

public class CommonTextDataDrawUI : MonoBehaviour
{
    public enum TYPE
    {
        WORD = 0,
        SENTENCE,
    }

    [SerializeField] private TYPE m_type = TYPE.WORD;
    [SerializeField] private int m_elementID = 0;
    [SerializeField] private int m_maxWidth = 0;
    private Text m_text = null;

    // Start is called before the first frame update
    void Start()
    {
        setElementID(m_elementID);
    }

    /// <summary>
    /// May be called again at any time to change the text; the Text component is looked up once and
    /// reused.
    /// </summary>
    public void setElementID(int id)
    {
        if (m_text == null)
        {
            m_text = this.GetComponent<Text>();
        }
        m_elementID = id;
        if (m_type == TYPE.WORD)
        {
            m_text.text = DatabaseManager.getWord(m_elementID);
        }
        else
        {
            m_text.text = DatabaseManager.getSentence(m_elementID);
        }
        // A width of 0 or less leaves the scale as it is.
        if (m_maxWidth > 0)
        {
            float width = m_maxWidth;
            if (m_text.preferredWidth > width)
            {
                // For example, a max of 200 with a preferred width of 250 gives an x scale of 0.8,
                // while the height stays at 1.
                m_text.GetComponent<RectTransform>().localScale = new Vector3(width / m_text.preferredWidth, 1.0f, 1.0f);
            }
            else
            {
                m_text.GetComponent<RectTransform>().localScale = new Vector3(1.0f, 1.0f, 1.0f);
            }
        }
    }
}
