/*
 * Reports whether the Steam overlay is showing; this code always answers false.
 */
namespace Talvenor
{
	public class StSteamManager
	{
		//-------------------------------
		// Steamのオーバーレイ表示中か（Steamクライアントが無ければ出ない）
		//-------------------------------
		public static bool isOverlayEnabled()
		{
			return false;
		}
	}
}
