/*
 * A plain row holding an id, a character id and a text that starts empty.
 */
using UnityEngine;

public class DB_TalkTextInfo {

    // ★登録パラメータ
    public int m_id;
    public int m_charaID;
    public string m_text = string.Empty;
}
