/*
 * Plays a summon cut-in. cutInStart shows character sprites chosen by GameSceneManager.SKILL_INDEX
 * and restarts the cut-in animation, and Update steps the animators by hand. Once each visible
 * animation has ended, cutInEnd hides the object and plays one of that skill's voices. finishCutIn
 * adds a knockout animation and sets m_finishEffectFlag, so the next cutInEnd plays no voice.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SummonCutIn : MonoBehaviour {
    [SerializeField]  private List<Image> m_characterImage;
    [SerializeField]  private List<Sprite> m_bsList;
    [SerializeField]  private Animator m_animatorCI;
    [SerializeField]  private Animator m_animatorKO;
    //-----
    private int[] m_voiceList = {101,102,103, 201,202,203, 
                                  601,602,603, 301,302,303,
                                  401,402,403, 701,702,703,
                                  801,802,803, 901,902,903,
                                  1001,1002,1003, 501,502,503};
    //-----
    private bool m_finishEffectFlag;
    //------------------------------------------------

	// Use this for initialization
	void Start () {
        // Start registers this object and then deactivates it, so it stays hidden and its Update
        // does not run until cutInStart or finishCutIn activates it.
        GameSceneManager.m_cutInManager = this;
        //-----
        m_animatorCI.enabled = false;
        // With both animators disabled, they advance only through the manual Animator.Update calls
        // in Update, at the step StTime.FIXED_TIME.
        m_animatorKO.enabled = false;
        //-----
        this.gameObject.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {
        if(m_animatorCI.gameObject.activeSelf == true){
            m_animatorCI.Update(StTime.FIXED_TIME);
        }
        //-----
        if(m_animatorKO.gameObject.activeSelf == true){
            m_animatorKO.Update(StTime.FIXED_TIME);
        }
        //-----
        if(checkAnimEndCutIn()==true
           && checkAnimEndKnockOut()==true){
            // Both checks count an inactive animator object as finished, so a plain cut-in ends as
            // soon as the cut-in clip alone reaches normalized time 1.
            cutInEnd();
        }

    }
    //------------------------------------------------
    public void cutInStart(int id){
        int index = GameSceneManager.SKILL_INDEX * 3;
        //-----
        if(GameSceneManager.SKILL_INDEX == 2){
            m_characterImage[0].enabled = false;
            //-----
            m_characterImage[1].enabled = true;
            // Skill index 2 shows two images, its own sprite in slot 1 and sprite 9 in slot 2;
            // every other index shows only its own sprite in slot 0.
            m_characterImage[1].sprite = m_bsList[GameSceneManager.SKILL_INDEX];
            //-----
            m_characterImage[2].enabled = true;
            m_characterImage[2].sprite = m_bsList[9];
        } else {
            m_characterImage[0].enabled = true;
            //-----
            m_characterImage[1].enabled = false;
            //-----
            m_characterImage[2].enabled = false;
            //-----
            m_characterImage[0].sprite = m_bsList[GameSceneManager.SKILL_INDEX];
        }
        //-----
        this.gameObject.SetActive(true);
        m_animatorCI.Play("summon_cutin00",0,0.0f);
        m_animatorCI.Update(0.0f);
        m_finishEffectFlag = false;
    }
    //-----
    public void cutInEnd(){
        this.gameObject.SetActive(false);
        //-----
        if(m_finishEffectFlag == true){
            m_animatorKO.gameObject.SetActive(false);
            return;
        }
        //-----
        int index = GameSceneManager.SKILL_INDEX * 3;
        //-----
        if(GameSceneManager.SKILL_INDEX == 2){
            if(Random.Range(0,2) == 0){
                // Each skill owns three consecutive voice entries starting at SKILL_INDEX * 3, and
                // Random.Range(0,3) returns 0 to 2; for SKILL_INDEX 1 that picks entries 3 to 5.
                GameSceneManager.playVoice(m_voiceList[index + Random.Range(0,3)]);
            } else {
                // Index 2 picks, with even odds, either its own group (entries 6 to 8) or the last
                // group (entries 27 to 29).
                GameSceneManager.playVoice(m_voiceList[3*9 + Random.Range(0,3)]);
            }
        } else {
            GameSceneManager.playVoice(m_voiceList[index + Random.Range(0,3)]);
        }
    }
    //-----
    public bool checkAnimEndCutIn(){
        if(m_animatorCI.gameObject.activeSelf == false){
            return true;
        }
        //-----
        if(m_animatorCI.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f){
            return true;
        }
        return false;
    }
    //-----
    public bool checkAnimEndKnockOut(){
        if(m_animatorKO.gameObject.activeSelf == false){
            return true;
        }
        //-----
        if(m_animatorKO.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f){
            return true;
        }
        return false;
    }
    //-----
    public void finishCutIn(){
        m_finishEffectFlag = true;
        //-----
        GameSceneManager.playSe(66);
        GameSceneManager.playVoice(17);
        //-----
        m_characterImage[0].enabled = true;
        m_characterImage[1].enabled = false;
        m_characterImage[2].enabled = false;
        //-----
        m_characterImage[0].sprite = m_bsList[10];
        //-----
        this.gameObject.SetActive(true);
        m_animatorCI.Play("summon_cutin00",0,0.0f);
        m_animatorCI.Update(0.0f);
        // Unlike cutInStart, this also activates and restarts the knockout animator, so Update
        // waits for both clips to end before calling cutInEnd.
        m_animatorKO.gameObject.SetActive(true);
        m_animatorKO.Play("knockout",0,0.0f);
        m_animatorKO.Update(0.0f);
        //-----
        GameSceneManager.FINISH_TIME_STOP = true;
        StTime.startSlow(0.05f,3.0f);
    }
}
