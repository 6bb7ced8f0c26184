/*
 * Loads room talk rows and returns the consecutive run of rows that forms one talk. init reads
 * seven fields per row and splits the hyphen-separated flag cell into ints. getTalk then scans the
 * built array in order. It starts at the first row carrying the requested id and continues through
 * the following rows whose id is zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class DB_RoomTalk : Talvenor.StDbCsvAccess<DB_RoomTalkInfo>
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
        m_dataArray = new DB_RoomTalkInfo[m_dataCount];

        string str = string.Empty;

        for (int cnt = 0; cnt < m_dataCount; cnt++)
        {
            m_dataArray[cnt] = new DB_RoomTalkInfo();
            m_dataArray[cnt].m_id = int.Parse(m_data[i]); i++;

            // フラグ
            str = m_data[i]; i++;
            // A cell such as "3-7-12" gives flags [3, 7, 12], and a single value gives one entry.
            // An empty cell makes int.Parse throw.
            string[] sArray = str.Split('-');
            int idn = sArray.Length;
            m_dataArray[cnt].m_flagList = new List<int>();
            for (int j = 0; j < idn; j++)
            {
                m_dataArray[cnt].m_flagList.Add(int.Parse(sArray[j]));
            }

            m_dataArray[cnt].m_num = int.Parse(m_data[i]); i++;
            m_dataArray[cnt].m_charaID = int.Parse(m_data[i]); i++;
            m_dataArray[cnt].m_bsID = int.Parse(m_data[i]); i++;
            m_dataArray[cnt].m_pointID = int.Parse(m_data[i]); i++;
            m_dataArray[cnt].m_text = m_data[i]; i++;

            // カンマの変換
            m_dataArray[cnt].m_text = m_dataArray[cnt].m_text.Replace("，", ",");
        }

        //excel側でつくったデータの削除。
        release();
    }

    // ---------------------------------------------
    // トーク取得
    // ---------------------------------------------
    public List<DB_RoomTalkInfo> getTalk(int id)
    {
        int i = 0;
        List<DB_RoomTalkInfo> ret = new List<DB_RoomTalkInfo>();
        DB_RoomTalkInfo talk = null;
        bool bStart = false;
        while (true)
        {
            // Each call scans from index 0, so the first row with the requested id begins the run.
            talk = getData(i);
            if (talk.m_id == id)
            {
                bStart = true;
            }
            if (bStart)
            {
                // Once started, the run ends at a row whose m_num is zero or below, or at a row
                // whose nonzero id differs; rows with id 0 count as continuations. Example: for
                // ids 5, 0, 0, 6 with positive m_num, getTalk(5) returns the first three rows.
                if (talk.m_num <= 0)
                {
                    break;
                }
                if (talk.m_id != 0)
                {
                    if (talk.m_id != id)
                    {
                        break;
                    }
                }
                ret.Add(talk);
            }
            i++;
            if (i >= getDataCount())
            {
                break;
            }
        }
        // An id that never matches gives an empty list after a full scan.
        return ret;
    }
}
