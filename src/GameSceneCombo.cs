/*
 * Shows the combo count kept in GameSceneManager.COMBO_COUNT as up to four digit images and drains
 * a timer gauge. When the timer runs out, the combo is reset. The class registers itself as a task
 * in Start; initStart hides the display and sets the window length, and execUpdate runs each
 * frame. execUpdate compares a local copy of the count with the shared one to spot increases and
 * drops.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Talvenor;

public class GameSceneCombo : StMonoBehaviourTask
{
    [SerializeField] protected List<Sprite> SPRITE_NUM;
    [SerializeField] GameObject m_numBaseObj;
    [SerializeField] GameObject m_comboObj;
    [SerializeField] GameObject m_gaugeObj;

    SpriteRenderer m_sr;

    /// <summary>
    /// Overwritten in initStart, so the 7 here is only a starting value.
    /// </summary>
    float COMBO_TIME_MAX = 7f;
    float COMBO_TIME_MIN = 3f;

    Vector3 m_numPos = new Vector3();

    Color m_numColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);

    Vector3 m_gaugeScale = new Vector3(1.0f, (1f / 4), 1f);
    Vector2 m_gaugeSize = new Vector2(276, 37);

    [SerializeField] GameObject m_baseObj;
    [SerializeField] List<Image> m_numImageList;
    [SerializeField] Animator m_numAnimator;

    [SerializeField] List<SpriteRenderer> m_numSRList = new List<SpriteRenderer>();

    [SerializeField] RectTransform m_comboGaugeRT;

    float COMBO_TIME_MAX_NOW;

    int m_phase;

    int m_combo;
    float m_timer;
    float m_playTimeKeep;

    void Start()
    {
        StMonoBehaviourTaskManager.addTaskTail(this, 5);
    }

    public override void initStart()
    {
        off();

        // Adds the value for skill id 41 to a 7 second base, e.g. level 2 gives 9 seconds.
        COMBO_TIME_MAX = 7f + LocalSaveManager.getSkillLv(41);
    }

    public override void execUpdate()
    {
        if (m_combo < GameSceneManager.COMBO_COUNT)
        {   //コンボ追加された
            m_combo = GameSceneManager.COMBO_COUNT;

            // Each combo shortens the window by 0.0166 seconds. With a max of 7, combo 100 gives
            // 5.34, and combo 300 gives 2.02, which is clamped up to 3.
            m_timer = COMBO_TIME_MAX - (GameSceneManager.COMBO_COUNT * 0.0166f);
            if (m_timer < COMBO_TIME_MIN)
            {
                m_timer = COMBO_TIME_MIN;
            }
            // Kept so the gauge shows its fraction of the window set at the latest increase.
            COMBO_TIME_MAX_NOW = m_timer;

            on();

            // Capped so the four digit slots never need a fifth place.
            int viewCombo = m_combo;
            if (viewCombo > 9999)
            {
                viewCombo = 9999;
            }

            // Splits the value into place digits, e.g. 1234 gives thousands 1, hundreds 2, tens 3,
            // ones 4.
            int numJ = viewCombo / 1000;
            int numH = (viewCombo % 1000) / 100;
            int numT = (viewCombo % 100) / 10;
            int numI = viewCombo % 10;

            //表示は最大4桁
            if (viewCombo > 999)
            {
                // Slot 0 holds the ones digit and higher slots hold higher places. Unused leading
                // slots are disabled rather than showing zeros.
                m_numImageList[0].enabled = true;
                m_numImageList[1].enabled = true;
                m_numImageList[2].enabled = true;
                m_numImageList[3].enabled = true;
                m_numImageList[0].sprite = SPRITE_NUM[numI];
                m_numImageList[1].sprite = SPRITE_NUM[numT];
                m_numImageList[2].sprite = SPRITE_NUM[numH];
                m_numImageList[3].sprite = SPRITE_NUM[numJ];
            }
            else if (viewCombo > 99)
            {
                m_numImageList[0].enabled = true;
                m_numImageList[1].enabled = true;
                m_numImageList[2].enabled = true;
                m_numImageList[3].enabled = false;
                m_numImageList[0].sprite = SPRITE_NUM[numI];
                m_numImageList[1].sprite = SPRITE_NUM[numT];
                m_numImageList[2].sprite = SPRITE_NUM[numH];
            }
            else if (viewCombo > 9)
            {
                m_numImageList[0].enabled = true;
                m_numImageList[1].enabled = true;
                m_numImageList[2].enabled = false;
                m_numImageList[3].enabled = false;
                m_numImageList[0].sprite = SPRITE_NUM[numI];
                m_numImageList[1].sprite = SPRITE_NUM[numT];
            }
            else
            {
                m_numImageList[0].enabled = true;
                m_numImageList[1].enabled = false;
                m_numImageList[2].enabled = false;
                m_numImageList[3].enabled = false;
                m_numImageList[0].sprite = SPRITE_NUM[numI];
            }
            // Restarts the animation from its first frame on every increase.
            m_numAnimator.Play("combo_num_00", 0, 0.0f);
        }
        else if (m_combo > GameSceneManager.COMBO_COUNT)
        {   //コンボ取られた
            // The shared count went down elsewhere. The display hides, but m_timer is left
            // running.
            m_combo = GameSceneManager.COMBO_COUNT;
            off();
            return;
        }


        // A zero timer means no live combo, so the gauge is not touched.
        if (m_timer <= 0f)
        {
            return;
        }

        // An event that is not flagged as non-stopping forces the timer to zero, which ends the
        // combo below. Otherwise the timer only counts down during play.
        if (GameSceneManager.EVENT && !GameSceneManager.EVENT_NONE_STOP)
        {
            m_timer = 0f;
        }
        else if (!GameSceneManager.checkGamePlay())
        {
            return;
        }

        m_playTimeKeep = GameSceneManager.PLAY_TIME;

        m_timer -= StTime.DELTA_TIME;
        // An extra penalty from elsewhere is applied once and then cleared.
        m_timer -= GameSceneManager.COMBO_TIME_DOWN;
        GameSceneManager.COMBO_TIME_DOWN = 0;

        // Clearing both counts means the next increase starts again from 1.
        if (m_timer <= 0)
        {
            m_timer = 0f;
            off();

            m_combo = 0;
            GameSceneManager.COMBO_COUNT = 0;
        }

        // The width scales with the time left, e.g. 2.67 of 5.34 seconds gives 138 of 276. Height
        // stays 37.
        m_gaugeSize.x = (m_timer / COMBO_TIME_MAX_NOW) * 276f;
        m_comboGaugeRT.sizeDelta = m_gaugeSize;
    }

    public void on()
    {
        m_baseObj.SetActive(true);
    }

    public void off()
    {
        m_baseObj.SetActive(false);
    }
}
