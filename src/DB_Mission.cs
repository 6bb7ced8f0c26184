/*
 * Builds the mission table. After a successful plain or AES load, each row yields an id, a stage
 * string and three lists of nine ints, then the loaded CSV data is released.
 */
using UnityEngine;
using System.Collections.Generic;

public class DB_Mission : Talvenor.StDbCsvAccess<DB_MissionInfo>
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
        m_dataArray = new DB_MissionInfo[m_dataCount];
        for (int cnt = 0; cnt < m_dataCount; cnt++)
        {
            m_dataArray[cnt] = new DB_MissionInfo();
            // Each row takes 29 consecutive fields: id, stage, 9 mission ids, 9 params and 9
            // rewards, read in that order through the shared index i.
            m_dataArray[cnt].m_id = int.Parse(m_data[i]); i++;
            m_dataArray[cnt].m_stage = m_data[i]; i++;

            m_dataArray[cnt].m_missionIDList = new List<int>();
            // The count of 9 is fixed, so a row with fewer columns shifts the fields of every
            // later row.
            for (int j = 0; j < 9; j++)
            {
                m_dataArray[cnt].m_missionIDList.Add(int.Parse(m_data[i])); i++;
            }
            m_dataArray[cnt].m_missionParamList = new List<int>();
            for (int j = 0; j < 9; j++)
            {
                m_dataArray[cnt].m_missionParamList.Add(int.Parse(m_data[i])); i++;
            }
            m_dataArray[cnt].m_missionRewardList = new List<int>();
            for (int j = 0; j < 9; j++)
            {
                m_dataArray[cnt].m_missionRewardList.Add(int.Parse(m_data[i])); i++;
            }
        }

        //excel側でつくったデータの削除。
        release();
    }

}
