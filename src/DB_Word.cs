/*
 * Builds the word table. After a successful plain or AES load, each two-field row gives an id and
 * a text, then the CSV data is released.
 */
using UnityEngine;

public class DB_Word : Talvenor.StDbCsvAccess<DB_WordInfo>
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
        m_dataArray = new DB_WordInfo[m_dataCount];

        for (int cnt = 0; cnt < m_dataCount; cnt++)
        {
            m_dataArray[cnt] = new DB_WordInfo();
            m_dataArray[cnt].m_id = int.Parse(m_data[i]); i++;
            m_dataArray[cnt].m_text = m_data[i]; i++;

            // カンマの変換
            m_dataArray[cnt].m_text = m_dataArray[cnt].m_text.Replace("，", ",");

            // ＠をnullに
            if (m_dataArray[cnt].m_text == "＠")
            {
                m_dataArray[cnt].m_text = string.Empty;
            }
        }

        //excel側でつくったデータの削除。
        release();
    }
}
