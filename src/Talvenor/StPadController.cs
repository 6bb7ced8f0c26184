/*
 * Polls keyboard keys and joystick input once per frame and folds them into per-pad 32-bit masks
 * of hold, trigger, release and repeat bits, one bit per KEY value, plus left and right stick
 * vectors, all in static fields so any code can read them through the static getters. Update
 * clears the frame's masks, then runs the keyboard pass before the joystick pass. Both passes go
 * through enterButtonKeyboard or enterAxisToButton, which set the bits, run a per-key repeat timer
 * and record which device owns a key, so a second device cannot drive that key until it is
 * released. Virtual-pad calls and resetKey can add or remove bits afterwards within the same
 * frame.
 */
using UnityEngine;




namespace Talvenor
{
	/// コントローラーのキー、スティック情報を取得ﾛｸﾞﾗﾑ
	public class StPadController : MonoBehaviour
	{
		/// <summary>
		/// Sizes every per-pad array below. Those arrays are created once from this value when the
		/// class is first used, so changing it at run time does not resize them. Only index 0 is
		/// written by the keyboard and joystick passes.
		/// </summary>
		public static int PAD_MAX = 1;

		/// <summary>
		/// Seconds between repeat bits once a held key is repeating. For example, at 60 fps (about
		/// 0.0167 s per frame) a repeat bit appears roughly every 6 frames.
		/// </summary>
		public static float REPEAT_INTERVAL = 0.1f;
		/// <summary>
		/// Delay in seconds before the first repeat bit. The timer is reset to this value while a
		/// key is up, so a key held from rest repeats after about 0.5 s and then every
		/// REPEAT_INTERVAL.
		/// </summary>
		public static float REPEAT_INTERVAL_FIRST = 0.5f;
		/// <summary>
		/// Set to 1 in Start, and nothing else in this class changes it.
		/// </summary>
		public static int playerCount {get; private set;}

		//	ｷｰを押しているかどうか
		private static uint[]		m_holdFlag = new uint[PAD_MAX];
		//	そのﾌﾚｰﾑでｷｰを押したかどうか
		private static uint[]		m_trigFlag = new uint[PAD_MAX];
		//	ｷｰを離したかどうか
		private static uint[]		m_releFlag = new uint[PAD_MAX];
		//	ｷｰの長押しの間隔
		private static uint[]		m_reptFlag = new uint[PAD_MAX];
		//	前のﾌﾚｰﾑのﾎｰﾙﾄﾞ
		private static uint[]		m_holdFlagOld = new uint[PAD_MAX];
		//	どのﾃﾞﾊﾞｲｽから入力が入ったかの登録用
		private static INPUT_DEVICE[,]	m_inputDevice = new INPUT_DEVICE[PAD_MAX, KEY_MAX];
		//	独自入力ｺｰﾄﾞに変換する
		private static CUSTOM_TYPE		m_customType =CUSTOM_TYPE.NONE;

		//	ｽﾃｨｯｸ情報		この構造体でｽﾃｨｯｸ情報を渡してください
		private static Vector2[]	m_stickLAxis = new Vector2[PAD_MAX];
		private static Vector2[]	m_stickRAxis = new Vector2[PAD_MAX];
		private static bool		m_stickEnterFlag = false;
		/// <summary>
		/// Per-pad, per-key countdown in seconds for repeat. Its second dimension can use KEY_MAX
		/// before the const is declared because C# constants are resolved at compile time.
		/// </summary>
		private static float[,]	m_reptFrame = new float[PAD_MAX, KEY_MAX];

		// ｺﾝﾄﾛｰﾗｰｽﾃｨｯｸの感度で使用
		private static float	m_deltaTime = 0.0f;

		// 同機種同士のｽﾃｨｯｸ同期ﾌﾗｸﾞ
		private static bool	m_stickSyncFlag =false;

		/// <summary>
		/// One slot for each bit of the 32-bit masks. KEY uses indices 0 to 24 (HOME), so every
		/// shift 1 &lt;&lt; id stays inside a uint.
		/// </summary>
		private const int	KEY_MAX = 32;
		//	振動をｵﾌにする

		public static int		m_vibrationEnable = 1;

		// 接続ﾃﾞﾊﾞｲｽ数
		public static int	m_connectDeviceCount = 0;
		// 接続ﾃﾞﾊﾞｲｽ数の変更値
		public static int	m_connectDeviceCountChange = 0;

		/// 独自割当
		public enum CUSTOM_TYPE
		{
			NONE = 0,
			CUSTOM_01,
			MAX,
		};

		//　どのﾃﾞﾊﾞｲｽから入力が入ったかの登録用
		public enum INPUT_DEVICE
		{
			NONE = 0,
			KEYBOARD,
			PAD,		// 通常ﾊﾟｯﾄﾞ
			/// <summary>
			/// Tags d-pad bits driven from the left stick while stick sync is on, so their
			/// ownership is tracked apart from plain PAD input.
			/// </summary>
			PAD_SSYNC,	// ｽﾃｨｯｸだけ同期
			MAX,
		};

		/// <summary>
		/// Each value is a bit index into the masks, so the order fixes bit positions: UP is bit 0
		/// and HOME is bit 24.
		/// </summary>
		public enum KEY
		{
			UP = 0,
			DOWN,
			LEFT,
			RIGHT,
			STICK_L_UP,	// 左ｽﾃｨｯｸで入力する場合ここから
			STICK_L_DOWN,
			STICK_L_LEFT,
			STICK_L_RIGHT,
			STICK_L_PRESS,
			STICK_R_UP,	// 右ｽﾃｨｯｸで入力する場合ここから
			STICK_R_DOWN,
			STICK_R_LEFT,
			STICK_R_RIGHT,
			STICK_R_PRESS,
			A,
			B,
			X,
			Y,
			L,
			R,
			ZL,
			ZR,
			PLUS,
			MINUS,
			HOME,
		};

		/// <summary>
		/// Static copy of the KEY indices. The initializer chain starts from UP's default of 0, so
		/// each field ends up equal to the KEY value of the same name, and setKeyeyCustom with NONE
		/// reassigns them the same way.
		/// </summary>
		public class KEY_CUSTOM
		{
			public static int UP;
				public static int DOWN				= UP+1;
				public static int LEFT				= DOWN+1;
				public static int RIGHT				= LEFT+1;
			public static int STICK_L_UP			= RIGHT+1;
				public static int STICK_L_DOWN		= STICK_L_UP+1;
				public static int STICK_L_LEFT		= STICK_L_DOWN+1;
				public static int STICK_L_RIGHT		= STICK_L_LEFT+1;
				public static int STICK_L_PRESS		= STICK_L_RIGHT+1;
			public static int STICK_R_UP			= STICK_L_PRESS+1;
				public static int STICK_R_DOWN		= STICK_R_UP+1;
				public static int STICK_R_LEFT		= STICK_R_DOWN+1;
				public static int STICK_R_RIGHT		= STICK_R_LEFT+1;
				public static int STICK_R_PRESS		= STICK_R_RIGHT+1;
			public static int A					= STICK_R_PRESS+1;
				public static int B					= A+1;
				public static int X					= B+1;
				public static int Y					= X+1;
				public static int L					= Y+1;
				public static int R					= L+1;
				public static int ZL				= R+1;
				public static int ZR				= ZL+1;
			public static int PLUS				= ZR+1;
				public static int MINUS				= PLUS+1;
				public static int HOME				= MINUS+1;
		};

		///	初期化
		void Start()
		{
			// Zeroes both stick vectors for every pad. The flag masks already start at 0 from
			// their array allocation.
			for( int i = 0; i < PAD_MAX; ++i) {
				m_stickLAxis[i] = new Vector2(0.0f, 0.0f);
				m_stickRAxis[i] = new Vector2(0.0f, 0.0f);
			}
			playerCount = 1;
		}

		///	そのﾌﾚｰﾑの更新
		void Update()
		{
			// 最後のﾌﾚｰﾑからの経過時間を取得
			m_deltaTime = Time.deltaTime;
			// 各ﾌﾗｸﾞのｸﾘｱ
			clearInputFlag();
			// ｷｰﾎﾞｰﾄﾞ
			updataKeyboard();
			// ﾊﾟｯﾄﾞ入力
			updataControllerPC();

			updataNintendoSwitch();

			execVibrationOrder();
		}


		///	自動で行われている入力情報のｸﾘｱ
		void clearInputFlag()
		{
			// Copies this frame's hold mask into m_holdFlagOld before clearing it, because both
			// enter methods read m_holdFlagOld to detect press and release edges. Sticks are
			// zeroed so an untouched axis reads (0,0). m_inputDevice and m_reptFrame carry over
			// between frames, and because the keyboard pass runs first, it claims a key the
			// joystick presses in the same frame.
			for( int i = 0; i < PAD_MAX; ++i) {
				m_holdFlagOld[i] = m_holdFlag[i];
				m_holdFlag[i] = 0;
				m_trigFlag[i] = 0;
				m_releFlag[i] = 0;
				m_reptFlag[i] = 0;
				m_stickLAxis[i] = new Vector2();
				m_stickRAxis[i] = new Vector2();
			}
		}
		///	初期化
		public static void initParam()
		{
			// Unlike init, this clears the previous-frame hold mask and the stick vectors but
			// leaves the repeat timers as they are. Both methods clear device ownership, so any
			// device can claim any key again.
			for( int i = 0; i < PAD_MAX; ++i) {
				m_holdFlagOld[i] = 0;
				m_holdFlag[i] = 0;
				m_trigFlag[i] = 0;
				m_releFlag[i] = 0;
				m_reptFlag[i] = 0;
				m_stickLAxis[i] = new Vector2();
				m_stickRAxis[i] = new Vector2();
					for( int j = 0;j < KEY_MAX ; ++j) {
					m_inputDevice[i,j]	= INPUT_DEVICE.NONE;
				}
			}
		}


		//////////////////////////////
		///	ｷｰﾎﾞｰﾄﾞ入力のｱｯﾌﾟﾃﾞｰﾄ
		///// ｷｰﾌﾗｸﾞの登録
		public static void updataKeyboard()
		{
			// 方向ｷｰ
			enterButtonKeyboard( 0, KeyCode.UpArrow, (int)KEY.UP, INPUT_DEVICE.KEYBOARD );
			enterButtonKeyboard( 0, KeyCode.DownArrow, (int)KEY.DOWN, INPUT_DEVICE.KEYBOARD );
			enterButtonKeyboard( 0, KeyCode.RightArrow, (int)KEY.RIGHT, INPUT_DEVICE.KEYBOARD );
			enterButtonKeyboard( 0, KeyCode.LeftArrow, (int)KEY.LEFT, INPUT_DEVICE.KEYBOARD );
			// Face and shoulder buttons, all for pad 0. Each call returns early if a joystick
			// currently owns that key.
			enterButtonKeyboard( 0, KeyCode.U, (int)KEY.Y, INPUT_DEVICE.KEYBOARD );
			enterButtonKeyboard( 0, KeyCode.I, (int)KEY.X, INPUT_DEVICE.KEYBOARD );
			enterButtonKeyboard( 0, KeyCode.J, (int)KEY.B, INPUT_DEVICE.KEYBOARD );
			enterButtonKeyboard( 0, KeyCode.K, (int)KEY.A, INPUT_DEVICE.KEYBOARD );
			enterButtonKeyboard( 0, KeyCode.O, (int)KEY.L, INPUT_DEVICE.KEYBOARD );
			enterButtonKeyboard( 0, KeyCode.N, (int)KEY.ZL, INPUT_DEVICE.KEYBOARD );
			enterButtonKeyboard( 0, KeyCode.M, (int)KEY.ZR, INPUT_DEVICE.KEYBOARD );
			enterButtonKeyboard( 0, KeyCode.P, (int)KEY.R, INPUT_DEVICE.KEYBOARD );
			enterButtonKeyboard( 0, KeyCode.Space, (int)KEY.PLUS, INPUT_DEVICE.KEYBOARD );
			enterButtonKeyboard( 0, KeyCode.Escape, (int)KEY.MINUS, INPUT_DEVICE.KEYBOARD );


			// 左ｽﾃｨｯｸ
			if( Input.GetKey( KeyCode.W ) )	{
				m_stickLAxis[0].y = 1.0f;
			}else
			if( Input.GetKey( KeyCode.S ) )	{
				m_stickLAxis[0].y = -1.0f;
			}
			// Each axis tests the positive key first, so holding D and A together gives x = 1, and
			// W with S gives y = 1. The joystick pass later overwrites an axis only where its own
			// reading is non-zero.
			if( Input.GetKey( KeyCode.D ) )	{
				m_stickLAxis[0].x = 1.0f;
			}else
			if( Input.GetKey( KeyCode.A ) )	{
				m_stickLAxis[0].x = -1.0f;
			}
			// WASD also set the left-stick direction bits, so code reading STICK_L_* sees keyboard
			// and analog stick alike.
			enterButtonKeyboard( 0, KeyCode.W,		(int)KEY.STICK_L_UP,		INPUT_DEVICE.KEYBOARD );
			enterButtonKeyboard( 0, KeyCode.A,		(int)KEY.STICK_L_LEFT,		INPUT_DEVICE.KEYBOARD );
			enterButtonKeyboard( 0, KeyCode.S,		(int)KEY.STICK_L_DOWN,		INPUT_DEVICE.KEYBOARD );
			enterButtonKeyboard( 0, KeyCode.D,		(int)KEY.STICK_L_RIGHT,		INPUT_DEVICE.KEYBOARD );

			// 右ｽﾃｨｯｸ
			enterButtonKeyboard( 0, KeyCode.Keypad8, (int)KEY.STICK_R_UP,	INPUT_DEVICE.KEYBOARD );
			enterButtonKeyboard( 0, KeyCode.Keypad4, (int)KEY.STICK_R_LEFT,	INPUT_DEVICE.KEYBOARD );
			enterButtonKeyboard( 0, KeyCode.Keypad2, (int)KEY.STICK_R_DOWN,	INPUT_DEVICE.KEYBOARD );
			enterButtonKeyboard( 0, KeyCode.Keypad6, (int)KEY.STICK_R_RIGHT,	INPUT_DEVICE.KEYBOARD );
			// Q stands in for pressing the left stick; no key is mapped here to pressing the right
			// stick.
			enterButtonKeyboard( 0, KeyCode.Q, (int)KEY.STICK_L_PRESS,	INPUT_DEVICE.KEYBOARD );

			// 代替ｷｰ
			if( !Input.GetKey( KeyCode.Keypad8 ) ) {
				// Each alternate key is read only while its primary key is up, so holding UpArrow
				// skips E entirely for that frame.
				enterButtonKeyboard( 0, KeyCode.L, (int)KEY.STICK_R_UP,	INPUT_DEVICE.KEYBOARD );
			}
			if( !Input.GetKey( KeyCode.UpArrow ) ) {
				enterButtonKeyboard( 0, KeyCode.E, (int)KEY.UP,	INPUT_DEVICE.KEYBOARD );
			}
			if( !Input.GetKey( KeyCode.DownArrow ) ) {
				enterButtonKeyboard( 0, KeyCode.R, (int)KEY.DOWN,	INPUT_DEVICE.KEYBOARD );
			}
			if( !Input.GetKey( KeyCode.RightArrow ) ) {
				enterButtonKeyboard( 0, KeyCode.G, (int)KEY.RIGHT,	INPUT_DEVICE.KEYBOARD );
			}
			if( !Input.GetKey( KeyCode.LeftArrow ) ) {
				enterButtonKeyboard( 0, KeyCode.F, (int)KEY.LEFT,	INPUT_DEVICE.KEYBOARD );
			}
		}

		///	PC接続ｺﾝﾄﾛｰﾗｰ入力のｱｯﾌﾟﾃﾞｰﾄ
		public static void updataControllerPC()
		{
			// ｺﾝﾄﾛｰﾗｰの数を取得する
			int get_num = 0;
			// A list whose first name is empty counts as zero controllers. Otherwise the count is
			// the full list length, including any empty later entries.
			string[] j_names = Input.GetJoystickNames();

			if( j_names != null && j_names.Length > 0 && j_names[0]!=string.Empty) {
				get_num = j_names.Length;
			}


			//	ﾃﾞﾊﾞｲｽ数が変わったら
			m_connectDeviceCountChange = 0;
			// Example: going from 1 to 2 connected controllers gives +1 for this frame only. The
			// next frame resets it to 0 unless the count changes again.
			if( m_connectDeviceCount != get_num ) {
				m_connectDeviceCountChange = get_num-m_connectDeviceCount;
			}
			m_connectDeviceCount = get_num;

			// ボタン
			enterButtonKeyboard( 0, KeyCode.Joystick1Button3, (int)KEY.Y, INPUT_DEVICE.PAD );
			// Joystick 1 buttons all map to pad 0. Because of the device check, a key the keyboard
			// holds blocks the matching joystick button until the keyboard key is released.
			enterButtonKeyboard( 0, KeyCode.Joystick1Button2, (int)KEY.X, INPUT_DEVICE.PAD );
			enterButtonKeyboard( 0, KeyCode.Joystick1Button1, (int)KEY.B, INPUT_DEVICE.PAD );
			enterButtonKeyboard( 0, KeyCode.Joystick1Button0, (int)KEY.A, INPUT_DEVICE.PAD );
			enterButtonKeyboard( 0, KeyCode.Joystick1Button4, (int)KEY.L, INPUT_DEVICE.PAD );
			enterButtonKeyboard( 0, KeyCode.Joystick1Button5, (int)KEY.R, INPUT_DEVICE.PAD );
			enterButtonKeyboard( 0, KeyCode.Joystick1Button7, (int)KEY.PLUS, INPUT_DEVICE.PAD );
			enterButtonKeyboard( 0, KeyCode.Joystick1Button6, (int)KEY.MINUS, INPUT_DEVICE.PAD );

			// ｱﾅﾛｸﾞｽﾃｨｯｸ
			float in_axis = 0;

			// Smoothed axis values overwrite the keyboard's WASD stick only when non-zero. A
			// resting stick therefore leaves keyboard input intact, while a moved stick replaces
			// it axis by axis.
			in_axis = Input.GetAxis("Left analog X");
			if( in_axis != 0.0f ) {
					m_stickLAxis[0].x = in_axis;
			}

			in_axis = Input.GetAxis("Left analog Y");
			if( in_axis != 0.0f ) {
					m_stickLAxis[0].y = in_axis;
			}

			in_axis = Input.GetAxis("Right analog X");
			if( in_axis != 0.0f ) {
					m_stickRAxis[0].x = in_axis;
			}
			in_axis = Input.GetAxis("Right analog Y");
			if( in_axis != 0.0f ) {
					m_stickRAxis[0].y = in_axis;
			}
			//	左ｽﾃｨｯｸ

			//	確認用にｽﾃｨｯｸ入力にｷｰを割り当てる
			{
				// Raw values feed the direction bits, so the ±0.5 thresholds apply to readings
				// without GetAxis smoothing. For example, x = 0.7 sets STICK_L_RIGHT, and x = -0.5
				// exactly sets STICK_L_LEFT.
				float in_axis_x = Input.GetAxisRaw("Left analog X");
				float in_axis_y = Input.GetAxisRaw("Left analog Y");

				enterAxisToButton( 0, in_axis_x, 0.5f, (int)KEY.STICK_L_RIGHT, INPUT_DEVICE.PAD );
				enterAxisToButton( 0, in_axis_x, -0.5f, (int)KEY.STICK_L_LEFT, INPUT_DEVICE.PAD );

				enterAxisToButton( 0, in_axis_y, 0.5f, (int)KEY.STICK_L_UP, INPUT_DEVICE.PAD );
				enterAxisToButton( 0, in_axis_y, -0.5f, (int)KEY.STICK_L_DOWN, INPUT_DEVICE.PAD );
			}

			{
				float in_axis_x = Input.GetAxisRaw("Right analog X");
				float in_axis_y = Input.GetAxisRaw("Right analog Y");

				enterAxisToButton( 0, in_axis_x, 0.5f, (int)KEY.STICK_R_RIGHT, INPUT_DEVICE.PAD );
				enterAxisToButton( 0, in_axis_x, -0.5f, (int)KEY.STICK_R_LEFT, INPUT_DEVICE.PAD );

				enterAxisToButton( 0, in_axis_y, 0.5f, (int)KEY.STICK_R_UP, INPUT_DEVICE.PAD );
				enterAxisToButton( 0, in_axis_y, -0.5f, (int)KEY.STICK_R_DOWN, INPUT_DEVICE.PAD );
			}
			//	カーソル
			{
				// D-pad axes feed the same UP/DOWN/LEFT/RIGHT bits as the arrow keys, under the
				// PAD device tag.
				float axis_x = Input.GetAxisRaw("Dpad X");
				float axis_y = Input.GetAxisRaw("Dpad Y");
				enterAxisToButton( 0, axis_x, 0.5f, (int)KEY.RIGHT, INPUT_DEVICE.PAD );
				enterAxisToButton( 0, axis_x, -0.5f, (int)KEY.LEFT, INPUT_DEVICE.PAD );
				enterAxisToButton( 0, axis_y, 0.5f, (int)KEY.UP, INPUT_DEVICE.PAD );
				enterAxisToButton( 0, axis_y, -0.5f, (int)KEY.DOWN, INPUT_DEVICE.PAD );
			}

			// L・Rの振り分けを行う
			{
				// One combined axis carries both triggers. With thresholds of ±1.0 only a
				// full-scale reading counts, so 0.9 sets neither ZR nor ZL.
				float	rot = Input.GetAxisRaw( "LR Trigger" );

				enterAxisToButton( 0, rot, 1.0f, (int)KEY.ZR, INPUT_DEVICE.PAD );
				enterAxisToButton( 0, rot, -1.0f, (int)KEY.ZL, INPUT_DEVICE.PAD );
			}

			// 左ｽﾃｨｯｸの入力を物理ｷｰに変換する
			if( m_stickSyncFlag ) {
				{
					// Reads the already merged left stick, keyboard WASD included. With sync on,
					// both WASD and the analog stick also drive the d-pad bits, tagged PAD_SSYNC.
					float in_axis_x = m_stickLAxis[0].x;
					float in_axis_y = m_stickLAxis[0].y;
					enterAxisToButton( 0, in_axis_x, 0.5f, (int)KEY.RIGHT, INPUT_DEVICE.PAD_SSYNC );
					enterAxisToButton( 0, in_axis_x, -0.5f, (int)KEY.LEFT, INPUT_DEVICE.PAD_SSYNC );

					enterAxisToButton( 0, in_axis_y, 0.5f, (int)KEY.UP, INPUT_DEVICE.PAD_SSYNC );
					enterAxisToButton( 0, in_axis_y, -0.5f, (int)KEY.DOWN, INPUT_DEVICE.PAD_SSYNC );
				}
			}
		}

		/// ｷｰを登録する
		public static void enterButtonKeyboard( int padID, KeyCode code, int supportKeyId, INPUT_DEVICE dev = INPUT_DEVICE.NONE )
		{
			//	既に他のﾃﾞﾊﾞｲｽから登録されているなら登録処理しない
			if( m_inputDevice[padID,supportKeyId] != INPUT_DEVICE.NONE && m_inputDevice[padID,supportKeyId] != dev ) {
				// A key owned by another device is skipped entirely, release edge included.
				// Ownership is set on every held frame and cleared only by a release on the owning
				// path, or by init and initParam.
				return;
			}

			//	trigger
			if( Input.GetKeyDown( code ) ) {
				// Bits are ORed, so several physical keys mapped to one KEY combine. Nothing here
				// clears a bit; that is left to clearInputFlag.
				m_trigFlag[padID] |= (uint)( 1 << supportKeyId );
			}
			//	hold
			if( Input.GetKey( code ) ) {
				m_holdFlag[padID] |= (uint)( 1 << supportKeyId );
				//	repeat
				m_reptFrame[padID,supportKeyId] -= m_deltaTime;
				// Countdown example: after the key was up, the timer holds 0.5. Each held frame
				// subtracts deltaTime, so at 60 fps it crosses zero after about 30 frames, sets
				// the repeat bit and restarts at 0.1.
				if( m_reptFrame[padID,supportKeyId] <= 0 ){
					m_reptFlag[padID] |= (uint)( 1 << supportKeyId );
					m_reptFrame[padID,supportKeyId] = REPEAT_INTERVAL;
				}
				//	ﾃﾞﾊﾞｲｽを保持
				m_inputDevice[padID,supportKeyId] = dev;
			} else if( ( m_holdFlagOld[padID]&(uint)( 1 << supportKeyId ) ) == 0 || Input.GetKeyUp( code ) ) {
				//	代替ｷｰで同じｷｰを押し続けている間は戻さない
				m_reptFrame[padID,supportKeyId] = REPEAT_INTERVAL_FIRST;
			}
			//	release
			if( Input.GetKeyUp( code ) ) {
				// After this, any device may claim the key from its next enter call onward.
				m_releFlag[padID] |= (uint)( 1 << supportKeyId );
				//	ﾃﾞﾊﾞｲｽを初期化
				m_inputDevice[padID,supportKeyId] = INPUT_DEVICE.NONE;
			}

		}
		/// <summary>
		/// Turns an axis reading into button bits. The reading counts as pressed when it reaches
		/// hitAxis in hitAxis's direction (axis &lt;= a negative threshold, axis &gt;= a positive
		/// one), and a hitAxis of 0 never counts as pressed.
		/// </summary>
		public static void enterAxisToButton( int padID, float axis, float hitAxis, int supportKeyId, INPUT_DEVICE dev = INPUT_DEVICE.NONE )
		{
			//	既に他のﾃﾞﾊﾞｲｽから登録されているなら登録処理しない
			if( m_inputDevice[padID,supportKeyId] != INPUT_DEVICE.NONE && m_inputDevice[padID,supportKeyId] != dev ) {
				return;
			}

			bool flag = false;
			if( hitAxis < 0 ) {
				if( axis <= hitAxis ) {
					flag = true;
				}
			} else
			if( 0 < hitAxis ) {
				if( axis >= hitAxis ) {
					flag = true;
				}
			}

			if( flag ) {
				//	trigger
				if( ( m_holdFlagOld[padID]&(uint)( 1 << supportKeyId ) ) == 0 ) {
					// Axes have no key-down event, so a trigger fires only when the bit was clear
					// in last frame's hold mask. If another source held the same bit last frame,
					// this trigger is suppressed.
					m_trigFlag[padID] |= (uint)( 1 << supportKeyId );
				}
				//	hold
				m_holdFlag[padID] |= (uint)( 1 << supportKeyId );
				//	repeat
				m_reptFrame[padID,supportKeyId] -= m_deltaTime;
				if( m_reptFrame[padID,supportKeyId] <= 0 ){
					m_reptFlag[padID] |= (uint)( 1 << supportKeyId );
					m_reptFrame[padID,supportKeyId] = REPEAT_INTERVAL;
				}
				//	ﾃﾞﾊﾞｲｽを保持
				m_inputDevice[padID,supportKeyId] = dev;
			} else {
				// When not pressed, the timer always returns to REPEAT_INTERVAL_FIRST. A release
				// bit is raised only if the bit was held last frame, by this source or any other.
				m_reptFrame[padID,supportKeyId] = REPEAT_INTERVAL_FIRST;
				//	release
				if( ( m_holdFlagOld[padID]&(uint)( 1 << supportKeyId ) ) != 0 ) {
					m_releFlag[padID] |= (uint)( 1 << supportKeyId );
					//	ﾃﾞﾊﾞｲｽを初期化
					m_inputDevice[padID,supportKeyId] = INPUT_DEVICE.NONE;
				}
			}
		}


		/// Nintendo Switch用更新
		public static void updataNintendoSwitch()
		{
		}


		/// ﾊﾞｰﾁｬﾙﾊﾟｯﾄﾞからの入力登録
		public static void enterButtonVPad( int padID, int supportKeyId, bool hold, bool trig, bool rele, bool rept )
		{
			// Sets bits directly, with no device check or repeat timer, so the caller supplies
			// every edge. clearInputFlag wipes them at the start of the next Update, so they must
			// be entered again for each frame a key stays down.
			if ( trig ) {	m_trigFlag[padID] |= (uint)( 1 << supportKeyId ); }
			if ( hold ) {	m_holdFlag[padID] |= (uint)( 1 << supportKeyId ); }
			if ( rele ) {	m_releFlag[padID] |= (uint)( 1 << supportKeyId ); }
			if ( rept ) {	m_reptFlag[padID] |= (uint)( 1 << supportKeyId ); }
		}
		/// ﾊﾞｰﾁｬﾙﾊﾟｯﾄﾞからの入力登録
		public static void enterStickVPad( int padID, Vector2 axis )
		{
			// Overwrites the whole left stick, zeros included, replacing whatever keyboard or
			// joystick wrote this frame.
			m_stickLAxis[padID].x = axis.x;
			m_stickLAxis[padID].y = axis.y;
		}



		///	初期化
		public static void init()
		{
			// Zeroes the repeat timers, so a key still held after this fires a repeat bit on its
			// next held frame instead of waiting 0.5 s. m_holdFlagOld and the sticks are left
			// unchanged.
			for( int i = 0; i < PAD_MAX; ++i ) {
				m_holdFlag[i] = 0;
				m_trigFlag[i] = 0;
				m_releFlag[i] = 0;
				m_reptFlag[i] = 0;
				for (int j = 0 ; j < KEY_MAX; ++j) {
					m_reptFrame[i,j] = 0;
					m_inputDevice[i,j]	= INPUT_DEVICE.NONE;
				}
			}
		}

		///	押したﾀｲﾐﾝｸﾞの情報をﾘｾｯﾄする
		public static void		resetKey( int padID, int supportKeyId )
		{
			// Clears only this frame's four bits for the key; ownership and the repeat timer stay.
			// Because m_holdFlagOld is copied from m_holdFlag, an axis-driven key that is still
			// pressed raises a new trigger on the next frame.
			m_trigFlag[padID] &= ~(uint)( 1 << supportKeyId );
			m_holdFlag[padID] &= ~(uint)( 1 << supportKeyId );
			m_releFlag[padID] &= ~(uint)( 1 << supportKeyId );
			m_reptFlag[padID] &= ~(uint)( 1 << supportKeyId );
		}

		///	ｽﾃｨｯｸ情報
		public static Vector2	getStick( int padID = 0 )
		{
			// Returns the same value as getStickL.
			return m_stickLAxis[padID];
		}
		///	左ｽﾃｨｯｸ情報
		public static Vector2	getStickL( int padID = 0 )
		{
			return m_stickLAxis[padID];
		}
		///	右ｽﾃｨｯｸ情報
		public static Vector2	getStickR( int padID = 0 )
		{
			return m_stickRAxis[padID];
		}


		///	指定したｺｰﾄﾞの取得
		public static bool getHold( KEY key )	    {	if( (m_holdFlag[0]&( 1 << (int)key )) != 0 )	{	return	true;	}	return	false;	}
		/// <summary>
		/// Overloads without padID read pad 0. An int key is the same bit index as the matching KEY
		/// value.
		/// </summary>
		public static bool getHold( int key ) 		{	if( (m_holdFlag[0]&( 1 << key )) != 0 )	{	return	true;	}	return	false;	}
		public static bool getHold( int padID, KEY key ) 		{	if( (m_holdFlag[padID]&( 1 << (int)key )) != 0 )	{	return	true;	}	return	false;	}
		public static bool getHold( int padID, int key ) 		{	if( (m_holdFlag[padID]&( 1 << key )) != 0 )	{	return	true;	}	return	false;	}
		public static bool getTrigger( KEY key )	{	if( (m_trigFlag[0]&( 1 << (int)key )) != 0 )	{	return	true;	}	return	false;	}
		public static bool getTrigger( int key )	{	if( (m_trigFlag[0]&( 1 << key )) != 0 )	{	return	true;	}	return	false;	}
		public static bool getTrigger( int padID, KEY key )	{	if( (m_trigFlag[padID]&( 1 << (int)key )) != 0 )	{	return	true;	}	return	false;	}
		public static bool getTrigger( int padID, int key )	{	if( (m_trigFlag[padID]&( 1 << key )) != 0 )	{	return	true;	}	return	false;	}
		public static bool getRelease( KEY key )	{	if( (m_releFlag[0]&( 1 << (int)key )) != 0 )	{	return	true;	}	return	false;	}
		public static bool getRelease( int key )	{	if( (m_releFlag[0]&( 1 << key )) != 0 )	{	return	true;	}	return	false;	}
		public static bool getRelease( int padID, KEY key )	{	if( (m_releFlag[padID]&( 1 << (int)key )) != 0 )	{	return	true;	}	return	false;	}
		public static bool getRelease( int padID, int key )	{	if( (m_releFlag[padID]&( 1 << key )) != 0 )	{	return	true;	}	return	false;	}
		/// <summary>
		/// Repeat also reports true on the trigger frame, so a held key yields true on the press,
		/// then after about 0.5 s, then every 0.1 s.
		/// </summary>
		public static bool getRepeat( KEY key )
		{
			if( (m_reptFlag[0]&( 1 << (int)key )) != 0 ) { return true; }
			if( (m_trigFlag[0]&( 1 << (int)key )) != 0 ) {	return	true;	}

			return false;
		}
		public static bool getRepeat( int key )
		{
			if( (m_reptFlag[0]&( 1 << key )) != 0 ) { return true; }
			if( (m_trigFlag[0]&( 1 << key )) != 0 ) {	return	true;	}

			return false;
		}
		public static bool getRepeat( int padID, KEY key )
		{
			if( (m_reptFlag[padID]&( 1 << (int)key )) != 0 ) { return true; }
			if( (m_trigFlag[padID]&( 1 << (int)key )) != 0 ) {	return	true;	}

			return false;
		}
		public static bool getRepeat( int padID, int key )
		{
			if( (m_reptFlag[padID]&( 1 << key )) != 0 ) { return true; }
			if( (m_trigFlag[padID]&( 1 << key )) != 0 ) {	return	true;	}

			return false;
		}

		//	特定の情報を取得
		public static bool checkTriggerFlag(uint flag, KEY key)
		{
			// Tests a bit in a mask the caller holds, such as one saved from getKeyFlagTrig,
			// instead of the live state.
			if( (flag&( 1 << (int)key )) != 0 )	{	return	true;	}
			return	false;
		}
		//	特定の情報を取得
		public static bool checkTriggerFlag(uint flag, int key)
		{
			if( (flag&( 1 << key )) != 0 )	{	return	true;	}
			return	false;
		}
		//	ｽﾃｨｯｸ値の同期
		public static void setActiveStickSync( bool active )
		{
			// Only changes the flag. The d-pad mapping it enables takes effect from the next
			// updataControllerPC.
			if( m_stickSyncFlag ==  active ) {
				return;
			}
			m_stickSyncFlag = active;
		}
		//	ﾃﾞﾊﾞｲｽ割当の同期
		public static void showControllerSupportSingle()
		{
		}
		//	ﾃﾞﾊﾞｲｽ割当の同期
		public static bool showControllerSupportMulti()
		{
			return true;
		}


		//	振動
		public static void resetVibrationDevice()
		{
		}
		//	振動
		public static void execVibrationOrder()
		{
		}
		//	登録
		public static void vibrationOrder( float time, int pad, int device, float ampL, float ampH, float freL, float freH)
		{
			if( m_vibrationEnable == 0 ) {
				return;
			}
		}
		//	削除
		public static void removeVibrationOrder( int pad )
		{
		}


		public static void setVibrationEnable( int flag )
		{
			// Any non-zero value lets vibrationOrder proceed; only 0 makes it return at once.
			m_vibrationEnable = flag;
		}

		/// 接続ﾃﾞﾊﾞｲｽ数の比較情報を取得する
		/// 0.変更なし
		/// 1以上.増えた
		/// -1以下.減った
		public static int getControllerConnectChange()
		{
			// The sign gives the direction and the magnitude the size of the change; for example,
			// two controllers dropping to none gives -2. The value is rewritten every frame.
			return m_connectDeviceCountChange;
		}

		//	独自ｺｰﾄﾞを使用するか
		public static void setKeyeyCustom( CUSTOM_TYPE type )
		{
			// The chosen type is stored in every case, but only NONE rewrites the KEY_CUSTOM
			// indices. Other types leave those indices as they already are.
			m_customType = type;

			switch( type ) {
			case CUSTOM_TYPE.NONE:
				{ // 例として、現在の実装に統一してみる
					KEY_CUSTOM.UP				= (int)KEY.UP;
					KEY_CUSTOM.DOWN				= (int)KEY.DOWN;
					KEY_CUSTOM.LEFT				= (int)KEY.LEFT;
					KEY_CUSTOM.RIGHT			= (int)KEY.RIGHT;
					KEY_CUSTOM.STICK_L_UP		= (int)KEY.STICK_L_UP;
					KEY_CUSTOM.STICK_L_DOWN		= (int)KEY.STICK_L_DOWN;
					KEY_CUSTOM.STICK_L_LEFT		= (int)KEY.STICK_L_LEFT;
					KEY_CUSTOM.STICK_L_RIGHT	= (int)KEY.STICK_L_RIGHT;
					KEY_CUSTOM.STICK_L_PRESS	= (int)KEY.STICK_L_PRESS;

					KEY_CUSTOM.STICK_R_UP		= (int)KEY.STICK_R_UP;
					KEY_CUSTOM.STICK_R_DOWN		= (int)KEY.STICK_R_DOWN;
					KEY_CUSTOM.STICK_R_LEFT		= (int)KEY.STICK_R_LEFT;
					KEY_CUSTOM.STICK_R_RIGHT	= (int)KEY.STICK_R_RIGHT;
					KEY_CUSTOM.STICK_R_PRESS	= (int)KEY.STICK_R_PRESS;

					KEY_CUSTOM.A				= (int)KEY.A;
					KEY_CUSTOM.B				= (int)KEY.B;
					KEY_CUSTOM.X				= (int)KEY.X;
					KEY_CUSTOM.Y				= (int)KEY.Y;
					KEY_CUSTOM.L				= (int)KEY.L;
					KEY_CUSTOM.R				= (int)KEY.R;
					KEY_CUSTOM.ZL				= (int)KEY.ZL;
					KEY_CUSTOM.ZR				= (int)KEY.ZR;

					KEY_CUSTOM.PLUS				= (int)KEY.PLUS;
					KEY_CUSTOM.MINUS			= (int)KEY.MINUS;
					KEY_CUSTOM.HOME				= (int)KEY.HOME;
				}
				break;

			default:
				break;
			}
		}


		/// <summary>
		/// Whole masks for a pad, one bit per KEY, suitable for checkTriggerFlag.
		/// </summary>
		public static uint getKeyFlagHold( int padID )
		{
			return m_holdFlag[padID];
		}
		public static uint getKeyFlagTrig( int padID )
		{
			return m_trigFlag[padID];
		}
		public static uint getKeyFlagRele( int padID )
		{
			return m_releFlag[padID];
		}
		public static uint getKeyFlagRept( int padID )
		{
			return m_reptFlag[padID];
		}


		//	FPS処理で、とりあえず使用
		public static uint getTriggerBit()
		{
			// Pad 0's trigger mask as it stands at the moment of the call within the frame.
			return m_trigFlag[0];
		}
		//	FPS処理で、とりあえず使用
		public static uint getHoldBit()
		{
			return m_holdFlag[0];
		}
	};
}
