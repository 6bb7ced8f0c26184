/*
 * An asset created from the editor menu that describes one attack. It holds power and attribute,
 * hit reaction timing and push-back, guard and special values, and the indices of the swing sound,
 * hit sound, effect and voice.
 */
using UnityEngine;

//---------------------------------------------------------
//攻撃力データ定義
//---------------------------------------------------------
[CreateAssetMenu(menuName = "Create GameParam/Attack", fileName = "GP_Attack")]
public class GameParam_Attack : ScriptableObject
{
	public string m_name;
	public int m_pow;
	public int m_attribute;

	public float m_damageTime;
	public Vector2 m_pushBack;
	public float m_pushBackTime;
	public int m_guardReduce;
	public int m_smash;
	public int m_special;
	public int m_reflection;
	public int m_hitShake;

	/// <summary>
	/// A new asset starts with -1 in each of these four indices instead of 0.
	/// </summary>
	public int m_swingSe = -1;
	public int m_hitSe = -1;
	public int m_hitEffect = -1;
	public int m_voice = -1;
}
