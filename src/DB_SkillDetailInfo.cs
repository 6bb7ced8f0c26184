/*
 * One skill detail row: an id, a name and the three detail texts.
 */
using UnityEngine;

public class DB_SkillDetailInfo
{
    // ★登録パラメータ
    public int m_id;
    public string m_name;
    public string[] m_detail;
}
