/*
 * One stage row, filled by DB_Stage.init. The name and the three flag lists start non-null, so an
 * instance built outside init can be read without null checks on them.
 */
using UnityEngine;
using System.Collections.Generic;

public class DB_StageInfo
{
    public int m_id;                                // ステージ番号
    public string m_stageStr = string.Empty;    // ステージ名
    public List<int> m_clearOpenFlag = new List<int>();        // ステージクリア時の開放フラグ
    public List<int> m_makimonoFlag = new List<int>();        // 巻物が見つかったら立つフラグ
    public List<int> m_letterFlag = new List<int>();        // 手紙が見つかったら立つフラグ
    public int m_clearEvent;                        // クリア時イベント番号（もしシーンを変更するなら、それも場所はシーン内でチェックすること）
    public int m_clearEvent_always;                 // クリア時イベント番号（もしシーンを変更するなら、それも場所はシーン内でチェックすること）
}
