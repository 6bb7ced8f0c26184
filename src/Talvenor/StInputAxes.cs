/*
 * Maps each controller axis or button in AXES to an input name in NAME, read as NAME[row,
 * (int)axis], where every string is the axis label prefixed by a player digit.
 */
namespace Talvenor
{
	public class StInputAxes
	{
		//定義	InputAxes.txt
		public enum AXES
		{
			//　アナログ左
			LEFT_ANALOG_X,
			LEFT_ANALOG_Y,
			//　アナログ右
			RIGHT_ANALOG_X,
			RIGHT_ANALOG_Y,
			//　Dパッド
			DPAD_X,
			DPAD_Y,
			//　LR
			LR_TRIGGER,
			//　ボタン 
			A,
			B,
			X,
			Y,
			L,
			R,
			BACK,
			HOME,
			/// <summary>
			/// MAX is 15, matching the column count of each NAME row, so it works as the axis
			/// count.
			/// </summary>
			MAX,
		}
		
		//いちいち１．２．３．とかTEST:::が入ったリネームとかがめんどくさいから、作っちゃう。
		// 1.3.4は1扱いにしました
		public static string[,]	NAME	= new string[,]{{"1Left analog X","1Left analog Y","1Right analog X","1Right analog Y","1Dpad X","1Dpad Y","1LR Trigger","1A","1B","1X","1Y","1L","1R","1Back","1Home", },
														{"2Left analog X","2Left analog Y","2Right analog X","2Right analog Y","2Dpad X","2Dpad Y","2LR Trigger","2A","2B","2X","2Y","2L","2R","2Back","2Home", },
														{"1Left analog X","1Left analog Y","1Right analog X","1Right analog Y","1Dpad X","1Dpad Y","1LR Trigger","1A","1B","1X","1Y","1L","1R","1Back","1Home", },
														{"1Left analog X","1Left analog Y","1Right analog X","1Right analog Y","1Dpad X","1Dpad Y","1LR Trigger","1A","1B","1X","1Y","1L","1R","1Back","1Home", }};
	}
}
