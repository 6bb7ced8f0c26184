/*
 * Builds the skill detail table. After a successful plain or AES load, each five-field row becomes
 * an id, a name and three detail strings, then the CSV data is released.
 */
using UnityEngine;

public class DB_SkillDetail : Talvenor.StDbCsvAccess<DB_SkillDetailInfo>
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
        m_dataArray = new DB_SkillDetailInfo[m_dataCount];
        for (int cnt = 0; cnt < m_dataCount; cnt++)
        {
            m_dataArray[cnt] = new DB_SkillDetailInfo();
            m_dataArray[cnt].m_id = int.Parse(m_data[i]); i++;
            m_dataArray[cnt].m_name = m_data[i]; i++;
            // m_detail always has length 3. Full-width commas in each text become ASCII commas
            // right after it is read, and the shared index i still advances once per field.
            m_dataArray[cnt].m_detail = new string[3];
            m_dataArray[cnt].m_detail[0] = m_data[i]; i++;
            m_dataArray[cnt].m_detail[0] = m_dataArray[cnt].m_detail[0].Replace("，", ",");
            m_dataArray[cnt].m_detail[1] = m_data[i]; i++;
            m_dataArray[cnt].m_detail[1] = m_dataArray[cnt].m_detail[1].Replace("，", ",");
            m_dataArray[cnt].m_detail[2] = m_data[i]; i++;
            m_dataArray[cnt].m_detail[2] = m_dataArray[cnt].m_detail[2].Replace("，", ",");
        }

        //excel側でつくったデータの削除。
        release();
    }
}
