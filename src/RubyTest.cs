/*
 * Lays out text with ruby annotations. enterText strips each marker made of 〇, a one-digit length,
 * one skipped character, the ruby text and ●, records it as a RubyData, and shows the stripped
 * text in the TextMesh. For each annotation it uses a TextGenerator, configured in Start from the
 * TextMesh's own font settings, to find where the covered characters fall and stores their
 * horizontal centre.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// One annotation: m_start and m_len give the covered run in the stripped text, and m_x and m_y
/// hold the point computed by enterText.
/// </summary>
public class RubyData
{
    public int m_start;
    public int m_len;
    public float m_x;
    public float m_y;
    public GameObject m_obj;
    public string m_text = string.Empty;
}

public class RubyTest : MonoBehaviour
{
    TextGenerationSettings m_tgs;
    TextMesh m_textMesh;
    TextGenerator m_textGenerator;

    string m_baseText = string.Empty;
    string m_rubyCutText = string.Empty;

    List<RubyData> m_rubyList = new List<RubyData>();

    // Use this for initialization
    void Start()
    {
        m_textMesh = GetComponent<TextMesh>();
        m_textGenerator = new TextGenerator();

        m_tgs = new TextGenerationSettings();
        m_tgs.font = m_textMesh.font;
        m_tgs.fontSize = m_textMesh.fontSize;
        m_tgs.fontStyle = m_textMesh.fontStyle;
        m_tgs.textAnchor = m_textMesh.anchor;
        m_tgs.lineSpacing = m_textMesh.lineSpacing;
        m_tgs.richText = m_textMesh.richText;
        m_tgs.color = m_textMesh.color;

        // 文字送りの設定すべして
        m_tgs.generationExtents = new Vector2(1280, 0);	// 上から数値入力しないとダメ。デフォルト（0, 0）
        m_tgs.pivot = new Vector2(0, 0); //普通はデフォルト（0, 0）だが、上から入力しないと正しいポジションにいかない模様
        m_tgs.verticalOverflow = VerticalWrapMode.Overflow;
        m_tgs.horizontalOverflow = HorizontalWrapMode.Wrap; //普通はデフォルトの方だが
        m_tgs.generateOutOfBounds = true;
        m_tgs.resizeTextForBestFit = false; //デフォルトはfalse
        m_tgs.scaleFactor = 1; //Unity6以降は　pixelsPerUnit がなくなりここから設定する必要があり

        enterText("ふぉあこえがえ〇3:www●ｒｇこあえｒ〇3:www●ごあへあｒｈ");
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void enterText(string txt)
    {
        m_baseText = txt;
        m_rubyCutText = txt;
        m_rubyList.Clear();

        int start_index = m_rubyCutText.IndexOf("〇", StringComparison.Ordinal);
        int end_index = 0;
        string dt;
        RubyData ruby;
        // Each pass removes one marker and records its start in the already-shortened text, so
        // m_start points at the first covered character. For example, "AB〇2:xy●CDE" becomes
        // "ABCDE" with ruby "xy" at start 2 over "CD".
        while (start_index >= 0)
        {
            end_index = m_rubyCutText.IndexOf("●");
            if (end_index < 0)
            {
                break;
            }
            dt = m_rubyCutText.Substring(start_index + 1, end_index - start_index - 1);

            ruby = new RubyData();
            ruby.m_text = dt.Substring(2);
            ruby.m_start = start_index;
            // Only one digit is read as the length.
            ruby.m_len = int.Parse(dt.Substring(0, 1));

            m_rubyList.Add(ruby);

            m_rubyCutText = m_rubyCutText.Remove(start_index, end_index - start_index + 1);

            start_index = m_rubyCutText.IndexOf("〇", StringComparison.Ordinal);
        }


        if (m_rubyList.Count <= 0)
        {
            m_textMesh.text = m_rubyCutText;
            return;
        }

        // Character positions are generated only when at least one annotation exists.
        m_textGenerator.Populate(m_rubyCutText, m_tgs);

        Vector2 position1;
        Vector2 position2;

        UICharInfo[] charArray = m_textGenerator.GetCharactersArray();
        for (int index = 0; index < m_rubyList.Count; ++index)
        {
            // Uses the cursor of the first covered character and of the character just after the
            // run; for example, x values of 40 and 80 give a centre of 60.
            position1 = charArray[m_rubyList[index].m_start].cursorPos;
            position2 = charArray[m_rubyList[index].m_start + m_rubyList[index].m_len].cursorPos;

            m_rubyList[index].m_x = position1.x + (position2.x - position1.x) / 2;
            m_rubyList[index].m_y = position1.y;
        }


        m_textMesh.text = m_rubyCutText;
    }
}
