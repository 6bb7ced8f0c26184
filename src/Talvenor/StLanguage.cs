//=================================================================
//                             include
//=================================================================
using UnityEngine;
using Steamworks;

namespace Talvenor
{
	public class StLanguage
	{
		//=================================================================
		//	public variable
		//=================================================================
		//　言語指定
		public enum LANGUAGE
		{
			JAPANESE,
			ENGLISH,
			ETC,//　？
		}

		//=================================================================
		//	public function
		//=================================================================
		//　テキストの参照をSteamから取得して返す
		public static LANGUAGE getGameLanguage()
		{
			//　日本語
			if( SteamManager.Initialized){
				if( Steamworks.SteamApps.GetCurrentGameLanguage() == "japanese"){
					return LANGUAGE.JAPANESE;
				}
			}

			return LANGUAGE.ENGLISH;
		}
	}
}
