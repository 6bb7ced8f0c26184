/*
 * Builds the stage table. After a successful plain or AES load, each seven-field row yields an id,
 * a stage name, three flag lists and two clear event numbers, then the CSV data is released. The
 * flag lists are split from hyphen-separated cells.
 */
using UnityEngine;
using System.Collections.Generic;

public class DB_Stage : Talvenor.StDbCsvAccess<DB_StageInfo>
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
        m_dataArray = new DB_StageInfo[m_dataCount];

        string str = string.Empty;

        for (int cnt = 0; cnt < m_dataCount; cnt++)
        {
            m_dataArray[cnt] = new DB_StageInfo();
            m_dataArray[cnt].m_id = int.Parse(m_data[i]); i++;
            m_dataArray[cnt].m_stageStr = m_data[i]; i++;

            // 開放されるフラグ
            str = m_data[i]; i++;
            // The three flag cells are parsed the same way: "4-9" gives [4, 9], and a single value
            // gives a one-entry list. An empty cell makes int.Parse throw.
            string[] sArray = str.Split('-');
            int idn = sArray.Length;
            // The new lists replace the defaults set in DB_StageInfo, so each row holds only its
            // own flags.
            m_dataArray[cnt].m_clearOpenFlag = new List<int>();
            for (int j = 0; j < idn; j++)
            {
                m_dataArray[cnt].m_clearOpenFlag.Add(int.Parse(sArray[j]));
            }

            // 巻物入手時のフラグ
            str = m_data[i]; i++;
            sArray = str.Split('-');
            idn = sArray.Length;
            m_dataArray[cnt].m_makimonoFlag = new List<int>();
            for (int j = 0; j < idn; j++)
            {
                m_dataArray[cnt].m_makimonoFlag.Add(int.Parse(sArray[j]));
            }

            // 手紙入手時のフラグ
            str = m_data[i]; i++;
            sArray = str.Split('-');
            idn = sArray.Length;
            m_dataArray[cnt].m_letterFlag = new List<int>();
            for (int j = 0; j < idn; j++)
            {
                m_dataArray[cnt].m_letterFlag.Add(int.Parse(sArray[j]));
            }

            m_dataArray[cnt].m_clearEvent = int.Parse(m_data[i]); i++;
            m_dataArray[cnt].m_clearEvent_always = int.Parse(m_data[i]); i++;
        }

        //excel側でつくったデータの削除。
        release();
    }
}
