/*
 * Builds the gallery table from the loaded CSV data. After a plain or AES load succeeds, init
 * reads five cells per row into one DB_GalleryInfo each, then calls release.
 */
using UnityEngine;

public class DB_Gallery : Talvenor.StDbCsvAccess<DB_GalleryInfo>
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
        m_dataArray = new DB_GalleryInfo[m_dataCount];
        for (int cnt = 0; cnt < m_dataCount; cnt++)
        {
            m_dataArray[cnt] = new DB_GalleryInfo();
            // Fields are read in column order through the shared index i, so row cnt starts at
            // field 5*cnt. A non-numeric id makes int.Parse throw.
            m_dataArray[cnt].m_id = int.Parse(m_data[i]); i++;
            m_dataArray[cnt].m_name = m_data[i]; i++;
            m_dataArray[cnt].m_furigana = m_data[i]; i++;
            m_dataArray[cnt].m_sex = m_data[i]; i++;
            m_dataArray[cnt].m_comment = m_data[i]; i++;

            // カンマの変換
            m_dataArray[cnt].m_comment = m_dataArray[cnt].m_comment.Replace("，", ",");
        }

        //excel側でつくったデータの削除。
        release();
    }
}
