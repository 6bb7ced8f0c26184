/*
 * One skill row, filled by DB_Skill.init. The spirit-count and parameter lists each hold three
 * values.
 */
using UnityEngine;
using System.Collections.Generic;

public class DB_SkillInfo
{
    public int m_id;                            // ID
    public int m_maxLv;                         // 最大レベル
    public int m_lock;
    /// <summary>
    /// Both flag lists hold one int for each hyphen-separated value in their cell.
    /// </summary>
    public List<int> m_lockFlagList;
    public List<int> m_rootFlagList;
    public int m_maxLvFlag;
    public List<int> m_needSpiritList;          // 必要精霊数
    public List<int> m_param1List;              // パラメーター1
    public List<int> m_param2List;              // パラメーター2
}
