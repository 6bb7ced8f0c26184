/*
 * An asset created from the editor menu that holds a character's base status. It covers maximum
 * HP, movement and jump, defense, two bullet speeds, knockback and damage timing, voice indices,
 * and spare generic integer and float values.
 */
using UnityEngine;

//---------------------------------------------------------
//ステータスデータ定義
//---------------------------------------------------------
[CreateAssetMenu(menuName = "Create GameParam/Status", fileName = "GP_Status")]
public class GameParam_Status : ScriptableObject
{
	/// <summary>
	/// No field has an explicit default, so a new asset starts with zeros and false.
	/// </summary>
	public string m_name;
	public int m_hpMax;
	public float m_speed;
	public float m_jump;
	public int m_defense;
	public float m_speed_bullet_1;
	public float m_speed_bullet_2;
	public int m_spirit;
	public float m_nockback_x;
	public float m_nockback_y;
	public float m_nockback_time;
	public float m_damage_time;
	public bool m_throw;
	public int m_pow_add;
	public int m_voiceDamage;
	public int m_voiceDown;
	public int m_valueI_1;
	public int m_valueI_2;
	public float m_valueF_1;
	public float m_valueF_2;
}
