// システムのセーブデータ
using System;
using UnityEngine;

/// <summary>
/// Marked serializable so that Unity's serializer can write its public fields.
/// </summary>
[Serializable]
public class SaveDataSystem
{
	public int m_version = 0;               // 最新版じゃないとバージョンチェックに引っかかる
	public int m_fullscreen = 0;            // フルスクリーン化
	/// <summary>
	/// Each volume starts at 5 until it is changed.
	/// </summary>
	public int m_volumeBgm = 5;             // BGMの音量
	public int m_volumeSe = 5;              // SEの音量
	public int m_volumeVoice = 5;           // Voiceの音量
	public int m_vibration = 1;             // バイブレーション
	public int m_screenResolution = 1;      // スクリーンの解像度
	/// <summary>
	/// A fixed three slots of long values.
	/// </summary>
	public long[] m_saveDate = new long[3]; // 最後にセーブした日付
}
