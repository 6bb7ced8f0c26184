/*
 * One gallery row, filled by DB_Gallery.init in column order.
 */
using UnityEngine;
public class DB_GalleryInfo {

    // ★登録パラメータ
    public int m_id;
    public string m_name;
    public string m_furigana;
    public string m_sex;
    public string m_comment;
}
