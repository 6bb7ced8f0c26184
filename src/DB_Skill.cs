/*
 * Builds the skill table. After a successful plain or AES load, each row's fields are read in
 * fixed order into a DB_SkillInfo, then the CSV data is released. Two fields become
 * hyphen-separated flag lists, and the rest become single ints or groups of three.
 */
using UnityEngine;
using System.Collections.Generic;

public class DB_Skill : Talvenor.StDbCsvAccess<DB_SkillInfo>
{
    public override void init(byte[] byteArray, bool AesDecFlag = false)
    {
        if (AesDecFlag)
        {
            if (!loadAes(byteArray, true)) return;
        }
        else
        {
            if (!load(byteArray, true)) return;
        }

        //配列をつくる
        int i = 0;
        m_dataArray = new DB_SkillInfo[m_dataCount];

        string str = string.Empty;

        for (int cnt = 0; cnt < m_dataCount; cnt++)
        {
            m_dataArray[cnt] = new DB_SkillInfo();
            // Each row uses 15 fields. In order: id, max level, lock, lock flags, root flags,
            // max-level flag, three spirit counts, three param1 values and three param2 values.
            m_dataArray[cnt].m_id = int.Parse(m_data[i]); i++;
            m_dataArray[cnt].m_maxLv = int.Parse(m_data[i]); i++;
            m_dataArray[cnt].m_lock = int.Parse(m_data[i]); i++;

            str = m_data[i]; i++;
            // A cell such as "2-5" becomes [2, 5], and an empty cell makes int.Parse throw. Root
            // flags are parsed the same way.
            string[] sArray = str.Split('-');
            int idn = sArray.Length;
            m_dataArray[cnt].m_lockFlagList = new List<int>();
            for (int j = 0; j < idn; j++)
            {
                m_dataArray[cnt].m_lockFlagList.Add(int.Parse(sArray[j]));
            }

            str = m_data[i]; i++;
            sArray = str.Split('-');
            idn = sArray.Length;
            m_dataArray[cnt].m_rootFlagList = new List<int>();
            for (int j = 0; j < idn; j++)
            {
                m_dataArray[cnt].m_rootFlagList.Add(int.Parse(sArray[j]));
            }

            m_dataArray[cnt].m_maxLvFlag = int.Parse(m_data[i]); i++;
            // Each of these three lists is built with exactly three entries, added as index 0, 1
            // and 2 in column order.
            m_dataArray[cnt].m_needSpiritList = new List<int>();
            m_dataArray[cnt].m_needSpiritList.Add(int.Parse(m_data[i])); i++;
            m_dataArray[cnt].m_needSpiritList.Add(int.Parse(m_data[i])); i++;
            m_dataArray[cnt].m_needSpiritList.Add(int.Parse(m_data[i])); i++;
            m_dataArray[cnt].m_param1List = new List<int>();
            m_dataArray[cnt].m_param1List.Add(int.Parse(m_data[i])); i++;
            m_dataArray[cnt].m_param1List.Add(int.Parse(m_data[i])); i++;
            m_dataArray[cnt].m_param1List.Add(int.Parse(m_data[i])); i++;
            m_dataArray[cnt].m_param2List = new List<int>();
            m_dataArray[cnt].m_param2List.Add(int.Parse(m_data[i])); i++;
            m_dataArray[cnt].m_param2List.Add(int.Parse(m_data[i])); i++;
            m_dataArray[cnt].m_param2List.Add(int.Parse(m_data[i])); i++;
        }

        //excel側でつくったデータの削除。
        release();
    }
}
