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

		//　ゲーム内の文章ID
		public enum GK_SENTENCE
		{
			S_067 = 67,
		}

		//=================================================================
		//	public function
		//=================================================================
		//　テキストの参照をSteamから取得して返す
		public static LANGUAGE getGameLanguage()
		{
			//　日本語
			if( SteamManager.Initialized){
				// Steam is only queried once SteamManager.Initialized is true, and the result must
				// match the lowercase name "japanese" exactly.
				if( Steamworks.SteamApps.GetCurrentGameLanguage() == "japanese"){
					return LANGUAGE.JAPANESE;
				}
			}

			// Every other case, including Steam not being initialized or reporting another
			// language, falls back to ENGLISH, so ETC never comes from here.
			return LANGUAGE.ENGLISH;
		}
	}
}
