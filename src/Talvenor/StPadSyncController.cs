/*
 * Holds a pad's key masks and left stick as pushed in through setKeyFlag and setStickL, and
 * answers the same queries as StPadController from them while sync is on. With sync off, every
 * getter forwards to StPadController, so callers can read through this class either way. Nothing
 * here clears the stored values each frame; they stay until overwritten or reset by resetKeyStick.
 */
using UnityEngine;

namespace Talvenor
{
	/// 同機種間の入力データを希望する側に登録していく
	/// こんな処理だったらラッパー処理でも良かったかも
	public class StPadSyncController : MonoBehaviour
	{
		//	ｷｰを押しているかどうか
		private static uint[]		m_holdFlag = new uint[StPadController.PAD_MAX];
		//	そのﾌﾚｰﾑでｷｰを押したかどうか
		private static uint[]		m_trigFlag = new uint[StPadController.PAD_MAX];
		//	ｷｰを離したかどうか
		private static uint[]		m_releFlag = new uint[StPadController.PAD_MAX];
		//	ｷｰの長押しの間隔
		private static uint[]		m_reptFlag = new uint[StPadController.PAD_MAX];

		//	ｽﾃｨｯｸ情報		この構造体でｽﾃｨｯｸ情報を渡してください
		private static Vector2[]	m_stickLAxis = new Vector2[StPadController.PAD_MAX];

		//	Sync実行ﾌﾗｸﾞ
		private static bool		m_syncFlag = false;

		///	初期化
		void Start()
		{
			for( int i = 0; i < StPadController.PAD_MAX; ++i ) {
				m_stickLAxis[i] = new Vector2(0.0f, 0.0f);
			}
		}

		/// <summary>
		/// Switches every getter at once between the stored values and live StPadController input.
		/// </summary>
		public static void setSync( bool flag )
		{
			m_syncFlag = flag;
		}
		//	対象のキーフラグ情報をリセットする。
		public static void resetKeyStick( int padID )
		{
			// Zeroes all four masks and the stick for the pad, so with sync on every key reads as
			// up.
			m_holdFlag[padID] =
			m_trigFlag[padID] =
			m_releFlag[padID] =
			m_reptFlag[padID] = 0;

			m_stickLAxis[padID].x = 0.0f;
			m_stickLAxis[padID].y = 0.0f;
		}
		//	対象のキーフラグ情報を受け取る。
		public static void setKeyFlag( int padID, uint hold, uint trig, uint rele, uint rept )
		{
			// Masks are copied as given, so a trigger bit set here keeps reading as pressed until
			// the next call replaces it.
			m_holdFlag[padID] = hold;
			m_trigFlag[padID] = trig;
			m_releFlag[padID] = rele;
			m_reptFlag[padID] = rept;
		}
		//	左ｽﾃｨｯｸ
		public static void setStickL( int padID, Vector2 axis )
		{
			m_stickLAxis[padID] = axis;
		}


		///	指定したｺｰﾄﾞの取得
		public static bool getHold( int padID, StPadController.KEY key )
		{
			if( !m_syncFlag ) { return StPadController.getHold( padID, key );}
			if( (m_holdFlag[padID]&( 1 << (int)key )) != 0 ) { return true; }
			return false;
		}

		public static bool getTrigger( int padID, StPadController.KEY key )
		{
			if( !m_syncFlag ) { return StPadController.getTrigger( padID, key );}
			if( (m_trigFlag[padID]&( 1 << (int)key )) != 0 ) { return true; }
			return false;
		}

		public static bool getRelease( int padID, StPadController.KEY key )
		{
			if( !m_syncFlag ) { return StPadController.getRelease( padID, key );}
			if( (m_releFlag[padID]&( 1 << (int)key )) != 0 ) { return true; }
			return false;
		}

		public static bool getRepeat( int padID, StPadController.KEY key )
		{
			// As in StPadController, the trigger bit also counts as a repeat.
			if( !m_syncFlag ) { return StPadController.getRepeat( padID, key );}
			if( (m_reptFlag[padID]&( 1 << (int)key )) != 0 ) { return true; }
			if( (m_trigFlag[padID]&( 1 << (int)key )) != 0 ) {	return	true;	}

			return false;
		}
		public static Vector2	getStickL( int padID = 0 )
		{
			if( !m_syncFlag ) { return StPadController.getStickL( padID );}
			return m_stickLAxis[padID];
		}

	}
}
