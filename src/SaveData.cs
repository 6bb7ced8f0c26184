// セーブモードのステータスを保存するスクリプト
using System;
using UnityEngine;

/// <summary>
/// Marked serializable so that Unity's serializer can write its public fields.
/// </summary>
[Serializable]
public class SaveData
{
    // このスクリプトはセーブデータです。
    public int m_version = 0;               // 最新版じゃないとバージョンチェックに引っかかる
    public long m_saveDate = 0;             // 最後にセーブした日付
    public int m_spirit = 0;                // 所持魂

	public int m_selectDiffcultID = 0;      // 難易度
	public int m_selectAreaID = 1;          // エリア
	public int m_selectStageID = 1;         //ステージ

	/// <summary>
	/// Each record array has a fixed 90 slots, so any index outside 0 to 89 is out of range.
	/// </summary>
	public int[] m_stageRecordTime = new int[90];//ステージ別の記録
	public int[] m_stageRecordCombo = new int[90];//ステージ別の記録
	public int[] m_stageRecordKill  = new int[90];//ステージ別の記録
	public int[] m_stageRecordSprit = new int[90];//ステージ別の記録

	/// <summary>
	/// Flags are stored as 1024 raw bytes.
	/// </summary>
	public byte[] m_flag = new byte[1024];//フラグ管理用データ
}
