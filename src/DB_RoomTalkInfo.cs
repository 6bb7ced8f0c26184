/*
 * One room talk row. The flag list and text start non-null, and DB_RoomTalk.init replaces both.
 */
using UnityEngine;
using System.Collections.Generic;

public class DB_RoomTalkInfo {

    // ★登録パラメータ
    public int m_id;
    public List<int> m_flagList = new List<int>();
    public int m_num;
    public int m_charaID;
    public int m_bsID;
    public int m_pointID;
    public string m_text = string.Empty;
}
