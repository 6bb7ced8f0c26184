/*
 * Animates one pop-up damage number. A pop overload activates the object, sets either a text value
 * or balloon and digit sprites, and starts a toss from the current local position. execUpdate then
 * moves it each frame under a constant downward pull and ends the task once half a second has
 * passed.
 */
using System.Collections.Generic;
using UnityEngine;
using Talvenor;


public class DamageNum : StMonoBehaviourTask
{
    float m_viewTime;
    TextMesh m_text;

    [SerializeField]
    SpriteRenderer m_baloonSR = null;
    [SerializeField]
    List<SpriteRenderer> m_numSR = null;

    Vector3 m_moveVec = new Vector3();
    Vector3 m_position = new Vector3();
    Vector3 m_num0_pos = new Vector3();

    public override void initStart()
    {
        // Filled only here, so pop(int) needs initStart to have run first.
        m_text = GetComponent<TextMesh>();
    }
    public override void execUpdate()
    {
        float deltaTime = StTime.DELTA_TIME;

        m_viewTime += StTime.DELTA_TIME;
        // The kill request comes before the move below, so the last frame still moves the number
        // once more.
        if(m_viewTime >= 0.5f)
        {
            kill(false);
        }

        // Starting at 5 upward and losing 20 per second, the number peaks after 0.25 seconds and
        // is falling when it ends at 0.5.
        m_moveVec.y -= 20 * deltaTime;
        m_position += m_moveVec * deltaTime;

        transform.localPosition = m_position;
    }
    public override void exit()
    {
        m_registFlag = false;
    }

    public void pop(int dmg, bool critical = false)
    {
        gameObject.SetActive(true);

        m_text.text = dmg.ToString();
        m_position  = transform.localPosition;
        m_viewTime  = 0;
        m_moveVec.x = Random.Range(-1.0f, 1.0f);
        m_moveVec.y = 5;
        m_moveVec.z = 0.0f;
    }
    public void pop(Sprite baloon, Sprite num00, Sprite num0)
    {
        gameObject.SetActive(true);

        // With no tens sprite, only m_numSR[0] shows, centred at x 0; otherwise both show and the
        // ones digit shifts to x 0.07. m_numSR needs at least two entries.
        if(num00 == null)
        {
            m_numSR[1].enabled = false;
            m_numSR[0].sprite = num0;
            m_num0_pos.x = 0;
            m_numSR[0].transform.localPosition = m_num0_pos;
        }
        else
        {
            m_numSR[1].enabled = true;
            m_numSR[1].sprite = num00;
            m_numSR[0].sprite = num0;
            m_num0_pos.x = 0.07f;
            m_numSR[0].transform.localPosition = m_num0_pos;
        }
        m_baloonSR.sprite = baloon;

        // Captures where the caller placed the object, so the motion starts from there.
        m_position = transform.localPosition;
        m_viewTime = 0;
        m_moveVec.x = Random.Range(-1.0f, 1.0f);
        m_moveVec.y = 5;
        m_moveVec.z = 0.0f;
    }
}
