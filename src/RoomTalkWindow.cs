/*
 * Runs a scripted conversation. eventStartEvent takes an event command list and a list of talk
 * rows, and Update then calls execEvent and the inherited bsEvent every frame. execEvent walks the
 * command list until a command asks it to stop. A TALK_ID command hands control to
 * analyzeTalkCommand, which runs bracketed control rows from the talk list until it reaches a
 * speech row or a row that has to be waited on. A speech row sets the name plate, the portrait in
 * one of four slots and the text, then waits for a button. Control rows also set the background,
 * board, music and the scene name that getReturnSceneName returns.
 */
using System.Collections.Generic;
using UnityEngine;
using Talvenor;

using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RoomTalkWindow : TalkWindow
{
    /// <summary>
    /// Portrait sheets indexed by character number. getCharacterSprite reads entry cid for poses 0
    /// to 3 and entry cid + 30 for higher poses.
    /// </summary>
    [SerializeField]
    private List<Texture2D> m_bsTexList;

    [SerializeField]
    protected GameObject m_boardObj;

    /// <summary>
    /// Prefabs picked by the id of a [BOARD] row. setBoardObject parents one under m_boardObj and
    /// replaces its first child.
    /// </summary>
    [SerializeField]
    protected List<GameObject> m_boardPrefabList;

    // プレス待ちカーソル
    #region プレス待ちカーソル

    // プレス待ちカーソル
    [SerializeField]
    protected GameObject            m_pressWaitCursorObj;

    #endregion

    /// <summary>
    /// Read position in m_talkInfoList, advanced as rows are consumed. m_talkInfoIndexMax caches
    /// the list count taken in eventStartEvent.
    /// </summary>
    int m_talkInfoIndex;
    int m_talkInfoIndexMax;
    List<DB_RoomTalkInfo> m_talkInfoList;

    List<Sprite> m_spriteList;

    /// <summary>
    /// Four 512-pixel cells of a portrait sheet, picked by pose number: 0 top-left, 1 top-right, 2
    /// bottom-left, 3 bottom-right, because texture rects count y from the bottom.
    /// </summary>
    private readonly Rect[] SPRITE_RECT = {
        new Rect(  0, 512, 512, 512),
        new Rect(512, 512, 512, 512),
        new Rect(  0,   0, 512, 512),
        new Rect(512,   0, 512, 512),
    };

    /// <summary>
    /// Wait component of the current background. It is null when the prefab has none; otherwise
    /// execEvent holds until checkEnd returns true.
    /// </summary>
    TutorialBgWaitBase m_bgWait;

    // 色の情報
    // 明るい
    private readonly Color COLOR_N = new Color(1f, 1f, 1f, 1f);
    // 暗い
    private readonly Color COLOR_B = new Color(0.5f, 0.5f, 0.5f, 1f);

    /// <summary>
    /// Value returned by getReturnSceneName. The [SCENE_MENU], [SCENE_ACTION] and [SCENE_SKILL]
    /// rows overwrite it.
    /// </summary>
    string m_returnSceneName = "MenuScene";
    
    void Update()
    {
        // The delta captured here is what this frame's WAIT countdown in execEvent subtracts.
        m_deltatime = StTime.DELTA_TIME;
        execEvent();
        bsEvent();
    }

    // キャラクター画像の取得
    public Sprite getCharacterSprite(int cid, int bsID)
    {
        // Poses above 3 use the same character's second sheet, 30 entries later, with cell bsID %
        // 4. For example, cid 2 and bsID 5 use sheet 32, cell 1. The pivot is at the bottom
        // centre.
        if (m_bsTexList[cid] == null) return null;
        if (bsID > 3)
        {
            return Sprite.Create(m_bsTexList[cid + 30], SPRITE_RECT[bsID % 4], new Vector2(0.5f, 0f));
        }

        return Sprite.Create(m_bsTexList[cid], SPRITE_RECT[bsID], new Vector2(0.5f, 0f));
    }

    //----------------------------------
    // イベント処理
    //----------------------------------

    // イベント開始
    public void eventStartEvent(EventTalk e, List<DB_RoomTalkInfo> talkInfo)
    {
        // Resets both the command cursor and the talk cursor, so calling this again restarts the
        // conversation from the first row.
        m_event = e;
        // 終了フラグ
        m_eventEnd = false;

        m_eventIndex = 0;

        m_talkInfoList = talkInfo;
        m_talkInfoIndex = 0;
        m_talkInfoIndexMax = m_talkInfoList.Count;

        for (int index = 0; index < m_bsList.Count; ++index)
        {
            m_bsList[index].gameObject.SetActive(false);
        }

        // Slots 0 and 1 face normally and slots 2 and 3 are mirrored on x; [BS_DIR] flips from
        // this starting facing. The list needs at least four slots.
        m_bsList[0].transform.localScale = new Vector3(1, 1, 1);
        m_bsList[1].transform.localScale = new Vector3(1, 1, 1);
        m_bsList[2].transform.localScale = new Vector3(-1, 1, 1);
        m_bsList[3].transform.localScale = new Vector3(-1, 1, 1);

        // Full brightness and opacity, before changeBsActive dims the slots that are not speaking.
        m_bsList[0].color = new Color(1f, 1f, 1f, 1f);
        m_bsList[1].color = new Color(1f, 1f, 1f, 1f);
        m_bsList[2].color = new Color(1f, 1f, 1f, 1f);
        m_bsList[3].color = new Color(1f, 1f, 1f, 1f);


    }

    /// <summary>
    /// Checks the wait conditions in a fixed order and returns at the first one that holds, then
    /// runs commands from m_eventIndex until one sets m_eventBreak. These early returns are what
    /// let fades, windows, background waits, BS events, typing text, button presses and timers
    /// block the script.
    /// </summary>
    public override void execEvent()
    {
        if (m_eventEnd == true)
        {
            return;
        }

        // イベントがない
        if (m_event == null)
        {
            return;
        }


        // プレス待ちカーソルの処理
        execTalkWaitCursor();


        // フェード中
        if (CommonSystem.isFadeActive())
        {
            return;
        }

        if (isActiveWindow() == true)
        {
            return;
        }

        // 背景が待機中
        if (m_bgWait != null && m_bgWait.checkEnd() == false)
        {
            return;
        }

        // BSのイベントチェック
        if (checkBsEvent() == true)
        {
            return;
        }

        // 文字が途中
        if (m_talkText.isActive())
        {
            return;
        }


        // A press of A or a held B clears the wait. Holding B clears each press wait as soon as it
        // is reached, but only after the text has finished.
        if (m_eventPressTrigger == true)
        {
            // ボタンで終了する
            if (StPadController.getTrigger(StPadController.KEY.A)||
                StPadController.getHold(  StPadController.KEY.B))
            {
                // プレス待ちカーソルが設定されている場合
                if (m_pressWaitCursorObj != null)
                {
                    m_pressWaitCursorObj.SetActive(false);
                }



                // ユーザによる決定操作あり
                // 待機解除
                m_eventPressTrigger = false;
                // 決定音を鳴らす
                StSoundManager.playSe(10);
            }

            // Returns even when the wait clears, so the next command runs on a later frame.
            return;
        }


        // Counts down by the frame delta and resumes only once the value drops below zero. For
        // example, 0.5 with 0.2 per frame blocks three frames and the script runs on the fourth.
        if (m_eventTime >= 0)
        {
            m_eventTime -= m_deltatime;
            return;
        }

        EventTalkData ev;
        // Each pass handles one command and then increments m_eventIndex. A case that decrements
        // the index first keeps the same command current for the next frame.
        while (m_eventBreak == false && m_event.data.Count > m_eventIndex)
        {
            ev = m_event.data[m_eventIndex];
            switch (ev.m_command)
            {
                case EventTalkData.COMMAND.NONE:
                    {
                    }
                    break;

                case EventTalkData.COMMAND.END:
                    {
                        // Closes through windowEnd and marks the script ended, so every later
                        // execEvent call returns at once.
                        windowEnd();
                        m_eventBreak = true;
                        m_eventEnd = true;
                    }
                    break;

                case EventTalkData.COMMAND.FADE_IN:
                    {
                    }
                    break;

                case EventTalkData.COMMAND.FADE_OUT:
                    {
                    }
                    break;

                case EventTalkData.COMMAND.WINDOW_IN:
                    {
                        windowOpen();
                        m_eventBreak = true;
                    }
                    break;

                case EventTalkData.COMMAND.WINDOW_OUT:
                    {
                        windowClose();
                        m_eventBreak = true;
                    }
                    break;


                case EventTalkData.COMMAND.WINDOW_HIDE:
                    {
                        // A value of 0 shows the window; any other value hides it.
                        if (ev.m_valueI_1 == 0)
                        {
                            // 表示
                            windowHide(false);
                        }
                        else
                        {
                            // 非表示
                            windowHide(true);
                        }
                    }
                    break;



                case EventTalkData.COMMAND.BREAK:
                    {
                        m_eventBreak = true;
                    }
                    break;

                case EventTalkData.COMMAND.WAIT:
                    {
                        m_eventTime = ev.m_valueF_1;
                        m_eventBreak = true;
                    }
                    break;

                case EventTalkData.COMMAND.WAIT_ORDER:
                    {
                        m_eventWaitOrder = true;
                        m_eventBreak = true;
                    }
                    break;




                case EventTalkData.COMMAND.TALK_ID:
                    {
                        // With every talk row consumed, the break leaves the switch and the
                        // increment below moves past this TALK_ID.
                        if (m_talkInfoIndex >= m_talkInfoIndexMax)
                        {
                            m_eventBreak = true;
                            break;
                        }

                        // False means a control row asked to wait or the rows ran out. The
                        // decrement cancels the increment below, so TALK_ID runs again on the next
                        // frame.
                        if (analyzeTalkCommand() == false)
                        {
                            m_eventBreak = true;
                            m_eventIndex--;
                            break;
                        }

                        // 会話の実行部分
                        DB_RoomTalkInfo tk = m_talkInfoList[m_talkInfoIndex];
                        // The id carries two values: id % 100 picks the portrait sheet, and the id
                        // itself picks the name plate, with ids of 100 or more using plate 0. For
                        // example, 103 shows sheet 3 with plate 0, and 3 shows sheet 3 with plate
                        // 3.
                        int nameType = tk.m_charaID % 100;
                        int nameNum = tk.m_charaID;
                        if(nameNum >= 100)
                        {
                            nameNum = 0;
                        }
                        // A negative id hides the plate. Only -1 also hides the slot; 0 and other
                        // negative ids leave the slot's portrait as it was.
                        if (tk.m_charaID < 0)
                        {
                            m_nameBase.SetActive(false);
                        }
                        else {
                            m_nameBase.SetActive(true);
                            m_nameImage.sprite = m_nameSpriteList[nameNum];
                        }

                        // The speaker's slot is brightened even when no portrait is set there.
                        changeBsActive(tk.m_pointID);

                        // BSの変更
                        if (nameType > 0)
                        {
                            m_bsList[tk.m_pointID].gameObject.SetActive(true);
                            m_bsList[tk.m_pointID].sprite = getCharacterSprite(nameType, tk.m_bsID);
                        }
                        else if (tk.m_charaID == -1)
                        {
                            m_bsList[tk.m_pointID].gameObject.SetActive(false);
                        }


                        m_talkText.gameObject.SetActive(true);

                        // 文章の設定開始
                        m_talkText.enterText(tk.m_text);
                        m_talkText.showStart();

                        // The press wait starts now but is only checked once the text finishes,
                        // because a typing m_talkText returns earlier in execEvent.
                        m_eventPressTrigger = true;

                        m_eventBreak = true;

                        // While rows remain, the decrement keeps TALK_ID current, so one TALK_ID
                        // command plays every remaining row, one per press.
                        m_talkInfoIndex++;
                        if (m_talkInfoIndex < m_talkInfoIndexMax)
                        {
                            m_eventIndex--;
                        }
                    }
                    break;

                case EventTalkData.COMMAND.END_STAGE_CLEAR:
                    {
                        // Ends the script like END, but without calling windowEnd.
                        m_eventBreak = true;
                        m_eventEnd = true;
                    }
                    break;

            }

            m_eventIndex++;
        }

        // Cleared so the loop can run again on the next frame.
        m_eventBreak = false;
    }

    /// <summary>
    /// Runs control rows from m_talkInfoIndex: m_text names the command, and m_charaID, m_pointID
    /// and m_bsID carry its arguments. Instant commands advance the index and continue. Commands
    /// that take time consume their row and return false, so execEvent stops for this frame. Any
    /// other text returns true and leaves the index on that speech row. Reaching the end of the
    /// list also returns false. The caller must keep the index below the max.
    /// </summary>
    public bool analyzeTalkCommand()
    {
        DB_RoomTalkInfo tk;

        while (true)
        {
            tk = m_talkInfoList[m_talkInfoIndex];

            // コマンド文字列
            switch (tk.m_text)
            {
                case "[BS]":
                    {
                        if (tk.m_charaID > 0)
                        {
                            m_bsList[tk.m_pointID].gameObject.SetActive(true);
                            // Folds poses above 3 into the second sheet and wraps the cell, which
                            // gives the same result as getCharacterSprite with the raw pose. For
                            // example, id 2 and pose 5 give sheet 32, cell 1.
                            m_bsList[tk.m_pointID].sprite = getCharacterSprite(tk.m_charaID + (tk.m_bsID / 4) * 30, tk.m_bsID % 4);
                        }
                        else
                        {
                            m_bsList[tk.m_pointID].gameObject.SetActive(false);
                        }
                    }
                    break;

                case "[FADE_IN]":
                    {
                        // Durations are stored as frame counts divided by 60, so 30 gives 0.5.
                        CommonSystem.fadeStart(FadeSystem.FADE.IN, (float)tk.m_charaID / 60f);
                        m_talkInfoIndex++;
                        return false;
                    }

                case "[FADE_OUT]":
                    {
                        CommonSystem.fadeStart(FadeSystem.FADE.OUT, (float)tk.m_charaID / 60f);
                        m_talkInfoIndex++;
                        return false;
                    }

                case "[WINDOW_IN]":
                    {
                        windowOpen();
                        m_talkInfoIndex++;
                        return false;
                    }

                case "[WINDOW_OUT]":
                    {
                        windowClose();
                        m_talkInfoIndex++;
                        return false;
                    }


                case "[BG]":
                    {
                        // BGの変更
                        setBgObject(tk.m_charaID);
                    }
                    break;

                case "[BOARD]":
                    {
                        setBoardObject(tk.m_charaID);
                    }
                    break;

                case "[BGM]":
                    {
                    	// -1 stops the music with 1.0 passed to stopBgm. Other ids play that
                    	// track, passing false as the second argument only for track 7.
                    	if (tk.m_charaID == -1)
                        {
                    		StSoundManager.stopBgm(1.0f);
                    	}
                        else
                        {
                    		StSoundManager.playBgm(tk.m_charaID, tk.m_charaID == 7 ? false : true);
                    	}
                    }
                    break;

                case "[VOICE]":
                {
                    StSoundManager.playVoiceStop(tk.m_charaID);
                }
                break;


                case "[WAIT]":
                    {
                        // Sets the countdown checked in execEvent; for example, 90 gives 1.5.
                        m_eventTime = (float)tk.m_charaID / 60f;
                        m_talkInfoIndex++;
                        return false;
                    }


                case "[WAIT_BUTTON]":
                    {

                        // プレス待ちカーソルが設定されている場合
                        if (m_pressWaitCursorObj != null)
                        {
                            m_pressWaitCursorObj.SetActive(true);
                        }

                        // Uses the same press wait as speech, so the A or B check in execEvent
                        // clears it and hides the cursor.
                        m_eventPressTrigger = true;
                        m_talkInfoIndex++;
                        return false;
                    }


                case "[BS_FADE_IN]":
                    {
                        // イベントの作成
                        BsEvent bsevent = new BsEvent();
                        bsevent.m_event = BsEvent.EVENT.FADE_IN;
                        bsevent.m_bsID = tk.m_pointID;
                        // The row's number becomes a speed of 1 divided by it, so 20 gives 0.05.
                        // Zero or a negative number gives 1.0, which keeps the divisor positive.
                        if (tk.m_charaID <= 0)
                        {
                            bsevent.m_fadeSpeed = 1.0f;
                        }
                        else
                        {
                            bsevent.m_fadeSpeed = 1.0f / (float)tk.m_charaID;
                        }

                        m_eventBsList.Add(bsevent);

                        m_talkInfoIndex++;
                        return false;
                    }

                case "[BS_FADE_OUT]":
                    {
                        // イベントの作成
                        BsEvent bsevent = new BsEvent();
                        bsevent.m_event = BsEvent.EVENT.FADE_OUT;
                        bsevent.m_bsID = tk.m_pointID;
                        if (tk.m_charaID <= 0)
                        {
                            bsevent.m_fadeSpeed = 1.0f;
                        }
                        else
                        {
                            bsevent.m_fadeSpeed = 1.0f / (float)tk.m_charaID;
                        }

                        m_eventBsList.Add(bsevent);

                        m_talkInfoIndex++;
                        return false;

                    }

                case "[BS_DIR]":
                    {
                        Vector3 scale = m_bsList[tk.m_pointID].transform.localScale;
                        // Negating x mirrors the slot, so two [BS_DIR] rows restore its facing.
                        scale.x *= -1;
                        m_bsList[tk.m_pointID].transform.localScale = scale;
                    }
                    break;

                case "[SCENE_MENU]":
                    {
                        m_returnSceneName = "MenuScene";
                    }
                    break;

                case "[SCENE_ACTION]":
                    {
                        m_returnSceneName = "ActionScene";
                    }
                    break;

                case "[SCENE_SKILL]":
                    {
                        m_returnSceneName = "SkillTreeScene";
                    }
                    break;

                // Text that matches no command is speech, and the row is left unconsumed for
                // TALK_ID to show.
                default:
                    {
                        return true;
                    }

            }
            // Only instant commands reach this point. At the end of the list the loop stops and
            // false is returned with no speech row.
            m_talkInfoIndex++;
            if (m_talkInfoIndex >= m_talkInfoIndexMax)
            {
                break;
            }
        }
        return false;
    }

    // 話している人を明るくする
    public void changeBsActive(int pointID)
    {
        // Only RGB changes and alpha is kept, so each slot's opacity is untouched. pointID must be
        // a valid slot index.
        Color color;
        for (int index = 0; index < m_bsList.Count; ++index)
        {
            color = m_bsList[index].color;
            color.r = COLOR_B.r;
            color.g = COLOR_B.g;
            color.b = COLOR_B.b;

            m_bsList[index].color = color;
        }


        color = m_bsList[pointID].color;
        color.r = COLOR_N.r;
        color.g = COLOR_N.g;
        color.b = COLOR_N.b;

        m_bsList[pointID].color = color;
    }

    public void setSpriteList(List<Sprite> list)
    {
        m_spriteList = list;
    }

    public override void setBgObject(int id)
    {
        // Only the first child is destroyed. Because Destroy takes effect at the end of the frame,
        // the old object is still present when the new one is parented.
        Transform parent = m_bgObj.transform;

        int childCount = parent.childCount;
        if (childCount > 0)
        {
            Destroy(parent.GetChild(0).gameObject);
        }

        GameObject obj = Instantiate(m_bgPrefabList[id]);

        // Passing false keeps the prefab's local position, rotation and scale under the parent.
        obj.transform.SetParent(parent, false);

        // GetComponent returns null when the prefab lacks the component, and execEvent's null
        // check treats that as no wait.
        m_bgWait = obj.GetComponent<TutorialBgWaitBase>();
    }

    /// <summary>
    /// Replaces the board the same way setBgObject replaces the background, but tracks no wait
    /// component.
    /// </summary>
    public void setBoardObject(int id)
    {
        Transform parent = m_boardObj.transform;

        int childCount = parent.childCount;
        if (childCount > 0)
        {
            Destroy(parent.GetChild(0).gameObject);
        }

        GameObject obj = Instantiate(m_boardPrefabList[id]);

        obj.transform.SetParent(parent, false);
    }

    public string getReturnSceneName()
    {
        return m_returnSceneName;
    }
}
