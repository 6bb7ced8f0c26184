/*
 * Shows the player's unlocked summon skills on a ring of five icons and lets ZL/ZR rotate the
 * current choice. Start collects every skill with a saved level above 0 and publishes the first
 * one to GameSceneManager.SKILL_INDEX and SKILL_LV. If none are unlocked, it hides the parent
 * instead. Update runs a small phase machine: an input plays a rotation animation and blocks
 * summoning. When the animation ends, update shifts the selection by one step and summoning is
 * allowed again. The Animator is advanced by hand with the game's delta time.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActionUISkillRing : MonoBehaviour
{
    [SerializeField]
    private List<ActionUISkillIcon> m_skillIconList;
    [SerializeField]
    private List<Sprite> m_iconAll;
    [SerializeField]
    private GameObject m_arrowObj;

    /// <summary>
    /// Position of the selected skill within m_summonIDList; m_summonIconMax is that list's length.
    /// </summary>
    private int m_index;
    private int m_summonIconMax;
    private Animator m_animator;

    /// <summary>
    /// Parallel lists: entry k of each describes the same unlocked skill (ring id and level).
    /// </summary>
    private List<int> m_summonIDList = new List<int>();
    private List<int> m_summonLvList = new List<int>();

    /// <summary>
    /// 0 waits for input; 1 plays the backward rotation; 2 plays the forward rotation.
    /// </summary>
    private int m_phase;

    // Start is called before the first frame update
    void Start()
    {
        int lv = 0;
        for (int i = 0; i < 9; ++i)
        {
            // Saved skill ids 42 to 50 map to ring ids 0 to 8, which also index m_iconAll; a level
            // of 0 means the skill is not unlocked.
            lv = LocalSaveManager.getSkillLv(42 + i);
            if (0 < lv)
            {
                m_summonIDList.Add(i);
                m_summonLvList.Add(lv);
            }
        }
        m_summonIconMax = m_summonIDList.Count;

        m_animator = GetComponent<Animator>();
        for (int i = 0; i < m_skillIconList.Count; ++i) m_skillIconList[i].setup();

        // update(0) needs at least one entry, because it indexes the lists and takes a modulo by
        // their count.
        if (0 < m_summonIDList.Count)
        {
            GameSceneManager.SKILL_INDEX = m_summonIDList[0];
            GameSceneManager.SKILL_LV = m_summonLvList[0];
            update(0);
        }
        else
        {
            GameSceneManager.SKILL_INDEX = -1;
            transform.parent.gameObject.SetActive(false);
        }

        // With a single skill only the centre icon stays visible, and Update never starts a
        // rotation.
        if (m_summonIconMax <= 1)
        {
            m_skillIconList[1].gameObject.SetActive(false);
            m_skillIconList[2].gameObject.SetActive(false);
            m_skillIconList[3].gameObject.SetActive(false);
            m_skillIconList[4].gameObject.SetActive(false);
            m_arrowObj.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!GameSceneManager.checkGamePlay()) return;
        switch (m_phase)
        {
            case 0:
                if (m_summonIconMax <= 1) { break; }
                // ZL and ZR are ignored while there is no player or while it is in a summon
                // motion.
                if (Talvenor.StPadController.getRepeat(Talvenor.StPadController.KEY_CUSTOM.ZL))
                {
                    if (GameSceneManager.m_player != null)
                    {
                        if (GameSceneManager.m_player.checkSummonMotion() == false)
                        {
                            m_animator.Play("SkillRing_01", 0, 0.0f);
                            m_phase = 1;
                            // Summoning stays blocked from here until the rotation animation ends
                            // and the phase returns to 0.
                            GameSceneManager.SUMMON_POSSIBLE = false;
                            StSoundManager.playSe(5);
                        }
                    }
                }
                else if (Talvenor.StPadController.getRepeat(Talvenor.StPadController.KEY_CUSTOM.ZR))
                {
                    if (GameSceneManager.m_player != null)
                    {
                        if (GameSceneManager.m_player.checkSummonMotion() == false)
                        {
                            m_animator.Play("SkillRing_02", 0, 0.0f);
                            m_phase = 2;
                            GameSceneManager.SUMMON_POSSIBLE = false;
                            StSoundManager.playSe(5);
                        }
                    }
                }
                break;

            case 1:
                if (checkAnimEnd() == true)
                {
                    // The selection moves only after the animation has finished, so the icons swap
                    // to match the ring's rest pose, SkillRing_00.
                    update(-1);
                    m_animator.Play("SkillRing_00", 0, 0.0f);
                    m_phase = 0;
                    GameSceneManager.SUMMON_POSSIBLE = true;
                }
                break;

            case 2:
                if (checkAnimEnd() == true)
                {
                    update(1);
                    m_animator.Play("SkillRing_00", 0, 0.0f);
                    m_phase = 0;
                    GameSceneManager.SUMMON_POSSIBLE = true;
                }
                break;
        }

        // Advances the Animator by StTime.DELTA_TIME, so rotation timing follows the game clock.
        m_animator.Update(StTime.DELTA_TIME);
        for (int i = 0; i < m_skillIconList.Count; ++i) m_skillIconList[i].update();
    }


    public void update(int add)
    {
        m_index += add;
        // Wrapping handles one step at a time: with 4 skills, index 3 plus 1 becomes 0, and 0
        // minus 1 becomes 3.
        if (m_summonIconMax <= m_index)
        {
            m_index = 0;
        }
        else if (m_index < 0)
        {
            m_index = m_summonIconMax - 1;
        }

        {
            int index = m_index;
            // Icons 0 to 2 show the selected skill and the next two. With 4 skills and m_index 3,
            // they show entries 3, 0 and 1.
            for (int i = 0; i < 3; ++i)
            {
                m_skillIconList[i].setId(m_summonIDList[index]);
                m_skillIconList[i].setSprite(m_iconAll[m_summonIDList[index]]);
                index = (index + 1) % m_summonIconMax;
            }
        }
        {
            int index = m_index;
            for (int i = 3; i < 5; ++i)
            {
                // Icons 3 and 4 show the previous two skills. With 4 skills and m_index 0, they
                // get entries 3 and 2.
                index = (index + m_summonIconMax -1) % m_summonIconMax;
                m_skillIconList[i].setId(m_summonIDList[index]);
                m_skillIconList[i].setSprite(m_iconAll[m_summonIDList[index]]);
            }
        }
        GameSceneManager.SKILL_INDEX = m_summonIDList[m_index];
        GameSceneManager.SKILL_LV = m_summonLvList[m_index];
    }

    public bool checkAnimEnd()
    {
        // True once layer 0's current state has played through at least once (normalized time of 1
        // or more).
        if (1.0f <= m_animator.GetCurrentAnimatorStateInfo(0).normalizedTime) { return true; }
        return false;
    }
}
