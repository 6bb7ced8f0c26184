/*
 * Runs scripted talk scenes, one list of commands at a time, and moves the scene's characters.
 * Update stores the frame time, moves characters with charaAction, then calls execEvent. execEvent
 * first checks a chain of waits: pause, outside delay, player state, landing, fade, window
 * animation, text still showing, button press, announce, timer and character moves. When none of
 * them holds, it runs commands from m_eventIndex until one command stops the loop. Commands open
 * and close the window, show text and stand images, play sound, set up the camera and battle
 * state, and queue character moves. Outside code starts a scene with eventStart, registers
 * characters, and releases order waits through eventNextOrder.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Stand images in m_bsList, name sprites in m_nameSpriteList and background prefabs in
/// m_bgPrefabList are picked by index from event data, so each list must cover every index a scene
/// uses.
/// </summary>
public class TalkWindow : MonoBehaviour {
    [SerializeField]  protected Talvenor.StAnimatorController m_windowAnim;
    [SerializeField]  protected TalkText m_talkText;
    [SerializeField]  protected GameObject m_talkWaitCursor;
    //-----
    [SerializeField]  protected List<Image> m_bsList;
    //-----
    [SerializeField]  protected GameObject m_nameBase;
    [SerializeField]  protected Text m_nameText;                    //現状は立ち絵に名前が表示されている
    [SerializeField]  protected Image m_nameImage;
    [SerializeField]  protected List<Sprite> m_nameSpriteList;
    //-----
    [SerializeField]  protected GameObject m_bgObj;
    [SerializeField]  protected Image m_bgImage;
    [SerializeField]  protected List<GameObject> m_bgPrefabList;
    //-----
    [SerializeField]  protected GameObject m_eventWallPrefab;
    //-----
    public EventTalk m_testEvent;
    //-----
    protected Vector3 m_position = new Vector3();
    protected Vector2 m_sizeDelta = new Vector2();
    protected float m_speedIn = 500.0f;
    //-----
    protected Vector3 m_winEndPosition = new Vector3();
    protected float m_speedOpen = 1200.0f;
    //-----
    protected float m_deltatime;
    //-----
    protected int m_phase;
    protected int m_phaseWindow;
    //-----
    protected Talvenor.StAnimatorController m_announceAC;
    //-----
    protected int m_eventIndex;
    protected bool m_eventEnd = true;
    protected EventTalk m_event;
    protected bool m_eventBreak;
    protected bool m_eventPressTrigger;
    //-----
    protected bool m_eventWaitOrder;
    protected int m_eventWaitOrderCounter = 1;
    //-----
    protected List<CharacterBase> m_eventCharaList = new List<CharacterBase>();
    //-----
    protected bool m_eventWaitCharaAct;
    protected bool m_eventWaitCharaLanding;
    //----
    protected bool m_eventStartAnnounce;
    //------------------------------------------------
    protected bool m_eventActionActive;
    protected List<ActionEvent> m_eventActList = new List<ActionEvent>();
    /// <summary>
    /// Queued character move. MOVEX and MOVEY are starting states: on its first charaAction pass
    /// the move becomes a fixed direction (R/L or U/D), which it keeps until the character reaches
    /// the target.
    /// </summary>
    protected class ActionEvent {
        public enum EVENT { MOVEX,MOVE_R,MOVE_L,MOVEY,MOVE_U,MOVE_D }
        //-----
        public EVENT m_event;
        /// <summary>
        /// Index into m_eventCharaList, so it depends on the order in which characters were
        /// registered.
        /// </summary>
        public int m_charaID;
        /// <summary>
        /// Only the axis that matches the move is set. It is an offset from the camera's event
        /// center, not a world position.
        /// </summary>
        public Vector3 m_moveAim = new Vector3();
        /// <summary>
        /// Distance added each frame while the move runs. charaAction does not scale it by frame
        /// time.
        /// </summary>
        public float m_moveSpeed;
    }
    //-----
    protected List<BsEvent> m_eventBsList = new List<BsEvent>();
    /// <summary>
    /// Queued alpha fade for one stand image, stepped by bsEvent.
    /// </summary>
    protected class BsEvent {
        public enum EVENT { FADE_IN, FADE_OUT }
        //-----
        public EVENT m_event;
        //-----
        public int m_bsID;
        /// <summary>
        /// Alpha change per bsEvent call. For example, 0.1 takes an image from alpha 0 to 1 in ten
        /// calls.
        /// </summary>
        public float m_fadeSpeed;
    }
    //------------------------------------------------
    protected float m_eventTime;
    /// <summary>
    /// When m_eventTime is at or above zero, execEvent counts it down and runs no commands. It
    /// starts at 0, so the first frame of a scene only pushes it below zero.
    /// </summary>
    protected float m_eventTimeCount;
    /// <summary>
    /// Delay that outside code sets with setWaitTimeOutside. It is counted down before the
    /// player-state check and every later wait.
    /// </summary>
    protected float m_eventOutsideWaitTime;
    //-----
    protected StageEventWall m_eventWall;
    //------------------------------------------------
    // Use this for initialization
    void Start () {
        // The window stays hidden until a WINDOW_IN command calls windowOpen.
        m_windowAnim.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update () {
        // Stored once per frame, so charaAction, execEvent and the countdowns all use the same
        // step.
        m_deltatime = StTime.DELTA_TIME;
        //-----
        if(Talvenor.StPadController.getTrigger(Talvenor.StPadController.KEY.PLUS) == true){
        }
        //-----
        charaAction();
        //-----
        execEvent();
    }
    //-----
    public bool checkEventEnd(){
        return m_eventEnd;
    }
    //-----
    public void setWaitTimeOutside(float time){
        // execEvent subtracts frame time from this until it reaches zero or below. Commands resume
        // the frame after that.
        m_eventOutsideWaitTime = time;
    }
    //------------------------------------------------
    public void windowOpen(){
        // Text is reset before the window shows, so no earlier line appears during the open
        // animation.
        m_talkText.initText();
        //-----
        m_windowAnim.gameObject.SetActive(true);
        m_windowAnim.play("TalkWindow_Open",0,0.0f);
        // The name plate stays hidden until a TALK_ID line sets a name.
        m_nameBase.SetActive(false);
        //-----
        StSoundManager.playSe(9);
    }
    //-----
    public void windowClose(){
        // The close animation plays on the still-active window. isActiveWindow reports true until
        // it ends, so execEvent holds the next command until then.
        m_windowAnim.play("TalkWindow_Close",0,0.0f);
        m_talkText.gameObject.SetActive(false);
        m_nameBase.SetActive(false);
        //-----
        for(int a=0;a<m_bsList.Count;a++){
            // Stand images are hidden at once and are not faded out.
            m_bsList[a].gameObject.SetActive(false);
        }
        //-----
        m_phaseWindow = 0;
        //-----
        StSoundManager.playSe(9);
    }
    //-----
    public void windowEnd(){
        m_windowAnim.gameObject.SetActive(false);
        m_talkText.gameObject.SetActive(false);
        //-----
        for(int a=0;a<m_bsList.Count;a++){
            m_bsList[a].gameObject.SetActive(false);
        }
    }
    //-----
    public void windowHide(bool flag){
        // A true flag hides the window, text and stand images; false shows them again. No
        // animation plays.
        bool mode = !flag;
        m_windowAnim.gameObject.SetActive(mode);
        m_talkText.gameObject.SetActive(mode);
        //-----
        for(int a=0;a<m_bsList.Count;a++){
            m_bsList[a].gameObject.SetActive(mode);
        }
    }
    //-----
    public bool isActiveWindow(){
        // Reports true only while the window is active and its layer-0 animation has not ended.
        // execEvent uses this to hold commands during open and close animations.
        if(m_windowAnim.gameObject.activeInHierarchy == false){
            return false;
        }
        if(m_windowAnim.checkAnimEnd(0) == true){
            return false;
        }
        return true;
    }
    //-----
    public void execTalkWaitCursor(){
        // The cursor shows only while a line waits for a press and its text has finished. It hides
        // while text is still showing and whenever no press is awaited. activeSelf is checked
        // first, so SetActive is called only when the state changes.
        if(m_eventPressTrigger == true){
            if(m_talkText.isActive() == false){
                if(m_talkWaitCursor.gameObject.activeSelf == false){
                    m_talkWaitCursor.SetActive(true);
                }
            } else {
                if(m_talkWaitCursor.gameObject.activeSelf == true){
                    m_talkWaitCursor.SetActive(false);
                }
            }
        } else {
            if(m_talkWaitCursor.gameObject.activeSelf == true){
                m_talkWaitCursor.SetActive(false);
            }
        }
    }
    //-----
    public string[] eventOrderStr(EventTalkData data){
        // Splits on every comma and keeps empty pieces. For example, "a,,b" gives three entries.
        return data.m_text.Split(',');
    }
    //------------------------------------------------
    public void eventStart(EventTalk e){
        // Only the scene, end flag and index are reset. Wait flags, timers, the order counter and
        // queued moves keep their old values.
        m_event = e;
        m_eventEnd = false;
        m_eventIndex = 0;
    }
    //-----
    public void eventEnd(){
        // Unlike the END command, this also clears m_event.
        m_event = null;
        m_eventEnd = true;
        windowEnd();
    }
    //-----
    public virtual void execEvent(){
        // The checks below run in a fixed order, and each one returns early. A later wait starts
        // counting only after every earlier one has cleared.
        if(m_eventEnd == true){
            return;
        }
        if(m_event == null){
            return;
        }
        if(GameSceneManager.checkPause() == true){
            return;
        }
        // The cursor is updated before the order wait, so it stays correct while a battle or
        // outside order holds the scene.
        execTalkWaitCursor();
        // Set by WAIT_ORDER and BATTLE_START, and cleared only by eventNextOrder.
        if(m_eventWaitOrder == true){
            return;
        }
        //-----
        if(m_eventOutsideWaitTime > 0.0f){
            m_eventOutsideWaitTime -= m_deltatime;
            return;
        }
        //-----
        if(GameSceneManager.m_player != null){
            if(GameSceneManager.EVENT_NONE_STOP == false){
                if(GameSceneManager.m_player.checkProgressEventState() == false){
                    return;
                }
            }
        }
        //-----
        if(m_eventWaitCharaLanding == true){
            // Set by WAIT_LANDING. Commands resume on the frame after the player is on the ground.
            if(GameSceneManager.m_player.isGround() == true){
                m_eventWaitCharaLanding = false;
            }
            return;
        }
        //-----
        if(CommonSystem.isFadeActive() == true){
            // Fade commands stop the loop, so the next commands wait here until the fade finishes.
            return;
        }
        //-----
        if(isActiveWindow() == true){
            return;
        }
        //-----
        if(m_talkText.isActive() == true){
            // Waits for the current line of text to finish before the button check below.
            return;
        }
        //-----
        if(m_eventPressTrigger == true){
            // Pressing A once, or holding B, clears the wait. Holding B moves through each line as
            // soon as its text has finished.
            if(Talvenor.StPadController.getTrigger(Talvenor.StPadController.KEY.A) == true
               || Talvenor.StPadController.getHold(Talvenor.StPadController.KEY.B) == true){
                m_eventPressTrigger = false;
                StSoundManager.playSe(10);
            }
            return;
        }
        //------------------------------------------------
        if(m_eventStartAnnounce == true){
            if(GameSceneManager.m_uiManager.checkEndAnnounceStart() == true){
                m_eventStartAnnounce = false;
            }
            return;
        }
        //------------------------------------------------
        if(m_eventTime >=0.0f){
            // Example: WAIT with 1.5 stores 1.5. Each frame subtracts the frame time, and commands
            // resume on the frame after the value drops below zero.
            m_eventTime -= m_deltatime;
            return;
        }
        //------------------------------------------------
        if(m_eventWaitCharaAct == true){
            if(checkCharaActionEvent() == true){
                return;
            }
            //-----
            m_eventWaitCharaAct = false;
        }
        //------------------------------------------------
        EventTalkData data = null;
        while(m_eventBreak == false){
            // If the list runs out with no END, m_eventEnd stays false. The waits are still
            // checked each frame, but no command runs.
            if(m_event.data.Count > m_eventIndex){
                data = m_event.data[m_eventIndex];
                //-----
                switch(data.m_command){
                    // The index below is advanced after every command, including one that stops
                    // the loop, so the next frame starts with the following command.
                    case EventTalkData.COMMAND.NONE:
                        break;
                    // Stops the scene but leaves m_event set, unlike eventEnd.
                    case EventTalkData.COMMAND.END:
                        windowEnd();
                        m_eventBreak = true;
                        m_eventEnd = true;
                        break;
                    //-----
                    case EventTalkData.COMMAND.FADE_IN:
                        // m_valueF_1 is passed to the fade unchanged. The loop stops here, and the
                        // fade check above holds later commands until the fade ends.
                        CommonSystem.fadeStart(FadeSystem.FADE.IN,data.m_valueF_1);
                        m_eventBreak = true;
                        break;
                    case EventTalkData.COMMAND.FADE_OUT:
                        CommonSystem.fadeStart(FadeSystem.FADE.OUT,data.m_valueF_1);
                        m_eventBreak = true;
                        break;
                    case EventTalkData.COMMAND.WHITE_IN:
                        CommonSystem.fadeStart(FadeSystem.FADE.WHITE_IN,data.m_valueF_1);
                        m_eventBreak = true;
                        break;
                    case EventTalkData.COMMAND.WHITE_OUT:
                        CommonSystem.fadeStart(FadeSystem.FADE.WHITE_OUT,data.m_valueF_1);
                        m_eventBreak = true;
                        break;
                    //------------------------------------------------
                    case EventTalkData.COMMAND.WINDOW_IN:
                        // The loop stops so that isActiveWindow can hold the next command during
                        // the open animation.
                        windowOpen();
                        //-----
                        m_eventBreak = true;
                        break;
                    case EventTalkData.COMMAND.WINDOW_OUT:
                        windowClose();
                        //-----
                        m_eventBreak = true;
                        break;
                    // m_valueI_1 of 0 shows the window and any other value hides it. The loop goes
                    // on.
                    case EventTalkData.COMMAND.WINDOW_HIDE:
                        //-----
                        if(data.m_valueI_1 == 0){
                            windowHide(false);
                        } else {
                            windowHide(true);
                        }
                        break;
                    //------------------------------------------------
                    case EventTalkData.COMMAND.PLAY_BGM:
                        StSoundManager.playBgm(data.m_valueI_1,true);
                        break;
                    case EventTalkData.COMMAND.PLAY_SE:
                        StSoundManager.playSe(data.m_valueI_1);
                        break;
                    case EventTalkData.COMMAND.PLAY_VOICE:
                        StSoundManager.playVoiceStop(data.m_valueI_1);
                        break;
                    //-----
                    case EventTalkData.COMMAND.STOP_BGM:
                        break;
                    case EventTalkData.COMMAND.STOP_SE:
                        break;
                    case EventTalkData.COMMAND.STOP_VOICE:
                        break;
                    //------------------------------------------------
                    case EventTalkData.COMMAND.BG_SET:
                        // A negative id hides the background object. Zero or more shows it and
                        // swaps in that prefab.
                        if(data.m_valueI_1 >= 0){
                            m_bgObj.SetActive(true);
                            //-----
                            setBgObject(data.m_valueI_1);
                        } else {
                            m_bgObj.SetActive(false);
                        }
                        break;
                    //------------------------------------------------
                    case EventTalkData.COMMAND.ANNOUNCE_SSTART:
                        // The announce wait flag is set together with the UI call, so the next
                        // frame waits for it to end.
                        GameSceneManager.m_uiManager.playAnnounceStart();
                        //-----
                        m_eventStartAnnounce = true;
                        m_eventBreak = true;
                        break;
                    //------------------------------------------------
                    case EventTalkData.COMMAND.BREAK:
                        m_eventBreak = true;
                        break;
                    // Stops the loop here; the timer check near the top then does the waiting.
                    case EventTalkData.COMMAND.WAIT:
                        m_eventTime = data.m_valueF_1;
                        //-----
                        m_eventBreak = true;
                        break;
                    // The scene then waits for eventNextOrder calls. BATTLE_SET_ORDER_COUNT sets
                    // how many calls are needed.
                    case EventTalkData.COMMAND.WAIT_ORDER:
                        m_eventWaitOrder = true;
                        //-----
                        m_eventBreak = true;
                        break;
                    // The landing check near the top releases this.
                    case EventTalkData.COMMAND.WAIT_LANDING:
                        m_eventWaitCharaLanding = true;
                        //-----
                        m_eventBreak = true;
                        break;
                    //-----
                    case EventTalkData.COMMAND.CAMERA_FIX:
                        // A new wall is created each time. m_eventWall keeps only the latest one,
                        // so a second CAMERA_FIX before CAMERA_NORMAL leaves the earlier wall in
                        // the scene.
                        GameObject wall = Instantiate(m_eventWallPrefab);
                        m_eventWall = wall.GetComponent<StageEventWall>();
                        // Example: F1=10, F2=30, F3=2, F4=1 gives setup(center, 10, 30, 6.5) and
                        // eventArea(true, 15, 2, 25, 1). The wall gets F3+4.5, and the camera area
                        // moves F1 up by 5 and F2 down by 5.
                        m_eventWall.setup(GameSceneManager.m_cameraShake.getEventCenter(),data.m_valueF_1,data.m_valueF_2, data.m_valueF_3 + 4.5f);
                        //-----
                        GameSceneManager.m_cameraShake.eventArea(true,data.m_valueF_1+5.0f,data.m_valueF_3,data.m_valueF_2 - 5.0f,data.m_valueF_4);
                        break;
                    // Removes the wall, if one is set, and turns the camera event area off.
                    case EventTalkData.COMMAND.CAMERA_NORMAL:
                        if(m_eventWall != null){
                            Destroy(m_eventWall.gameObject);
                        }
                        //-----
                        GameSceneManager.m_cameraShake.eventArea(false,0.0f,0.0f,0.0f,0.0f);
                        break;
                    // Does the same as CAMERA_NORMAL, then also calls fixKeep(true) on the camera.
                    case EventTalkData.COMMAND.CAMERA_TALK:
                        if(m_eventWall != null){
                            Destroy(m_eventWall.gameObject);
                        }
                        //-----
                        GameSceneManager.m_cameraShake.eventArea(false,0.0f,0.0f,0.0f,0.0f);
                        //-----
                        GameSceneManager.m_cameraShake.fixKeep(true);
                        break;
                    // Passes F1 and F2 to the camera as one Vector2.
                    case EventTalkData.COMMAND.CAMERA_EVENT_SETUP:
                        GameSceneManager.m_cameraShake.fixV2(true,new Vector2(data.m_valueF_1,data.m_valueF_2));
                        break;
                    //-----
                    case EventTalkData.COMMAND.BATTLE_START:
                        // Clears the camera fix and the EVENT flag, and takes registered
                        // characters out of event mode. The scene then waits for eventNextOrder,
                        // the same as WAIT_ORDER.
                        GameSceneManager.m_cameraShake.fix(false,new Vector3());
                        GameSceneManager.EVENT = false;
                        GameSceneManager.FINISH_TIME_STOP = false;
                        //-----
                        for(int a=0;a<m_eventCharaList.Count;a++){
                            m_eventCharaList[a].shiftEvent(false);
                        }
                        //-----
                        m_eventWaitOrder = true;
                        //-----
                        m_eventBreak = true;
                        break;
                    //-----
                    case EventTalkData.COMMAND.BATTLE_END:
                        // Sets EVENT again and puts registered characters back into event mode.
                        // The loop goes on with the next command.
                        GameSceneManager.EVENT = true;
                        for(int a=0;a<m_eventCharaList.Count;a++){
                            m_eventCharaList[a].shiftEvent(true);
                        }
                        break;
                    //-----
                    case EventTalkData.COMMAND.BATTLE_SET_ORDER_COUNT:
                        // The number of eventNextOrder calls the next order wait needs. After it
                        // is released, eventNextOrder sets the counter back to 1.
                        m_eventWaitOrderCounter = data.m_valueI_1;
                        break;
                    //-----
                    case EventTalkData.COMMAND.STAGE_GIMMICK:
                        // Looks the object up by name each time. If it is missing, the command
                        // only stops the loop.
                        GameObject gimObj = GameObject.Find("GimmickController");
                        if(gimObj != null){
                            StageGimmickController gimCon = gimObj.GetComponent<StageGimmickController>();
                            gimCon.control(data.m_valueI_1);
                        }
                        //-----
                        m_eventBreak = true;
                        break;
                    //------------------------------------------------
                    case EventTalkData.COMMAND.TALK:
                        // Shows the raw text from the command. The press wait then holds the scene
                        // until the text has finished and a button is pressed.
                        m_talkText.gameObject.SetActive(true);
                        m_talkText.enterText(data.m_text);
                        m_talkText.showStart();
                        //-----
                        m_eventPressTrigger = true;
                        m_eventBreak = true;
                        break;
                    case EventTalkData.COMMAND.TALK_ID:
                        // Text and speaker come from the database by id.
                        DB_TalkTextInfo talk = DatabaseManager.getTalkMain(data.m_valueI_1);
                        // A speaker id of 0 uses sprite 0, a negative id hides the name plate, and
                        // a positive id is used directly as an index into m_nameSpriteList.
                        if(talk.m_charaID == 0){
                            m_nameBase.SetActive(true);
                            m_nameImage.sprite = m_nameSpriteList[0];       //void
                        } else if(talk.m_charaID < 0){
                            m_nameBase.SetActive(false);
                        } else {
                            m_nameBase.SetActive(true);
                            m_nameImage.sprite = m_nameSpriteList[talk.m_charaID];
                        }
                        //-----
                        m_talkText.gameObject.SetActive(true);
                        m_talkText.enterText(talk.m_text);
                        m_talkText.showStart();
                        //-----
                        m_eventPressTrigger = true;
                        m_eventBreak = true;
                        break;
                    case EventTalkData.COMMAND.CHARACTER:
                        // Exactly four stand images are expected. The four assignments need at
                        // least four entries, and the flip and active arrays below hold only four.
                        m_bsList[0].sprite = data.m_bsSprite1;
                        m_bsList[1].sprite = data.m_bsSprite2;
                        m_bsList[2].sprite = data.m_bsSprite3;
                        m_bsList[3].sprite = data.m_bsSprite4;
                        //-----
                        bool[] flipList = {data.m_bsFlip1,data.m_bsFlip2,data.m_bsFlip3,data.m_bsFlip4};
                        bool[] activeList = {data.m_bsActive1,data.m_bsActive2,data.m_bsActive3,data.m_bsActive4};
                        //-----
                        for(int b=0;b<m_bsList.Count;b++){
                            // Slots with no sprite are hidden.
                            if(m_bsList[b].sprite == null){
                                m_bsList[b].gameObject.SetActive(false);
                            } else {
                                // A negative x scale mirrors the image horizontally.
                                if(flipList[b] == true){
                                    m_bsList[b].transform.localScale = new Vector3(-1.0f,1.0f,1.0f);
                                } else {
                                    m_bsList[b].transform.localScale = new Vector3(1.0f,1.0f,1.0f);
                                }
                                //-----
                                if(activeList[b] == true){
                                    // The active speaker is drawn at full colour and moved to
                                    // sibling index 3. With four images under one parent, that
                                    // draws it in front.
                                    m_bsList[b].color = new Color(1.0f,1.0f,1.0f,1.0f);
                                    m_bsList[b].transform.SetSiblingIndex(3);
                                } else {
                                    // Inactive images are tinted to half brightness and keep their
                                    // draw order.
                                    m_bsList[b].color = new Color(0.5f,0.5f,0.5f,1.0f);
                                }
                                //-----
                                m_bsList[b].gameObject.SetActive(true);
                            }
                        }
                        break;
                    //------------------------------------------------
                    case EventTalkData.COMMAND.AC_WAIT:
                        // Stops the loop. The check near the top then waits until every queued
                        // move has finished.
                        m_eventWaitCharaAct = true;
                        m_eventBreak = true;
                        break;
                    case EventTalkData.COMMAND.AC_MOVE_X:
                        // Queues a horizontal move and does not stop the loop, so several moves
                        // can start in the same frame. charaAction starts them on its next pass.
                        ActionEvent eventX = new ActionEvent();
                        eventX.m_event = ActionEvent.EVENT.MOVEX;
                        eventX.m_charaID = data.m_valueI_1;
                        eventX.m_moveAim.x = data.m_valueF_1;
                        eventX.m_moveSpeed = data.m_valueF_2;
                        m_eventActList.Add(eventX);
                        break;
                    case EventTalkData.COMMAND.AC_MOVE_Y:
                        ActionEvent eventY = new ActionEvent();
                        eventY.m_event = ActionEvent.EVENT.MOVEY;
                        eventY.m_charaID = data.m_valueI_1;
                        eventY.m_moveAim.y = data.m_valueF_1;
                        eventY.m_moveSpeed = data.m_valueF_2;
                        m_eventActList.Add(eventY);
                        break;
                    case EventTalkData.COMMAND.AC_DIR:
                        // Uses m_valueI_1 directly as an index into the registered characters. The
                        // character must have been registered at that position.
                        m_eventCharaList[data.m_valueI_1].eventDir(data.m_valueF_1);
                        break;
                    case EventTalkData.COMMAND.AC_ANIM:
                        m_eventCharaList[data.m_valueI_1].eventAnim(data.m_text);
                        break;
                    case EventTalkData.COMMAND.AC_ACTIVE:
                        // An m_valueI_2 of 0 deactivates the character, and any other value
                        // activates it.
                        m_eventCharaList[data.m_valueI_1].gameObject.SetActive(data.m_valueI_2 == 0 ? false : true);
                        break;
                    //------------------------------------------------
                    case EventTalkData.COMMAND.DESTROY_SUMMON_ENEMY:
                        // Runs once, and the loop goes on.
                        GameSceneManager.destroySummonEnemy();
                        break;
                    //-----
                    case EventTalkData.COMMAND.END_STAGE_CONTINUE:
                        // Ends the scene and restores play state in the same way as BATTLE_START,
                        // without waiting for an order.
                        windowEnd();
                        m_eventBreak = true;
                        m_eventEnd = true;
                        GameSceneManager.m_cameraShake.fix(false,new Vector3());
                        GameSceneManager.EVENT = false;
                        GameSceneManager.FINISH_TIME_STOP = false;
                        for(int a=0;a<m_eventCharaList.Count;a++){
                            m_eventCharaList[a].shiftEvent(false);
                        }
                        break;
                    // Ends the scene and sets CLEAR. Unlike END, it does not call windowEnd, so
                    // the window stays as it is.
                    case EventTalkData.COMMAND.END_STAGE_CLEAR:
                        m_eventBreak = true;
                        m_eventEnd = true;
                        GameSceneManager.CLEAR = true;
                        break;
                    //------------------------------------------------
                }
                //-----
                m_eventIndex ++;
            } else {
                // Leaves the loop when no commands are left.
                break;
            }
        }
        // Cleared so that the next frame's loop can run.
        m_eventBreak = false;
    }
    //-----
    public void charaAction(){
        // Called every frame from Update, so moves go on even while execEvent waits on other
        // conditions.
        if(m_eventActList.Count <= 0){
            return;
        }
        ActionEvent action = null;
        CharacterBase cb = null;
        Vector2 cameraPos = new Vector2();
        // Each frame, targets are measured from the camera's current event center, so a target
        // moves if the center moves.
        cameraPos = (Vector2)GameSceneManager.m_cameraShake.getEventCenter();
        Vector2 charaPos = new Vector2();
        Vector2 aimPos = new Vector2();
        //-----
        for(int a=0;a<m_eventActList.Count;a++){
            // Removing an entry and decrementing the index keeps the next entry from being skipped
            // after a completed move.
            action = m_eventActList[a];
            switch(action.m_event){
                // Only chooses a direction; no movement happens this frame. Example: center x 10,
                // aim 3 and character x 8 give target 13, so the move becomes MOVE_R.
                case ActionEvent.EVENT.MOVEX:
                    cb = m_eventCharaList[action.m_charaID];
                    charaPos = cb.getPosition();
                    aimPos.x = cameraPos.x + action.m_moveAim.x;
                    // A character already on the target gets MOVE_R. On the next pass that snaps
                    // it to the target and removes the move.
                    if(charaPos.x <= aimPos.x){
                        action.m_event = ActionEvent.EVENT.MOVE_R;
                    } else {
                        action.m_event = ActionEvent.EVENT.MOVE_L;
                    }
                    break;
                case ActionEvent.EVENT.MOVE_R:
                    cb = m_eventCharaList[action.m_charaID];
                    charaPos = cb.getPosition();
                    aimPos.x = cameraPos.x + action.m_moveAim.x;
                    //-----
                    if(charaPos.x < aimPos.x){
                        // Continuing the example with speed 0.5, x goes 8, 8.5, 9 and so on, one
                        // step per frame.
                        cb.eventMoveAddX(action.m_moveSpeed);
                    } else {
                        // Once x reaches or passes the target, it is set exactly to the target.
                        // This removes any overshoot from the last step.
                        cb.eventSetPositionX(aimPos.x);
                        //-----
                        m_eventActList.RemoveAt(a);
                        a--;
                    }
                    break;
                case ActionEvent.EVENT.MOVE_L:
                    cb = m_eventCharaList[action.m_charaID];
                    charaPos = cb.getPosition();
                    aimPos.x = cameraPos.x + action.m_moveAim.x;
                    //-----
                    if(charaPos.x > aimPos.x){
                        cb.eventMoveAddX(-action.m_moveSpeed);
                    } else {
                        cb.eventSetPositionX(aimPos.x);
                        //-----
                        m_eventActList.RemoveAt(a);
                        a--;
                    }
                    break;
                // The vertical moves work the same way as the horizontal ones, using y and the U/D
                // directions.
                case ActionEvent.EVENT.MOVEY:
                    cb = m_eventCharaList[action.m_charaID];
                    charaPos = cb.getPosition();
                    aimPos.y = cameraPos.y + action.m_moveAim.y;
                    if(charaPos.y <= aimPos.y){
                        action.m_event = ActionEvent.EVENT.MOVE_U;
                    } else {
                        action.m_event = ActionEvent.EVENT.MOVE_D;
                    }
                    break;
                case ActionEvent.EVENT.MOVE_U:
                    cb = m_eventCharaList[action.m_charaID];
                    charaPos = cb.getPosition();
                    aimPos.y = cameraPos.y + action.m_moveAim.y;
                    //-----
                    if(charaPos.y < aimPos.y){
                        cb.eventMoveAddY(action.m_moveSpeed);
                    } else {
                        cb.eventSetPositionY(aimPos.y);
                        //-----
                        m_eventActList.RemoveAt(a);
                        a--;
                    }
                    break;
                case ActionEvent.EVENT.MOVE_D:
                    cb = m_eventCharaList[action.m_charaID];
                    charaPos = cb.getPosition();
                    aimPos.y = cameraPos.y + action.m_moveAim.y;
                    //-----
                    if(charaPos.y > aimPos.y){
                        cb.eventMoveAddY(-action.m_moveSpeed);
                    } else {
                        cb.eventSetPositionY(aimPos.y);
                        //-----
                        m_eventActList.RemoveAt(a);
                        a--;
                    }
                    break;
            }
        }
    }
    //-----
    public bool checkCharaActionEvent(){
        if(m_eventActList.Count > 0){
            return true;
        }
        return false;
    }
    //------------------------------------------------
    public void bsEvent(){
        // Each call steps every queued fade by one fixed amount, not scaled by frame time.
        if(m_eventBsList.Count <= 0){
            return;
        }
        BsEvent action = null;
        bool finishFlag = false;
        //-----
        for(int a=0;a<m_eventBsList.Count;a++){
            finishFlag = false;
            action = m_eventBsList[a];
            //-----
            switch(action.m_event){
                case BsEvent.EVENT.FADE_IN:
                    // Color is a struct, so the copy is changed and then written back to the
                    // image.
                    Color iconColor = m_bsList[action.m_bsID].color;
                    iconColor.a += action.m_fadeSpeed;
                    //-----
                    if(iconColor.a >= 1.0f){
                        // Alpha is clamped to 1 and the fade is removed below.
                        finishFlag = true;
                        //-----
                        iconColor.a = 1.0f;
                    }
                    //-----
                    m_bsList[action.m_bsID].color = iconColor;
                    break;
                case BsEvent.EVENT.FADE_OUT:
                    Color iconColor2 = m_bsList[action.m_bsID].color;
                    iconColor2.a -= action.m_fadeSpeed;
                    //-----
                    if(iconColor2.a <= 0.0f){
                        finishFlag = true;
                        //-----
                        iconColor2.a = 0.0f;
                    }
                    //-----
                    m_bsList[action.m_bsID].color = iconColor2;
                    break;
            }
            //-----
            if(finishFlag == true){
                // The index is decremented so the entry that moves into this slot is not skipped.
                m_eventBsList.RemoveAt(a);
                a--;
            }
        }
    }
    //-----
    public bool checkBsEvent(){
        if(m_eventBsList.Count > 0){
            return true;
        }
        return false;
    }
    //------------------------------------------------
    public void addActionEventChara(CharacterBase cb){
        // Characters are addressed by their position in this list. Removing one moves every later
        // character down by one index.
        m_eventCharaList.Add(cb);
    }
    //-----
    public void removeActionEventChara(CharacterBase cb){
        // Removes the first match only, and does nothing if the character is not in the list.
        m_eventCharaList.Remove(cb);
    }
    //-----
    public void shiftEventModeChara(bool flag){
        // Calls shiftEvent on each registered character with the same flag.
        for(int a=0;a<m_eventCharaList.Count;a++){
            m_eventCharaList[a].shiftEvent(flag);
        }
    }
    //-----
    public void resetActionEventChara(){
        // Clearing the list makes every stored character index invalid until characters are
        // registered again.
        m_eventCharaList.Clear();
    }
    //------------------------------------------------
    public void eventNextOrder(){
        // Each call counts down by one. Example: after BATTLE_SET_ORDER_COUNT 3, the third call
        // releases the wait.
        m_eventWaitOrderCounter --;
        //-----
        if(m_eventWaitOrderCounter <= 0){
            // Setting the counter back to 1 means a later order wait needs a single call unless a
            // new count is set.
            m_eventWaitOrderCounter = 1;        //リセット
            m_eventWaitOrder = false;
        }
    }
    //------------------------------------------------
    public virtual void setBgObject(int id){
        // Only the first child is destroyed. The new background is added as a further child.
        Transform tr = m_bgObj.transform;
        int len = tr.childCount;
        if(len > 0){
            Destroy(tr.GetChild(0).gameObject);
        }
        //-----
        GameObject obj = Instantiate(m_bgPrefabList[id]);
        // Passing false keeps the prefab's local position, rotation and scale under the background
        // object.
        obj.transform.SetParent(tr,false);
    }
}
