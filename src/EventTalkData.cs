/*
 * Describes one step of an event script. It has a command that selects what happens, four sprite
 * slots that each carry an active and a flip flag, a multiline text, and generic integer and float
 * arguments whose use depends on the command.
 */
using UnityEngine;

//---------------------------------------------------------
//イベントトークデータ
//---------------------------------------------------------
[System.Serializable]
public class EventTalkData
{
	/// <summary>
	/// Values come in bands set by explicit numbers, and members without a number follow the one
	/// before. So STOP_BGM is 9, WAIT is 101, CAMERA_EVENT_SETUP is 203, AC_MOVE_Y is 2011 and
	/// END_STAGE_CLEAR is 10001. Unity stores enum fields as their integer value, so renumbering a
	/// member changes the meaning of steps already saved in assets.
	/// </summary>
	public enum COMMAND
	{
		NONE,

		FADE_IN,						//フェードイン
		FADE_OUT,						//フェードアウト
		WINDOW_IN,				//ウィンドウ登場
		WINDOW_OUT,				//ウィンドウ退場
		WINDOW_HIDE,			//ウィンドウ退避
		WHITE_IN,
		WHITE_OUT,

		PLAY_BGM = 8,					//BGM再生
		STOP_BGM,						//BGM停止
		PLAY_SE,						//SE再生
		STOP_SE,						//SE停止
		PLAY_VOICE,					//VOICE再生
		STOP_VOICE,					//VOICE停止

		BG_SET = 20,

		ANNOUNCE_SSTART = 50,	//WAVEスタートアナウス

		BREAK = 100,					//イベント中断
		WAIT,										//指定時間待つ
		WAIT_ORDER,
		WAIT_LANDING,						//着地（キャラクター状態用)

		CAMERA_FIX = 200,
		CAMERA_NORMAL,
		CAMERA_TALK,
		CAMERA_EVENT_SETUP,

		BATTLE_START = 300,			//バトル開始
		BATTLE_END,							//バトル終了
		BATTLE_SET_ORDER_COUNT,		//オーダーをセットする

		STAGE_GIMMICK = 400,
			
		TALK = 1000,						//会話
		TALK_ID,
		CHARACTER = 1100,				//キャラクター情報をセット

		AC_WAIT = 2000,
		AC_MOVE_X = 2010,
		AC_MOVE_Y,
		AC_DIR = 2020,
		AC_ANIM = 2050,					//アニメーション
		AC_ACTIVE = 3000,
		DESTROY_SUMMON_ENEMY = 3100,

		END = 9999,							//終了

		END_STAGE_CONTINUE = 10000,			//コンティニューシーンに行く
		END_STAGE_CLEAR	= 10001					//クリアシーンに行く
	}

	public COMMAND m_command;

	/// <summary>
	/// The four slots run in parallel: m_bsSpriteN goes with m_bsActiveN and m_bsFlipN for the same
	/// N.
	/// </summary>
	public Sprite m_bsSprite1;
	public Sprite m_bsSprite2;
	public Sprite m_bsSprite3;
	public Sprite m_bsSprite4;

	public bool m_bsActive1;
	public bool m_bsActive2;
	public bool m_bsActive3;
	public bool m_bsActive4;

	public bool m_bsFlip1;
	public bool m_bsFlip2;
	public bool m_bsFlip3;
	public bool m_bsFlip4;

	/// <summary>
	/// Multiline(2) makes the inspector show a text box two lines high.
	/// </summary>
	[Multiline(2)]
	public string m_text;

	public int m_valueI_1;
	public int m_valueI_2;
	public float m_valueF_1;
	public float m_valueF_2;
	public float m_valueF_3;
	public float m_valueF_4;
}
