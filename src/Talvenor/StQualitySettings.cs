/*
 * Sets Unity's quality level by each LEVEL value's position, so LOW, MEDIUM and HIGH become levels
 * 0, 1 and 2.
 */
using UnityEngine;

namespace Talvenor
{
	public class StQualitySettings
	{
		//　画質（プロジェクトの画質設定の並び順）
		public enum LEVEL
		{
			LOW,
			MEDIUM,
			HIGH,
		}

		//-------------------------------
		// 画質の変更
		//-------------------------------
		public static void setLevel( LEVEL level )
		{
			QualitySettings.SetQualityLevel( (int)level );
		}
	}
}
