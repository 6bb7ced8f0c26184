/*
 * Holds one enemy's behaviour pattern as an asset created from the editor menu: flags and timings
 * that apply to the whole pattern, plus the ordered list of command steps.
 */
using UnityEngine;
using System.Collections.Generic;

//---------------------------------------------------------
//エネミー行動パターン
//---------------------------------------------------------
[CreateAssetMenu(menuName = "Create EnemyData/EnemyAction", fileName = "EnemyAction")]
public class EnemyAction:ScriptableObject
{
	//***********************************************
	//メンバ変数
	//***********************************************

	public bool FLAG_WALL_REF;
	public bool FLAG_WALL_JUMP;
	public bool FLAG_ATTACK_NEAR;
	public bool FLAG_AUTO_ATTACK;
	/// <summary>
	/// A new asset starts with 1.0 here, while the other flags and times start at false and 0.
	/// </summary>
	public float TIME_AUTO_ATTACK = 1.0f;
	public float RANDOM_TIME_MOVE;

	public List<EnemyActionData> data;
}
