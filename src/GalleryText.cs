/*
 * Shows gallery text through the base class's text handling. It squeezes the text horizontally so
 * its preferred width fits within 1024.
 */
using UnityEngine;
using UnityEngine.UI;

public class GalleryText : RubyTestUGUI {

    // ---------------------------------------------
    // 開始
    // ---------------------------------------------
    void Start()
    {
        m_rt = GetComponent<RectTransform>();
        m_text = GetComponent<Text>();
        m_textGenerator = new TextGenerator();
    }

    // ---------------------------------------------
    // 更新
    // ---------------------------------------------
    void Update()
    {

    }

    // ---------------------------------------------
    // ギャラリー用 テキスト追加
    // ---------------------------------------------
    public void galleryText(string text)
    {
        // Unity calls Start just before a component's first Update, so a call that comes earlier
        // would find these fields unset. They are fetched here as well for that case.
        if (m_rt == null)
        {
            m_rt = GetComponent<RectTransform>();
            m_text = GetComponent<Text>();
            m_textGenerator = new TextGenerator();
        }

        enterText(text);
        showAll();

        // Example: a preferred width of 2048 gives an x scale of 0.5. Otherwise the scale is reset
        // to 1, so a shrink left from earlier text does not persist.
        if (m_text.preferredWidth > 1024.0f)
        {
            m_text.GetComponent<RectTransform>().localScale = new Vector3(1024.0f / m_text.preferredWidth, 1.0f, 1.0f);
        }
        else
        {
            m_text.GetComponent<RectTransform>().localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
    }

}
