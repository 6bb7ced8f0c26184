using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the player HUD each frame: HP bar width, skill gauge fill, skill stock icons and the
/// revival, substitute and kiwami icon rows, easing displayed values toward the live ones one step
/// per frame.
/// </summary>
public class GamePlayerParamUI : MonoBehaviour
{
    //ゲージ
    [SerializeField] RectTransform m_hpGaugeRT;
    [SerializeField] RectTransform m_hpGaugeBaseRT;
    [SerializeField] RectTransform m_hpGaugeCoverRT;
    [SerializeField] List<Sprite> m_stockBaseSprite;
    [SerializeField] List<GameObject> m_gaugeStockList;
    [SerializeField] List<Image> m_gaugeStockBaseImageList;
    [SerializeField] RectTransform m_skillGaugeRT;
    [SerializeField] Animator m_skillGaugeEfAnimator;
    [SerializeField] GameObject m_skillGaugeMaxEfObj;

    [SerializeField] List<GameObject> m_revivalIconList;
    [SerializeField] List<GameObject> m_substituteIconList;
    [SerializeField] List<GameObject> m_kiwamiIconList;

    Vector2 m_hpGaugeSize = new Vector2(0f, 36f);
    /// <summary>
    /// Only a starting value; it is recomputed from the player's max HP once the player is found.
    /// </summary>
    float m_hpGaugeSizeMax = 244f;
    Vector2 m_skillGaugeSize = new Vector2(0f, 138f);

    /// <summary>
    /// Displayed HP, which moves 1 point per frame toward the player's real HP so the bar animates
    /// instead of jumping.
    /// </summary>
    float m_viewHp;
    float m_maxHp;
    /// <summary>
    /// Displayed skill value, in the same ×10 scale as the gauge values computed in execSkillGauge.
    /// </summary>
    float m_viewSkill;
    float m_maxSkill;
    int m_stock;
    int m_revivalCount;
    int m_substituteCount;
    int m_kiwamiAutoCount;
    /// <summary>
    /// Makes startupSkillGauge run its conversion only once.
    /// </summary>
    bool m_startupSkillGaugeFlag;

    CharacterBase m_player;


    void Start()
    {
        for (int i = 0; i < GameSceneManager.SKILL_STOCK_MAX; i++)
        {
            // Needs at least SKILL_STOCK_MAX entries in m_gaugeStockBaseImageList and at least one
            // in m_stockBaseSprite.
            m_gaugeStockBaseImageList[i].sprite = m_stockBaseSprite[0];
        }
    }

    void Update()
    {
        // The player is fetched lazily because it may not exist yet; until it does, nothing else
        // runs. The exec methods below read m_player without a null check, so they must stay after
        // this guard.
        if (m_player == null)
        {
            m_player = GameSceneManager.m_player;
            if (m_player == null)
            {
                return;
            }

            m_viewHp = m_player.getHpNow();
            m_maxHp = m_player.getHpMax();

            // Each HP above 40 widens the bar and its frames by 3 units. For example, max HP 50
            // gives diff 30, so the bar is 274, the base 286 and the cover 360. Max HP below 40
            // shrinks them.
            float diffHp = (m_maxHp - 40) * 3;
            m_hpGaugeSizeMax = 244f + diffHp;
            m_hpGaugeRT.sizeDelta = new Vector2(m_hpGaugeSizeMax, 36);
            m_hpGaugeBaseRT.sizeDelta = new Vector2(256f + diffHp, 36);
            m_hpGaugeCoverRT.sizeDelta = new Vector2(330f + diffHp, 65);
        }

        execHpGauge();
        execSkillGauge();
        execSkillCount();
    }

    //スキルゲージ
    public void execSkillGauge()
    {
        //プレイヤー生成後
        startupSkillGauge();

        float skillGaugeMax = (GameSceneManager.SKILL_GAUGE_MAX * 10);
        float skillGaugeNow = (GameSceneManager.SKILL_GAUGE * 10);

        // Once both the shared stock and the shown stock are full, the gauge is frozen and nothing
        // below runs.
        if (GameSceneManager.SKILL_STOCK >= GameSceneManager.SKILL_STOCK_MAX && m_stock >= GameSceneManager.SKILL_STOCK_MAX)
        {
            return;
        }

        // The shown stock moves only one step per frame toward SKILL_STOCK, toggling one icon each
        // time.
        if (m_stock != GameSceneManager.SKILL_STOCK)
        {
            if (m_stock > GameSceneManager.SKILL_STOCK)
            {   //減った場合
                m_gaugeStockList[m_stock - 1].gameObject.SetActive(false);
                m_stock--;

                m_skillGaugeEfAnimator.gameObject.SetActive(false);
                m_skillGaugeMaxEfObj.SetActive(false);
            }
            else if (m_stock < GameSceneManager.SKILL_STOCK)
            {
                m_gaugeStockList[m_stock].gameObject.SetActive(true);
                m_stock++;
                if (m_stock >= GameSceneManager.SKILL_STOCK_MAX)
                {
                    // Reaching full stock skips the rest of this frame's gauge update.
                    return;
                }
            }
        }

        // A full displayed gauge becomes one stock.
        if (m_viewSkill >= skillGaugeMax)
        {
            //スキルストック追加
            GameSceneManager.SKILL_STOCK++;
            if (GameSceneManager.SKILL_STOCK >= GameSceneManager.SKILL_STOCK_MAX)
            {
                // At full stock the gauge is emptied. Otherwise only one gauge's worth is
                // subtracted, keeping any overflow: with SKILL_GAUGE_MAX 10, a gauge of 13 becomes
                // 3, and m_viewSkill then climbs again from 0 toward 30.
                GameSceneManager.SKILL_GAUGE = 0;
                m_viewSkill = 0;

                m_skillGaugeEfAnimator.gameObject.SetActive(true);
                m_skillGaugeEfAnimator.Play("skill_gauge_00", 0, 0.0f);
                m_skillGaugeMaxEfObj.SetActive(true);
            }
            else
            {
                GameSceneManager.SKILL_GAUGE -= GameSceneManager.SKILL_GAUGE_MAX;

                m_viewSkill = 0;

                m_skillGaugeEfAnimator.gameObject.SetActive(true);
                m_skillGaugeEfAnimator.Play("skill_gauge_00", 0, 0.0f);
                StSoundManager.playSe(31); //SE
            }
        }

        if (m_viewSkill < skillGaugeNow)
        {
            m_viewSkill += 1;
        }

        // The sized element shrinks as the gauge fills, from 584 at empty to 0 at full. For
        // example, a view of 50 out of 100 gives 584 - 292 = 292.
        float viewPer = (584 * (m_viewSkill / skillGaugeMax));
        m_skillGaugeSize.x = 584 - viewPer;
        m_skillGaugeRT.sizeDelta = m_skillGaugeSize;
    }

    public void execHpGauge()
    {
        float nowHp = m_player.getHpNow();

        // The width is taken before this frame's step, so the bar trails m_viewHp by one frame.
        float viewPer = m_hpGaugeSizeMax * (m_viewHp / m_maxHp);
        if (m_viewHp > nowHp)
        {
            // The displayed HP steps by 1 and is clamped to the range 0 to m_maxHp.
            m_viewHp--;
            if (m_viewHp < 0)
            {
                m_viewHp = 0;
            }
        }
        else if (m_viewHp < nowHp)
        {
            m_viewHp += 1;
            if (m_viewHp > m_maxHp)
            {
                m_viewHp = m_maxHp;
            }
        }

        m_hpGaugeSize.x = viewPer;
        m_hpGaugeRT.sizeDelta = m_hpGaugeSize;
    }

    public void execSkillCount()
    {
        int revivalCount = m_player.getRevivalCount();
        int substituteCount = m_player.getSubstituteCount();
        int kiwamiAutoCount = m_player.getKiwamiAutoCount();

        // Icons are rebuilt only when a count changes. Icon i is shown when the count is greater
        // than i, so a count of 2 shows the first two icons and hides the rest.
        if (m_revivalCount != revivalCount)
        {
            m_revivalCount = revivalCount;
            for (int i = 0; i < m_revivalIconList.Count; i++)
            {
                if (m_revivalCount > i)
                    m_revivalIconList[i].SetActive(true);
                else
                    m_revivalIconList[i].SetActive(false);
            }
        }

        if (m_substituteCount != substituteCount)
        {
            m_substituteCount = substituteCount;
            for (int i = 0; i < m_substituteIconList.Count; i++)
            {
                if (m_substituteCount > i)
                    m_substituteIconList[i].SetActive(true);
                else
                    m_substituteIconList[i].SetActive(false);
            }
        }

        if (m_kiwamiAutoCount != kiwamiAutoCount)
        {
            m_kiwamiAutoCount = kiwamiAutoCount;
            for (int i = 0; i < m_kiwamiIconList.Count; i++)
            {
                if (m_kiwamiAutoCount > i)
                    m_kiwamiIconList[i].SetActive(true);
                else
                    m_kiwamiIconList[i].SetActive(false);
            }
        }
    }

    public void startupSkillGauge()
    {
        if (m_startupSkillGaugeFlag)
        {
            return;
        }
        m_startupSkillGaugeFlag = true;

        // Integer division splits the carried-over gauge into whole stocks and a remainder. A
        // gauge of 25 with a max of 10 gives 2 stocks and leaves 5 in the gauge.
        GameSceneManager.SKILL_STOCK = GameSceneManager.SKILL_GAUGE / GameSceneManager.SKILL_GAUGE_MAX;
        m_stock = GameSceneManager.SKILL_STOCK;

        GameSceneManager.SKILL_GAUGE -= (m_stock * GameSceneManager.SKILL_GAUGE_MAX);

        for (int i = 0; i < m_stock; i++)
        {
            m_gaugeStockList[i].gameObject.SetActive(true);
        }

        // If the startup stock is already full, the max effect is shown at once, since the
        // per-frame path returns early in that state.
        if (GameSceneManager.SKILL_STOCK >= GameSceneManager.SKILL_STOCK_MAX)
        {
            m_skillGaugeMaxEfObj.SetActive(true);
        }
    }
}
