/*
 * Confirmation window that shows a given string in its serialized Text component.
 */
using UnityEngine;
using UnityEngine.UI;
using Talvenor;

public class TitleSaveDataConfirmWindow : MonoBehaviour
{
    // テキスト
    [SerializeField]
    private Text m_text;

    // テキスト
    public void setText(string text)
    {
        m_text.text = text;
    }
}
