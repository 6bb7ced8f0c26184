using UnityEngine;

public class EffectOneShot : MonoBehaviour
{
    protected float m_time_save;
    [SerializeField]
    private float m_time_live = 1.0f;
    protected int m_id;
    protected EffectManager m_manager;

    // Use this for initialization
    void Start()
    {
        m_time_save = m_time_live;
    }

    // Update is called once per frame
    void Update()
    {
        m_time_live -= StTime.DELTA_TIME;
        if (m_time_live <= 0)
        {
            Destroy(this.gameObject);
        }
    }
}
