/*
 * Shows the HP of one enemy as a bar that moves toward the real value by one point per frame.
 */
using UnityEngine;

public class GameEnemyParamUI : MonoBehaviour
{
    [SerializeField]
    RectTransform m_hpGaugeRT = null;
    EnemyBaseEa m_enemy = null;
    float m_viewHp;
    float m_maxHp;

    Vector2 m_hpGaugeSize = new Vector2(0, 36);

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (m_enemy == null)
        {
            return;
        }
        float hp = m_enemy.getHpNow();

        if (m_viewHp > hp)
        {
            // With hp 50 and a shown value of 53, the bar needs three frames to catch up.
            m_viewHp--;
            if(m_viewHp < 0)
            {
                m_viewHp = 0;
            }
        }
        else if (m_viewHp < hp)
        {
            m_viewHp++;
            if (m_viewHp > m_maxHp)
            {
                m_viewHp = m_maxHp;
            }
        }
        // A full bar is 400 wide; with max 200 and shown 150 the width is 300, and the 36 height
        // stays fixed.
        float size = (400f * (m_viewHp / m_maxHp));
        m_hpGaugeSize.x = size;
        m_hpGaugeRT.sizeDelta = m_hpGaugeSize;
    }

    public void setEnemy(EnemyBaseEa e)
    {
        // Passing the current enemy again changes nothing, so the shown value is not reset.
        if(m_enemy == e)
        {
            return;
        }
        gameObject.SetActive(true);
        m_enemy = e;
        m_viewHp = m_enemy.getHpNow();
        m_maxHp = m_enemy.getHpMax();
    }
}
