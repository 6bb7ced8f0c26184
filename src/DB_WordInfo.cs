/*
 * One word row: an id and a text that starts empty.
 */
using UnityEngine;

public class DB_WordInfo
{
    // ★登録パラメータ
    public int m_id;
    public string m_text = string.Empty;
}
