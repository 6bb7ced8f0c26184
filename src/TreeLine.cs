/*
 * Moves a particle effect along the points of a UILineGraphics line at m_speed units per second,
 * segment by segment, and loops back to the first point. Start caches the line, the effect and its
 * distance-based emission rate. Each frame, Update ping-pongs a blend value for two colors and
 * then calls lineTrace to advance the effect.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ツリーライン
/// </summary>
public class TreeLine : MonoBehaviour
{
	[SerializeField]
	private ParticleSystem m_traceEf;

	private Color m_lineColorS = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	private Color m_lineColorE = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	private Vector3 m_efPosition = new Vector3();
	private UILineGraphics m_lineData;
	private Transform m_traceEfTransform;
	private List<Vector2> m_savePoint = new List<Vector2>();	// ポイント
	private List<Vector2> m_drawPoint = new List<Vector2>();	// List of drawing points
	private int m_phaseT;
	private float m_t;
	private float m_c;
	private int m_lineIndex;
	private int m_phaseTrace;

	[SerializeField]
	private float m_speed = 300.0f;

	[SerializeField]
	private int m_pointLimit;

	private float m_rateOverDistance;

	/// <summary>
	/// スタート
	/// </summary>
	private void Start ()
	{
		m_lineData = GetComponent<UILineGraphics>();

		m_traceEfTransform = m_traceEf.transform;

		// The line must have at least one point here, or this index fails.
		m_efPosition = m_lineData.m_points[0];

		var emission = m_traceEf.emission;

		m_rateOverDistance = emission.rateOverDistance.constant;

		// ベースのポイントをセーブ
		for (int i = 0; i < m_lineData.m_points.Count; i++)
		{
			m_savePoint.Add(m_lineData.m_points[i]);
		}
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	private void Update ()
	{
		var emission = m_traceEf.emission;
		// Restoring the rate each frame undoes the zero that lineTrace sets when the effect jumps
		// back to the start, so the jump leaves no trail.
		emission.rateOverDistance = m_rateOverDistance;

		switch (m_phaseT)
		{
			case 0:
				// At 0.5 per second, m_t rises from 0 to 1 in two seconds, and phase 1 brings it
				// back down.
				m_t += StTime.DELTA_TIME * 0.5f;

				if (m_t > 1.0f)
				{
					m_t = 1.0f;

					m_phaseT++;
				}
				break;

			case 1:
				m_t -= StTime.DELTA_TIME * 0.5f;

				if (m_t < 0.0f)
				{
					m_t = 0.0f;

					m_phaseT = 0;
				}
				break;
		}

		m_lineColorS.g = m_lineColorS.b = 1.0f - m_t;
		m_lineColorE.g = m_lineColorE.b = m_t;

		lineTrace();
	}

	/// <summary>
	/// ラインをトレースする
	/// </summary>
	public void lineTrace()
	{
		if (m_lineData.m_points.Count < 2)
		{
			return;
		}

		// With fewer than two points there is no segment, and a limit above the point count is
		// clamped to it.
		if (m_pointLimit < 2)
		{
			return;
		}
		else if (m_pointLimit > m_lineData.m_points.Count)
		{
			m_pointLimit = m_lineData.m_points.Count;
		}

		Vector3 s, e;

		bool isNextPoint = false;

		switch (m_phaseTrace)
		{
			case 0:
				e = m_lineData.m_points[m_lineIndex + 1];
				s = m_lineData.m_points[m_lineIndex];
			
				// 始点から終点の向きを求める
				Vector3 v = e - s;
			
				// 正規化（向きのみにする）
				v.Normalize();
			
				// 移動
				m_efPosition += v * StTime.DELTA_TIME * m_speed;

				// 次のポイントに行くかの判定
				if (Vector2.Distance(m_efPosition, e) <= StTime.DELTA_TIME * m_speed)
				{
					m_efPosition = e;

					isNextPoint = true;
				}

				break;
		}

		if (isNextPoint == true)
		{
			m_lineIndex++;

			// 範囲限定分を超えた場合
			if (m_lineIndex >= m_pointLimit - 1)
			{
				m_lineIndex = 0;
				m_efPosition = m_lineData.m_points[m_lineIndex];

				var emission = m_traceEf.emission;
				emission.rateOverDistance = 0.0f;
			}
		}

		m_traceEfTransform.localPosition = m_efPosition;
	}
}
