/*
 * Keeps a Rigidbody on the z = -0.6 plane and, on G, relaunches it with force (200, 600, 0).
 */
using UnityEngine;

public class TestBall : MonoBehaviour {
    Rigidbody m_rb;

	void Start () {
        m_rb = GetComponent<Rigidbody>();
	}
	
	void Update () {
        Vector3 pos = m_rb.position;
        pos.z = -0.6f;
        m_rb.position = pos;

        if (Input.GetKeyDown(KeyCode.G)) {
            m_rb.velocity = Vector3.zero;
            m_rb.AddForce(new Vector3(1, 3, 0) * 200);
        }
	}
}
