/*
 * Describes one step of an enemy behaviour pattern: a command, a duration, and one integer and two
 * float arguments whose use depends on the command.
 */
using UnityEngine;

//---------------------------------------------------------
//エネミー行動パターンデータ
//---------------------------------------------------------
[System.Serializable]
public class EnemyActionData
{
	/// <summary>
	/// Commands fall into numeric bands set by explicit values. Members without a value continue
	/// from the one before, so MOVE_FRONT is 1001, ATTACK_05 is 2004 and COMMAND_LOOP_E is 10002.
	/// </summary>
	public enum COMMAND
	{
		WAIT,
		DIR,
		DIR_PLAYER,

		FLAG_ATTACK_NEAR = 100,	//0100

		MOVE_PLAYER = 1000,
		MOVE_FRONT,
		MOVE_PATTERN,
		MOVE_WALL,
		MOVE_AREA_LR,
		MOVE_LINE_FRONT,
		MOVE_LINE_BACK,

		MOVE_JUMP = 1100, //1100

		ATTACK_01 = 2000,
		ATTACK_02,
		ATTACK_03,
		ATTACK_04,
		ATTACK_05,

		SHOT_01 = 3000,
		SHOT_02,
		SHOT_03,

		RANDOM_01 = 5000,
		RANDOM_02,

		BRANCH_01 = 5100,
		BRANCH_02,

		COMMAND_BACK = 10000,
		COMMAND_LOOP_S,
		COMMAND_LOOP_E

	};

	public COMMAND m_command;

	public float m_time;
	public int m_valueI;
	public float m_valueF1;
	public float m_valueF2;
}
