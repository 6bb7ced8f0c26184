/*
 * Sets the screen resolution from a SIZE value whose position picks a row of SIZE_TABLE; e.g.
 * W1920_H1080 is 1 and gives 1920 by 1080.
 */
using UnityEngine;

namespace Talvenor
{
	public class StScreenResolution
	{
		//　画面サイズ
		public enum SIZE
		{
			W1280_H720,
			W1920_H1080,
			W2560_H1440,
		}

		static readonly int[,] SIZE_TABLE = { { 1280, 720 }, { 1920, 1080 }, { 2560, 1440 } };

		//-------------------------------
		// 解像度の変更
		//-------------------------------
		public static void setResolution( SIZE size, bool fullScreen )
		{
			Screen.SetResolution( SIZE_TABLE[(int)size, 0], SIZE_TABLE[(int)size, 1], fullScreen );
		}
	}
}
