/*
 * Moves a particle effect along the points of its LineRenderer and cycles two colour values.
 * Update ping-pongs a 0-to-1 timer, sets the colours from it, then calls lineTrace, which steps
 * the effect toward the next point and loops back to the first segment.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;

public class FrameLine : MonoBehaviour {
	[SerializeField] private ParticleSystem m_traceEf;
	private LineRenderer m_lineRenderer;
	private Transform m_traceEfTransform;
    
    /// <summary>
    /// Only green and blue change, so each colour runs between white and red.
    /// </summary>
    private Color m_lineColorS = new Color(1, 1, 1, 1);
    private Color m_lineColorE = new Color(1, 1, 1, 1);
    private Vector3 m_efPosition = new Vector3(0, 0, 0);
    private int m_phaseT;
    private float m_t;
    private float m_c;
    [SerializeField] private float m_speed = 300;
    private int m_lineIndex = 0;
    private int m_phaseTrace = 0;
	[SerializeField] private int m_pointLimit;

	void Start () {
		m_lineRenderer = GetComponent<LineRenderer>();
		m_traceEfTransform = m_traceEf.transform;
		m_efPosition = m_lineRenderer.GetPosition(0);
	}

    void Update () {
        
    	ParticleSystem.EmissionModule emission = m_traceEf.emission;
    	emission.rateOverDistance = 20.0f;

        switch (m_phaseT) {
        case 0:
            // At half speed each sweep between 0 and 1 takes two seconds.
            m_t += StTime.DELTA_TIME * 0.5f;
            if (m_t > 1.0f) {
                m_t = 1.0f;
                m_phaseT++;
            }
            break;
        case 1:
            m_t -= StTime.DELTA_TIME * 0.5f;
            if (m_t < 0.0f) {
                m_t = 0.0f;
                m_phaseT = 0;
            }
            break;
        }
        m_lineColorS.g = m_lineColorS.b = 1 - m_t;
        m_lineColorE.g = m_lineColorE.b = m_t;
        lineTrace();
    }

    public void lineTrace()
    {
        if (m_lineRenderer.positionCount < 2)
        {
            return;
        }
        if (m_pointLimit < 2)
        {
            return;
        }
        // Clamped so the loop never reads past the renderer's last point.
        if (m_pointLimit > m_lineRenderer.positionCount)
        {
            m_pointLimit = m_lineRenderer.positionCount;
        }

        switch (m_phaseTrace)
        {
        case 0:
            Vector3 posS, posE;
            bool change = false;

            posE = m_lineRenderer.GetPosition(m_lineIndex + 1);
            posS = m_lineRenderer.GetPosition(m_lineIndex);
            Vector3 dir = posE - posS;
            dir.Normalize();
            m_efPosition += dir * StTime.DELTA_TIME * m_speed;

            // Distance uses only x and y; once the effect is within one frame's travel (5 units at
            // speed 300 and 60 fps) it snaps onto the end point.
            if (Vector2.Distance(m_efPosition, posE) <= StTime.DELTA_TIME * m_speed)
            {
                m_efPosition = posE;
                change = true;
            }

            if (change)
            {
                m_lineIndex++;
                // With a limit of 4, segments 0-1, 1-2 and 2-3 are traced before the index returns
                // to 0.
                if (m_lineIndex >= m_pointLimit - 1)
                {
                    m_lineIndex = 0;
                }
            }
            m_traceEfTransform.localPosition = m_efPosition;
            break;
        }
    }
}
