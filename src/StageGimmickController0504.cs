/*
 * A stage gimmick that swaps stage models when controlled. For any id it hides the first entry in
 * m_stageModel, shows the second, and then deactivates a scene object looked up by name.
 * GameObject.Find only finds active objects.
 */
using UnityEngine;
using System.Collections.Generic;

//---------------------------------------------------------
//ステージギミック制御
// ステージモデル切り替え
//---------------------------------------------------------
public class StageGimmickController0504 : StageGimmickController
{
	//***********************************************
	// フィールド
	//***********************************************

	[SerializeField]
	private List<GameObject> m_stageModel;

	//***********************************************
	// プロトタイプ宣言
	//***********************************************

	//----------------------------------------
	// コントロール命令
	//----------------------------------------
	public override void control(int id)
	{
		// The id is not used here, and m_stageModel needs at least two entries.
		m_stageModel[0].SetActive(false);
		m_stageModel[1].SetActive(true);

		GameObject go = GameObject.Find("rescue_yukimura");
		if (go != null)
		{
			go.SetActive(false);
		}
	}
}
