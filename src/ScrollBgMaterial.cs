/*
 * Scrolls the renderer's main texture sideways over time. It adds up frame time and sets the
 * material's _MainTex offset on every frame.
 */
using UnityEngine;

//---------------------------------------------------------
//背景マテリアルのスクロール
//---------------------------------------------------------
public class ScrollBgMaterial : MonoBehaviour
{
	//***********************************************
	// フィールド
	//***********************************************

	public float SCROLL_SPEED = 0.02f;

	private float m_time;

	//***********************************************
	// メンバ関数
	//***********************************************

	//----------------------------------------
	// 開始
	//----------------------------------------
	private void Start()
	{
	}

	//----------------------------------------
	// 更新
	//----------------------------------------
	private void Update()
	{
		m_time += StTime.DELTA_TIME;
		// Mathf.Repeat keeps the offset within [0,1). At the default speed of 0.02, 60 seconds
		// gives 1.2, which wraps to 0.2, so the pattern repeats every 50 seconds.
		float offsetX = Mathf.Repeat(m_time * SCROLL_SPEED, 1);
		Vector2 offset = new Vector2(offsetX, 0);
		// Reading .material gives this renderer its own material instance.
		GetComponent<Renderer>().material.SetTextureOffset("_MainTex", offset);
	}
}
