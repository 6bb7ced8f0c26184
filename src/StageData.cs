/*
 * An asset created from the editor menu that holds a stage's name, four camera bound values and a
 * BGM index. New assets start with bounds of ±100 and BGM 2.
 */
using UnityEngine;

//---------------------------------------------------------
//ステージデータ
//---------------------------------------------------------
[CreateAssetMenu(menuName = "Create StageData/StageData", fileName = "StageData")]
public class StageData:ScriptableObject
{
	public string m_name = string.Empty;
	public float m_cameraL = -100.0f;
	public float m_cameraR = 100.0f;
	public float m_cameraT = 100.0f;
	public float m_cameraB = -100.0f;

	public int m_bgmID = 2;
}
