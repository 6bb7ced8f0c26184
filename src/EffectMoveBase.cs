using UnityEngine;

public class EffectMoveBase : MonoBehaviour
{
    Vector3 m_rotate;

    // Use this for initialization
    void Start()
    {
        m_rotate = transform.localEulerAngles;
    }

    // Update is called once per frame
    void Update()
    {
        m_rotate.y += (StTime.DELTA_TIME * 360.0f);
        transform.localEulerAngles = m_rotate;
    }
}
