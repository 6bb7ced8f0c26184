/*
 * Runs one action stage as a Unity component. It either finds the stage's managers in the scene or
 * loads asset bundles and instantiates them, then steps through a startup sequence and a per-frame
 * phase machine: play, events, pause menu, death and continue, clear, results and the final scene
 * change. Run counters, enemy lists and summon lists live in public static fields, so other
 * gameplay code can read and update them through the static helpers here. Statics outlive a scene
 * load, which is why Awake and Start reset them and OnDestroy clears references. Physics is
 * stepped by hand in LateUpdate and stops while paused.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Talvenor;

/// <summary>
/// The static enemy lists and the summon ID list are created in Awake, so the static enemy and
/// summon helpers below work only after this component has woken in the loaded scene.
/// </summary>
public class GameSceneManager : MonoBehaviour
{
    //屋外:-25を使用。屋内は-3
    public static float HOLE_DOWN_Y = -3f;
    public const float LINE_FRONT_Z = 0f;
    public const float MOVE_Y_DOWN_MAX = -25f;
    public const int LAYER_MASK_GROUND = 4194560;   // 8 Ground | 22 GroundThrough
    public static bool OPENING_GAME = false;//FALSE=通常挙動、オープニングでなくとも挙動を変化させる要素が欲しくなったらこっちを使用してください

    /// <summary>
    /// When true, phaseStart loads asset bundles and builds everything in createObjects. When
    /// false, Start finds objects already in the scene by name, and phaseStart uses the
    /// inspector-assigned dev references.
    /// </summary>
    public bool LOAD_ASSET_BUNDLE = false;

    //最終的にクラス化して、それごと保持でもよさそう。この設計でサウンドを鳴らす場合は都度格納して出来なくはなさそうだが、まぁ、邪魔。しかし再生待ちはしたい

    public static int AREA_ID = 1;
    /// <summary>
    /// AREA_ID and STAGE_ID are written as two-digit numbers into bundle and asset paths, so area 1
    /// stage 2 selects names containing 01_02.
    /// </summary>
    public static int STAGE_ID = 1;
    /// <summary>
    /// Copied into m_fileDifficult in Start, where it becomes the third two-digit index of the
    /// placement file names.
    /// </summary>
    public static int DIFFICULT = 0;

    //SceneManager意識
    public static int COMBO_COUNT = 0;
    public static float COMBO_TIME_DOWN = 0f;//カウントダウン的に利用
    /// <summary>
    /// Seeded in Awake as a saved skill level times SKILL_GAUGE_MAX, so level 2 starts at 20.
    /// spiritAddSkill grows it only while stock is below its maximum.
    /// </summary>
    public static int SKILL_GAUGE = 0;
    public static int SKILL_GAUGE_MAX = 10;  //スキル累計用.1上げる毎に10掛けて本数を増やす
    public static int SKILL_STOCK = 0; //魂を　使用スキル
    /// <summary>
    /// Not fixed: Awake sets it to 4 or 5 for saved skill levels 2 or 3, and to 3 for any other
    /// level.
    /// </summary>
    public static int SKILL_STOCK_MAX = 3;
    public static int SKILL_INDEX = 0;
    public static int SKILL_LV = 0;
    /// <summary>
    /// Capped at 9999 by killCountAdd.
    /// </summary>
    public static int KILL_COUNT = 0;
    public static int SPIRIT_COUNT = 0;
    /// <summary>
    /// Starts from the saved total in Start and grows through spiritAdd. Continues are paid out of
    /// this pool, not out of SPIRIT_COUNT.
    /// </summary>
    public static int SPIRIT_COUNT_TOTAL = 0;
    /// <summary>
    /// Seconds of active play, advanced in Update and capped there at 3599.
    /// </summary>
    public static float PLAY_TIME = 0f;
    /// <summary>
    /// Raised after COMBO_COUNT is capped, so it too never exceeds 9999.
    /// </summary>
    public static int COMBO_MAX_COUNT = 0;
    /// <summary>
    /// Copied into the static m_cameraShake only on the scene-object path; createObjects takes the
    /// camera component from its prefab instead.
    /// </summary>
    public CameraShake CAMERA_SHAKE;

    /// <summary>
    /// Awake sets both to 1.5 plus a saved skill level, so level 1 gives 2.5.
    /// </summary>
    public static float SPIRIT_ABSORPTION_AREA_01 = 1f;
    public static float SPIRIT_ABSORPTION_AREA_02 = 1f;

    /// <summary>
    /// Replaced with a new list in Start, because a static list would otherwise still hold items
    /// from an earlier run.
    /// </summary>
    public static List<int> ITEM_FLAG_LIST = new List<int>();

    public static int ITEM_SKILL_ID = 0;    //?ステージのみだけどなんか残しとく
    public static int ITEM_M_COUNT = 0;
    public static int ITEM_L_COUNT = 0;

    /// <summary>
    /// Kept free of duplicates by addGallaryFlag and replaced with a new list in Start.
    /// </summary>
    public static List<int> GALLARY_FLAG_LIST = new List<int>();

    /// <summary>
    /// Continues used this run. It raises the next price in continueNeedSpiritNext and lowers the
    /// remainder in getContinueUseCount.
    /// </summary>
    public static int CONTINUE_COUNT = 0;
    public static int DAMAGE_COUNT = 0;
    public static int SUMMON_COUNT = 0;

    //復活にかかる魂の量　出来ればパラメーターに持たせてやりたいところ
    public static int CONTINUE_NEED_SPIRIT = 500;

    /// <summary>
    /// Static mirror of m_phase, copied at the top of every Update so static callers such as
    /// checkGamePlay can test the phase.
    /// </summary>
    public static int GAME_PHASE = 0;

    /// <summary>
    /// Scene-wide manager references, filled either by name lookup in Start or by createObjects.
    /// They are static so any script can reach them without holding a reference.
    /// </summary>
    public static EnemyManager m_enemyManager = null;
    public static GameParamManager m_paramManager = null;
    public static DamageManager m_damageManager = null;
    public static CameraShake m_cameraShake = null;
    public static SpiritManager m_spiritManager = null;
    public static GameSceneUIManager m_uiManager = null;
    public static TalkWindow m_eventManager = null;
    public static SummonCutIn m_cutInManager = null;

    /// <summary>
    /// Parent of the placed stage objects; the player and lock-on objects are re-parented under it
    /// during startup.
    /// </summary>
    public static Transform m_mapObjectsParent = null;
    /// <summary>
    /// Update checks it for death and revives it, and pause enables or disables it, so it must be
    /// set before play phases run.
    /// </summary>
    public static CharacterBase m_player = null;

    /// <summary>
    /// Registered enemies, split by the lineFront flag given to registEnemy. The two camera-in
    /// lists are rebuilt from these on each frame that reaches updateCameraInEnemy.
    /// </summary>
    public static List<CharacterBase> m_eListF = null;
    public static List<CharacterBase> m_eListB = null;
    public static List<CharacterBase> m_eCameraInListF = null;
    public static List<CharacterBase> m_eCameraInListB = null;

    public static bool STATUS_UI = false;

    /// <summary>
    /// Start sets it to true. While it is set, phase 10 forwards to phase 50 and play time does not
    /// advance.
    /// </summary>
    public static bool EVENT = false;
    /// <summary>
    /// Read only in phase 50: when it is set during an event, the machine moves to the clear
    /// phases.
    /// </summary>
    public static bool CLEAR = false;
    /// <summary>
    /// Written by pause(). LateUpdate reads it to skip physics, and OnDestroy resets it because the
    /// static would survive into the next scene.
    /// </summary>
    public static bool PAUSE = false;

    public static bool EVENT_NONE_STOP = false;
    /// <summary>
    /// While set, play time stops counting.
    /// </summary>
    public static bool FINISH_TIME_STOP = false;

    //発動の判定は基本召喚系スキルからつながるIDである必要性があり、今回から使用するかどうかを表現する
    public static bool SUMMON_POSSIBLE = true;
    //双剣合体などの特殊処理が走ることがあるので
    public static bool SUMMON_COMBINATION = false;
    //キャラIDの入れ物
    public static List<int> m_summonIDLst = new List<int>();
    //召喚キャラ管理
    public static List<SummonCharacterBase> m_summonActList = new List<SummonCharacterBase>();
    //召喚キャラのレイヤー（推定: 召喚の基底がワープで使うECOLLISION.NULLとCOLLISION_SUMMON_GROUNDに当たる）
    public const int CHARALAYER_ENEMY_THROUGH = (int)ECOLLISION.NULL;
    public const int CHARALAYER_ENEMY = (int)ECOLLISION.COLLISION_SUMMON_GROUND;
    //視線・地面のマスク（推定: 召喚の基底の地面判定8|22）、召喚を妨げるマスク（同じく8|22|23|25）
    public const int CHARALAYER_LINECAST = (1 << LayerManager.GROUND) | (1 << LayerManager.GROUND_THROUGH);
    public const int CHARALAYER_FORBID_SUMMON = CHARALAYER_LINECAST | (1 << LayerManager.WALL) | (1 << LayerManager.WALL_AREA);

    /// <summary>
    /// Reset in Start. In phase 100 it sends the player to the tutorial scene, but only when stage
    /// 1-1 is already marked as cleared.
    /// </summary>
    public static bool SHIFT_CLEAR_EVENT_SCENE = false;

    /// <summary>
    /// Hidden in Start on the scene-object path, and again when phase 22 closes the key settings.
    /// </summary>
    public KeyConfig KEY_CONFIG;

    /// <summary>
    /// Main state: 0 startup, 10 play, 20 to 23 pause menu, 30 to 34 death, continue and retire, 40
    /// and 41 clear, 50 event, 80 results, 100 and 101 scene change.
    /// </summary>
    private int m_phase = 0;
    /// <summary>
    /// Sub-step counter for phaseStart. Each value runs for one frame or waits, and only the last
    /// step hands control to phase 10.
    /// </summary>
    private int m_phaseStart = 0;
    /// <summary>
    /// Difficulty index used only in the placement bundle and prefab names. It is fixed from
    /// DIFFICULT in Start.
    /// </summary>
    private int m_fileDifficult = (int)GameDifficult.INDEX.NORMAL;

    /// <summary>
    /// Default track. createObjects replaces it with the stage data's BGM, but the scene-object
    /// path keeps this default.
    /// </summary>
    private int m_startBgm = (int)SoundConstant.BGM.ACTION_BOSS_NORMAL;

    /// <summary>
    /// Filled from the stage start setter, then handed to the talk window in the final startup step
    /// to open the first event.
    /// </summary>
    public EventTalk m_eventStart = null;
    public List<CharacterBase> m_eventStartChara = null;
    
    public List<StageData> m_stageDataList;
    /// <summary>
    /// Dev references assigned in the scene. createObjects overwrites m_playerDev and m_lockOnDev
    /// with children of the instantiated player set.
    /// </summary>
    public StageStartSetter m_setterDev;
    public GameObject m_playerDev;
    public GameObject m_lockOnDev;
    public StageData m_stageDataDev;

    /// <summary>
    /// Prepares per-scene structures before any Start runs: the task group, the enemy lists and the
    /// skill-derived limits read from save data.
    /// </summary>
    void Awake ()
    {
        StPauser.init();

        // このシーンのタスク（弾0-1、魂2、ダメージ3、アイテム4、コンボ5）
        StMonoBehaviourTaskManager.addGroup("GameScene", 6);
        StMonoBehaviourTaskManager.setGroup("GameScene");

        // New lists on every scene load, since the static fields would otherwise keep the previous
        // scene's enemies and summon IDs.
        m_eListF = new List<CharacterBase>();
        m_eListB = new List<CharacterBase>();
        m_eCameraInListF = new List<CharacterBase>();
        m_eCameraInListB = new List<CharacterBase>();
        m_summonIDLst = new List<int>();

        // With automatic simulation off, physics only advances through Physics.Simulate in
        // LateUpdate, which lets pause freeze it completely.
        Physics.autoSimulation = false;

        //特殊処理、一時的なスキル数上限上げ処理の対応
        if(LocalSaveManager.getSkillLv((int)SkillIndex.INDEX.S_SOUL_L) == 2)
        {
            // For example, a saved level of 3 allows five stocked skills; levels 0, 1 or anything
            // above 3 fall back to three.
            SKILL_STOCK_MAX = 4;
        }
        else if (LocalSaveManager.getSkillLv((int)SkillIndex.INDEX.S_SOUL_L) == 3)
        {
            SKILL_STOCK_MAX = 5;
        }
        else
        {
            SKILL_STOCK_MAX = 3;
        }

        //使用スキル初期化
        SKILL_STOCK = 0;

        //初期値設定
        SKILL_GAUGE = LocalSaveManager.getSkillLv((int)SkillIndex.INDEX.M_SOUL_S) * SKILL_GAUGE_MAX;

        SPIRIT_ABSORPTION_AREA_01 = 1.5f + LocalSaveManager.getSkillLv((int)SkillIndex.INDEX.S_SOUL_S);
        SPIRIT_ABSORPTION_AREA_02 = 1.5f + LocalSaveManager.getSkillLv((int)SkillIndex.INDEX.S_SOUL_SS);

        //スキル値が代入された後に呼び出す必要あり
        CONTINUE_NEED_SPIRIT = 500 - LocalSaveManager.getSkillLv((int)SkillIndex.INDEX.S_LIFE_SS)*100;
    }

	/// <summary>
	/// Resets every per-run static, finds or skips the scene objects depending on
	/// LOAD_ASSET_BUNDLE, and leaves the run in event mode for phaseStart to continue.
	/// </summary>
	void Start ()
    {
        // Unity ignores targetFrameRate while vSync is on, so vSyncCount is set to 0 for the 60
        // fps cap to take effect.
        Application.targetFrameRate = 60;
        QualitySettings.vSyncCount = 0;

        StPadController.setActiveStickSync(false);
        StPadController.initParam();

        //初期化処理
        if (LocalSaveManager.getFlagStageClear(1,1,-1) == 0)
        {
            // The run counts as the opening game while stage 1-1 has no clear flag. Phase 31 then
            // offers a back-to-title confirmation instead of retire.
            OPENING_GAME = true;
        }
        else
        {
            OPENING_GAME = false;
        }
        
        //ここから確定情報
        GAME_PHASE = 0;
        // Per-run counters are reset here, not in field initialisers, because static initialisers
        // run once per program rather than once per scene load.
        COMBO_COUNT = 0;
        COMBO_TIME_DOWN = 0f;
        KILL_COUNT = 0;
        SPIRIT_COUNT = 0;
        // The continue pool begins from the saved spirit total, not from zero.
        SPIRIT_COUNT_TOTAL = LocalSaveManager.getSpirit();
        PLAY_TIME = 0f;
        COMBO_MAX_COUNT = 0;
        ITEM_FLAG_LIST = new List<int>();
        ITEM_M_COUNT = 0;
        ITEM_L_COUNT = 0;
        GALLARY_FLAG_LIST = new List<int>();
        CONTINUE_COUNT = 0;
        DAMAGE_COUNT = 0;
        SUMMON_COUNT = 0;
        SUMMON_POSSIBLE = true;
        SUMMON_COMBINATION = false;
        SHIFT_CLEAR_EVENT_SCENE = false;

        // Called after CONTINUE_COUNT is zeroed, so the first continue costs 1000.
        continueNeedSpiritNext();

        if (!LOAD_ASSET_BUNDLE)
        {
            GameObject obj = null;

            // Scene objects are found by their exact GameObject names; renaming them in the scene
            // breaks these lookups.
            m_enemyManager = GameObject.Find("EnemyManager").GetComponent<EnemyManager>();

            obj = GameObject.Find("GameParamManager");
            if (obj != null) m_paramManager = obj.GetComponent<GameParamManager>();

            m_damageManager = GameObject.Find("DamageManager").GetComponent<DamageManager>();
            m_spiritManager = GameObject.Find("SpiritManager").GetComponent<SpiritManager>();

            obj = GameObject.Find("Stage01_01_Placement");
            if (obj != null) m_mapObjectsParent = obj.transform;

            obj = GameObject.Find("GameSceneUICanvas");
            if (obj != null) m_uiManager = obj.GetComponent<GameSceneUIManager>();

            obj = GameObject.Find("TalkWindow");
            if (obj != null) m_eventManager = obj.GetComponent<TalkWindow>();

            // Only this path uses the inspector CAMERA_SHAKE; the bundle path assigns the camera
            // in createObjects.
            m_cameraShake = CAMERA_SHAKE;

            if (KEY_CONFIG != null) KEY_CONFIG.gameObject.SetActive(false);
        }

        // Start runs before the first Update, so this value is fixed before phaseStart builds any
        // file names from it.
        m_fileDifficult = DIFFICULT;

        // The run starts in event mode: the final startup step sets phase 10, which immediately
        // forwards to phase 50 until the event system clears EVENT.
        EVENT = true;
        CLEAR = false;
        PAUSE = false;
        EVENT_NONE_STOP = false;
        FINISH_TIME_STOP = false;
        return;
	}

	/// <summary>
	/// Runs the phase machine once per frame. Cases that return skip the enemy camera refresh and
	/// the play-time count for that frame. Cases that break reach both, but play time only advances
	/// below phase 20 outside events and the finish time stop.
	/// </summary>
	void Update ()
    {
        // Copied before the switch, so GAME_PHASE holds the phase as it was at the start of this
        // frame.
        GAME_PHASE = m_phase;

        switch (m_phase)
        {
            case 0:
                {
                    phaseStart();
                }
                return;
            case 10:
                // Checked in order: an event takes priority over death, and death over a pause
                // request.
                if (EVENT)
                {
                    m_phase = 50;
                }
                else if (m_player != null && m_player.checkDeath() == true)
                {
                    pause(true);
                    m_phase = 30;
                }
                else if (checkFinishEffect() == false && (StPadController.getTrigger(StPadController.KEY.PLUS) == true || StPadController.getTrigger(StPadController.KEY.MINUS) || StSteamManager.isOverlayEnabled() || StPadController.getControllerConnectChange() < 0))
                {
                    // Pausing is refused while the finish slow-motion runs. Otherwise plus, minus,
                    // an enabled overlay or a negative controller-connect change all open the
                    // pause menu.
                    pause(true);
                    m_phase = 20;
                }
                break;
            // Opens the menu once and moves on, so input is first read in phase 21 on a later
            // frame.
            case 20:
                m_uiManager.openPauseMenu();
                ++m_phase;
                return;
            case 21:
                // Plus, minus or B resume play. Y opens the return-to-title confirmation.
                if (StPadController.getTrigger(StPadController.KEY.PLUS) || StPadController.getTrigger(StPadController.KEY.MINUS) || StPadController.getTrigger(StPadController.KEY.B))
                {
                    m_uiManager.closePauseMenu();
                    pause(false);
                    m_phase = 10;
                }
                else if (StPadController.getTrigger(StPadController.KEY.Y))
                {
                    m_uiManager.openPauseConfirm((int)GameSceneUIManager.CONFIRM_PAUSE.RETURN_TITLE);
                    m_phase = 23;
                    StSoundManager.playSe((int)SoundConstant.SE.SYSTEM_DECIDE);
                }
                return;
            // Plus closes the key settings and hides KEY_CONFIG. Returning to phase 20 then
            // reopens the pause menu.
            case 22:
                if (StPadController.getTrigger(StPadController.KEY.PLUS))
                {
                    m_uiManager.closePauseKeyConfig();
                    KEY_CONFIG.gameObject.SetActive(false);
                    m_phase = 20;
                }
                return;
            case 23:
                // Confirming abandons the stage and goes straight to the result screen; B goes
                // back to the pause menu.
                if (StPadController.getTrigger(StPadController.KEY.A))
                {
                    m_uiManager.closePauseMenu();
                    m_uiManager.openResultMenu();

                    m_phase = 80;
                    StSoundManager.playSe((int)SoundConstant.SE.SYSTEM_DECIDE);
                }
                else if (StPadController.getTrigger(StPadController.KEY.B))
                {
                    m_uiManager.closePauseConfirm();
                    m_phase = 21;
                    StSoundManager.playSe((int)SoundConstant.SE.PAUSE_BACK);
                }
                break;
            case 30:
                // With no continues left or too few spirits in the pool, the run goes straight to
                // the retire announcement.
                if (!checkContinue())
                {
                    m_uiManager.playAnnounceRetire();
                    m_phase = 33;
                }
                else
                {
                    m_uiManager.openContinueMenu();
                    ++m_phase;
                    return;
                }
                break;
            case 31:
                // A continues. The current price is charged before CONTINUE_COUNT grows, so with
                // no earlier continues 1000 spirits are paid and the next price becomes 2000.
                if (StPadController.getTrigger(StPadController.KEY.A))
                {
                    m_player.revival();

                    m_uiManager.closeContinueMenu();
                    consumeRivivalSpirit();

                    DAMAGE_COUNT++;
                    CONTINUE_COUNT++;

                    continueNeedSpiritNext();

                    pause(false);
                    m_phase = 10;

                    StSoundManager.playSe((int)SoundConstant.SE.SYSTEM_DECIDE);
                }
                else if (StPadController.getTrigger(StPadController.KEY.X))
                {
                    // X starts retiring, with a confirmation step in phase 32.
                    m_uiManager.closeContinueMenu();

                    if (OPENING_GAME)
                    {
                        m_uiManager.openConfirmWindowSentence((int)ConfirmWindow.INDEX.BACK_TITLE, (int)StLanguage.GK_SENTENCE.S_067);
                    }
                    else
                    {
                        m_uiManager.openConfirmWindowSentence((int)ConfirmWindow.INDEX.RETIRE, (int)StLanguage.GK_SENTENCE.S_067);
                    }

                    ++m_phase;
                    StSoundManager.playSe((int)SoundConstant.SE.PAUSE_BACK);
                }
                return;
            case 32:
                // A confirms retiring; B closes the confirmation, reopens the continue menu and
                // steps back to phase 31.
                if (StPadController.getTrigger(StPadController.KEY.A))
                {
                    m_uiManager.closeConfirm();
                    m_uiManager.playAnnounceRetire();

                    ++m_phase;
                    StSoundManager.playSe((int)SoundConstant.SE.SYSTEM_DECIDE);
                }
                else if (StPadController.getTrigger(StPadController.KEY.B))
                {
                    m_uiManager.closeConfirm();
                    m_uiManager.openContinueMenu();
                    --m_phase;
                    StSoundManager.playSe((int)SoundConstant.SE.PAUSE_BACK);
                }
                break;
            case 33:
                // Waits for the retire announcement to finish before showing the retire guidance;
                // phase 34 then waits for A.
                if (m_uiManager.checkEndAnnounceRetire())
                {
                    CommonSystem.guidance((int)GuidanceData.INDEX.RETIRE);

                    ++m_phase;
                }
                break;
            case 34:
                if (StPadController.getTrigger(StPadController.KEY.A))
                {
                    m_uiManager.endAnnounceRetire();
                    m_uiManager.openResultMenu();

                    m_phase = 80;
                }
                break;
            case 40:
                {
                    // Entered from phase 50 once CLEAR is set. Gameplay is frozen before the clear
                    // announcement plays.
                    pause(true);

                    m_uiManager.playAnnounceClear();

                    ++m_phase;
                }
                break;
            case 41:
                if (m_uiManager.checkEndAnnounceClear())
                {
                    m_uiManager.endAnnounceClear();
                    m_uiManager.openResultMenu();

                    m_phase = 80;
                }
                break;
            case 50:
                // Holds here while an event runs. Ending it resumes play, and setting CLEAR during
                // it leads to the clear sequence.
                if (!EVENT)
                {
                    m_phase = 10;
                }
                else if (CLEAR == true)
                {
                    m_phase = 40;
                }
                else
                {
                    return;
                }
                break;
            case 80:
                {
                    // A is ignored until the result menu has finished its opening animation.
                    if(m_uiManager.openkResultMenuCheckAnimEnd() == false)
                    {
                        break;
                    }

                    if (StPadController.getTrigger(StPadController.KEY.A))
                    {
                        m_phase = 100;
                        StSoundManager.playSe((int)SoundConstant.SE.SYSTEM_DECIDE);
                    }
                    break;
                }
            case 100:
                // Stage 1-1 still uncleared sends the player to the title. Otherwise
                // SHIFT_CLEAR_EVENT_SCENE picks the tutorial scene over the menu scene.
                if (LocalSaveManager.getFlagStageClear(1, 1, -1) == 0)
                {
                    CommonSystem.changeScene("TitleScene", true);
                }
                else if (SHIFT_CLEAR_EVENT_SCENE)
                {
                    CommonSystem.changeScene("TutorialScene", true);
                }
                else
                {
                    CommonSystem.changeScene("MenuScene", true);
                }

                // Phase 101 does nothing, which keeps the scene change from being requested again
                // on later frames.
                ++m_phase;
                return;
            case 101:
                return;
            default:
                break;
        }

        // Rebuilt every frame that gets here, so the camera-in lists reflect this frame's
        // visibility for other code.
        updateCameraInEnemy();

        //ポーズもしくは特定イベント中は流れない
        if (EVENT || FINISH_TIME_STOP || m_phase >= 20)
        {
            return;
        }

        // StTime.DELTA_TIME is used rather than Unity's delta, so play time follows the game's own
        // time scale.
        PLAY_TIME += StTime.DELTA_TIME;
        // The cap is 60 × 60 − 1 = 3599 seconds, just under one hour.
        if (PLAY_TIME > (60f * 60f) - 1.0f)
        {
            PLAY_TIME = (60f * 60f) - 1.0f;
        }

        return;
    }

	/// <summary>
	/// Steps physics once per frame by the game delta. Pausing skips the step, so physics objects
	/// stay where they are.
	/// </summary>
	void LateUpdate ()
    {
        if(PAUSE)
        {
            return;
        }

        Physics.Simulate(StTime.DELTA_TIME);
    }

    /// <summary>
    /// Clears static references and pause state so the next scene does not see objects from this
    /// one, then releases this scene's bundle and task groups.
    /// </summary>
    void OnDestroy()
    {
        m_enemyManager = null;
        m_cutInManager = null;
        m_player = null;

        m_eListF = null;
        m_eListB = null;
        m_eCameraInListF = null;
        m_eCameraInListB = null;
        PAUSE = false;

        StPauser.init();
        StTime.resetSlow();

        // アセットバンドルの読み込んだものは消す
        StAssetBundleManager.deleteGroup("GameScene");
        StMonoBehaviourTaskManager.removeGroup("GameScene");
        StPadController.resetVibrationDevice();
    }

    public static void initTitle()
    {
    }

    /// <summary>
    /// Places the fall-out height 4.5 units below the camera's bottom limit, so a bottom of -10
    /// gives -14.5. It replaces the default of -3.
    /// </summary>
    public static void setupHoleHeight(float cameraBottom)
    {
        GameSceneManager.HOLE_DOWN_Y = cameraBottom - 4.5f;
    }

    public static void playSe(int id)
    {
        StSoundManager.playSe(id);
    }

    public static void playVoice(int id)
    {
        StSoundManager.playVoice(id);
    }

    /// <summary>
    /// Linear scan from the end; an id already in the list is not added twice.
    /// </summary>
    public static void addGallaryFlag(int id)
    {
        for (int i = GameSceneManager.GALLARY_FLAG_LIST.Count-1; i >= 0; --i)
        {
            if(GALLARY_FLAG_LIST[i] == id)
            {
                return;
            }
        }

        GameSceneManager.GALLARY_FLAG_LIST.Add(id);
    }

    /// <summary>
    /// Returns 0 if either list is null, for example after OnDestroy; otherwise front plus back
    /// counts.
    /// </summary>
    public static int getEnemyCount()
    {
        if(m_eListF == null)
        {
            return 0;
        }

        if (m_eListB == null)
        {
            return 0;
        }

        return m_eListB.Count + m_eListF.Count;
    }

    /// <summary>
    /// Adds cb to the front list when lineFront is true and to the back list otherwise, ignoring
    /// duplicates. The lists must exist, which Awake ensures.
    /// </summary>
    public static void registEnemy(bool lineFront, CharacterBase cb)
    {
        List<CharacterBase> lst = null;

        if (lineFront)
        {
            lst = m_eListF;
        }
        else
        {
            lst = m_eListB;
        }

        for (int i = 0; i < lst.Count; i++)
        {
            if (cb == lst[i])
            {
                return;
            }
        }

        lst.Add(cb);
    }

    /// <summary>
    /// Removes cb from the list chosen by lineFront; nothing happens if it is not in that list.
    /// </summary>
    public static void registOutEnemy(bool lineFront, CharacterBase cb)
    {
        List<CharacterBase> lst = null;

        if (lineFront)
        {
            lst = m_eListF;
        }
        else
        {
            lst = m_eListB;
        }
        lst.Remove(cb);
    }

    /// <summary>
    /// Refills both camera-in lists from the registered lists, keeping enemies whose checkCameraIn
    /// returns true.
    /// </summary>
    public static void updateCameraInEnemy()
    {
        m_eCameraInListF.Clear();
        m_eCameraInListB.Clear();

        for (int i = 0; i < m_eListF.Count; i++)
        {
            if (m_eListF[i].checkCameraIn())
            {
                m_eCameraInListF.Add(m_eListF[i]);
            }
        }

        for (int i = 0; i < m_eListB.Count; i++)
        {
            if (m_eListB[i].checkCameraIn())
            {
                m_eCameraInListB.Add(m_eListB[i]);
            }
        }
    }

    /// <summary>
    /// Drops cb from both camera-in lists at once, so it disappears before the next rebuild in
    /// Update.
    /// </summary>
    public static void removeCameraInEnemy(CharacterBase cb)
    {
        m_eCameraInListF.Remove(cb);
        m_eCameraInListB.Remove(cb);
    }

    /// <summary>
    /// Calls summonDestroy(true) on every registered enemy, front and back, which requires each of
    /// them to be an EnemyBaseEa.
    /// </summary>
    public static void destroySummonEnemy()
    {
        for (int i = 0; i < m_eListF.Count; i++)
        {
            ((EnemyBaseEa)m_eListF[i]).summonDestroy(true);
        }

        for (int i = 0; i < m_eListB.Count; i++)
        {
            ((EnemyBaseEa)m_eListB[i]).summonDestroy(true);
        }
    }

    /// <summary>
    /// Both counters rise by c and are clamped to 9,999,999; the clamp only limits the upper end.
    /// </summary>
    public static void spiritAdd(int c)
    {
        SPIRIT_COUNT += c;
        SPIRIT_COUNT_TOTAL += c;

        //9999999をMAX表示とする
        if (SPIRIT_COUNT > 9999999)
        {
            SPIRIT_COUNT = 9999999;
        }

        if (SPIRIT_COUNT_TOTAL > 9999999)
        {
            SPIRIT_COUNT_TOTAL = 9999999;
        }
    }

    /// <summary>
    /// Growth depends on stock, not on the gauge: with 3 of 3 stocked, added spirits change
    /// nothing.
    /// </summary>
    public static void spiritAddSkill(int c)
    {
        //スキル累計は、歯車が最小アクセサリー数よりも下だった場合増える仕様に変更
        if (SKILL_STOCK < SKILL_STOCK_MAX)
        {
            SKILL_GAUGE += c;

            //上への上限制限を加えないと、いくらでも保持してもらえてしまう
        }
    }

    /// <summary>
    /// The running combo is clamped to 9999 before the maximum is updated.
    /// </summary>
    public static void comboAdd(int c)
    {
        COMBO_COUNT += c;

        //9999をMAX表示とする
        if (COMBO_COUNT > 9999)
        {
            COMBO_COUNT = 9999;
        }

        if (COMBO_MAX_COUNT < COMBO_COUNT)
        {
            COMBO_MAX_COUNT = COMBO_COUNT;
        }
    }

    public static void killCountAdd(int c = 1)
    {
        KILL_COUNT += c;

        //9999をMAX表示とする
        if (KILL_COUNT > 9999)
        {
            KILL_COUNT = 9999;
        }
    }

    /// <summary>
    /// IDs are kept as a plain list, so adding the same id twice stores it twice, and
    /// removeSummonID removes one copy.
    /// </summary>
    public static void addSummonID(int id)
    {
        m_summonIDLst.Add(id);
    }

    public static void removeSummonID(int id)
    {
        m_summonIDLst.Remove(id);
    }

    /// <summary>
    /// Active summon objects, used for recall, regrouping and follow-slot allocation below.
    /// </summary>
    public static void addSummonChara(SummonCharacterBase scb)
    {
        m_summonActList.Add(scb);
    }

    public static void removeSummonChara(SummonCharacterBase scb)
    {
        m_summonActList.Remove(scb);
    }

    /// <summary>
    /// True when id is in the summon ID list; checkSummonID gives the opposite answer.
    /// </summary>
    public static bool checkSummonActive(int id)
    {
        for (int i = 0; i < m_summonIDLst.Count; i++)
        {
            if (id == m_summonIDLst[i])
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// An id of -1 recalls every active summon; any other value recalls only the summons reporting
    /// that ID.
    /// </summary>
    public static void forcedReturnSummonID(int id = -1)
    {
        //召喚コキュ戻せ炎
        if (id == -1)
        {
            for (int i = 0; i < m_summonActList.Count; i++)
            {
                m_summonActList[i].forcedReturn();
            }
        }
        else
        {
            for (int i = 0; i < m_summonActList.Count; i++)
            {
                if (id == m_summonActList[i].getSummonID())
                {
                    m_summonActList[i].forcedReturn();
                }
            }
        }
    }

    public static void forcedConveneSummon()
    {
        for (int i = 0; i < m_summonActList.Count; i++)
        {
            m_summonActList[i].forcedConvene();
        }
    }

    /// <summary>
    /// Returns the lowest follow slot from 0 to 4 that no active summon holds. With slots 0 and 1
    /// taken it returns 2; with all five taken it returns 0.
    /// </summary>
    public static int getNextSummonFollowPositionID()
    {
        //空いている番号を探す
        bool taken = false;

        for (int i = 0; i < 5; i++)
        {
            taken = false;

            for (int j = 0; j < m_summonActList.Count; j++)
            {
                if (m_summonActList[j].getFollowPositionID() == i)
                {
                    taken = true;
                    break;
                }
            }

            if (taken)
            {
                continue;
            }

            return i;
        }

        return 0;
    }

    /// <summary>
    /// True when id is not yet in the summon ID list.
    /// </summary>
    public static bool checkSummonID(int id)
    {
        for (int i = 0; i < m_summonIDLst.Count; i++)
        {
            if (id == m_summonIDLst[i])
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Both conditions are needed: at least one continue left and a pool of at least the current
    /// price. A pool of 999 against a price of 1000 fails.
    /// </summary>
    public static bool checkContinue()
    {
        if (getContinueUseCount() > 0 && SPIRIT_COUNT_TOTAL >= CONTINUE_NEED_SPIRIT)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Clamped at zero. After checkContinue passes, the pool already covers the price.
    /// </summary>
    public static void consumeRivivalSpirit()
    {
        SPIRIT_COUNT_TOTAL -= CONTINUE_NEED_SPIRIT;

        if (SPIRIT_COUNT_TOTAL < 0)
        {
            SPIRIT_COUNT_TOTAL = 0;
        }
    }

    /// <summary>
    /// Depends only on CONTINUE_COUNT: 0 gives 1000, 1 gives 2000, 2 gives 3000.
    /// </summary>
    public static void continueNeedSpiritNext()
    {
        CONTINUE_NEED_SPIRIT = 1000 + 1000 * CONTINUE_COUNT;
    }

    /// <summary>
    /// Saved skill level minus continues used, floored at zero. Level 2 with one continue used
    /// leaves 1.
    /// </summary>
    public static int getContinueUseCount()
    {
        int c = LocalSaveManager.getSkillLv((int)SkillIndex.INDEX.S_LIFE_SS);

        c -= CONTINUE_COUNT;

        if (c < 0)
        {
            c = 0;
        }

        return c;
    }

    /// <summary>
    /// Phase 10 uses this to block pausing while the slow-motion finish effect is running.
    /// </summary>
    public static bool checkFinishEffect()
    {
        return StTime.checkSlow();
    }

    //アセットバンドルの読込
    public void loadAssetBundles()
    {
        // アセットバンドルの管理グループを登録する
        StAssetBundleManager.setCurrentGroup("GameScene", false);

        // Only queues paths under the GameScene group. Loading completes later, and phaseStart
        // polls checkFinishLoad before createObjects reads any asset.
        string path = StAssetBundleManager.AssetsBundlePath;
        string target = string.Empty;

        target = "commonresources/sound";
        StAssetBundleManager.addLoadList(path + target);

        target = "commonresources/common";
        StAssetBundleManager.addLoadList(path + target);

        target = "effectresources/effectset_01";
        StAssetBundleManager.addLoadList(path + target);

        target = "effectresources/effectset_02";
        StAssetBundleManager.addLoadList(path + target);

        target = "effectresources/effectset_03";
        StAssetBundleManager.addLoadList(path + target);

        target = "character/charactercommon";
        StAssetBundleManager.addLoadList(path + target);

        target = "character/bs";
        StAssetBundleManager.addLoadList(path + target);

        //もしかしたら使用しているID分だけにする改修をしてunload処理をかける予想
        for (int i = 1; i < 21; ++i)
        {
            // Loop values 1 to 20 give chara_01 through chara_20.
            target = "character/actiontexture/chara_" + i.ToString("00");
            StAssetBundleManager.addLoadList(path + target);
        }
			
        target = "character/action";
        StAssetBundleManager.addLoadList(path + target);

        // Only the localisation bundle matching the game language is loaded, Japanese or the
        // English one for every other language.
        if (StLanguage.getGameLanguage() == StLanguage.LANGUAGE.JAPANESE)
        {
            target = "actionsceneresources/action_localize.jp";
            StAssetBundleManager.addLoadList(path + target);
        }
        else
        {
            target = "actionsceneresources/action_localize.en";
            StAssetBundleManager.addLoadList(path + target);
        }

        target = "actionsceneresources/actioncommon";
        StAssetBundleManager.addLoadList(path + target);

        target = "actionsceneresources/actionui";
        StAssetBundleManager.addLoadList(path + target);

        target = "actionsceneresources/actionobjects";
        StAssetBundleManager.addLoadList(path + target);

        target = "actionsceneresources/stageinfo";
        StAssetBundleManager.addLoadList(path + target);

        target = "actionsceneresources/stage_model/stagemodelcommon";
        StAssetBundleManager.addLoadList(path + target);

        target = string.Format("actionsceneresources/stage_model/stage{0:00}_{1:00}_model", AREA_ID, STAGE_ID);
        StAssetBundleManager.addLoadList(path + target);

        // The difficulty index is appended, so area 1, stage 1 at difficulty 0 gives
        // stage01_01_placement_00.
        target = string.Format("actionsceneresources/stage_placement/stage{0:00}_{1:00}_placement_{2:00}", AREA_ID, STAGE_ID, m_fileDifficult);
        StAssetBundleManager.addLoadList(path + target);
    }

    //生成処理を行う
    public void createObjects()
    {
        // Must run only after the bundles from loadAssetBundles have loaded. It instantiates the
        // managers, camera, light, player, UI and stage, then sets the static references and the
        // start position.
        GameObject prefab = null;
        GameObject obj = null;

        string file = string.Empty;

        file = "Assets/GameResource/ActionSceneResources/DamageManager.prefab";
        prefab = StAssetBundleManager.getAsset<GameObject>(file);
        obj = GameObject.Instantiate(prefab);
        m_damageManager = obj.GetComponent<DamageManager>();

        file = "Assets/GameResource/ActionSceneResources/SpiritManager.prefab";
        prefab = StAssetBundleManager.getAsset<GameObject>(file);
        obj = GameObject.Instantiate(prefab);
        m_spiritManager = obj.GetComponent<SpiritManager>();

        file = "Assets/GameResource/ActionSceneResources/GameCommonEffectManager.prefab";
        prefab = StAssetBundleManager.getAsset<GameObject>(file);
        obj = GameObject.Instantiate(prefab);

        file = "Assets/GameResource/ActionSceneResources/CombiSummonEffectManager.prefab";
        prefab = StAssetBundleManager.getAsset<GameObject>(file);
        obj = GameObject.Instantiate(prefab);

        file = "Assets/GameResource/ActionSceneResources/EnemyManager.prefab";
        prefab = StAssetBundleManager.getAsset<GameObject>(file);
        obj = GameObject.Instantiate(prefab);
        m_enemyManager = obj.GetComponent<EnemyManager>();

        // 攻撃パラメータはシーンに置いたまま（推定：バンドルに該当プレハブがないため）
        obj = GameObject.Find("GameParamManager");
        // Taken from the scene by name rather than from a bundle, and left unset when no such
        // object exists.
        if (obj != null) m_paramManager = obj.GetComponent<GameParamManager>();

        file = "Assets/GameResource/ActionSceneResources/ActionMainCamera.prefab";
        prefab = StAssetBundleManager.getAsset<GameObject>(file);
        obj = GameObject.Instantiate(prefab);
        m_cameraShake = obj.GetComponent<CameraShake>();

        file = "Assets/GameResource/ActionSceneResources/ActionLight.prefab";
        prefab = StAssetBundleManager.getAsset<GameObject>(file);
        obj = GameObject.Instantiate(prefab);

        file = "Assets/GameResource/ActionSceneResources/PlayerSet.prefab";
        prefab = StAssetBundleManager.getAsset<GameObject>(file);
        obj = GameObject.Instantiate(prefab);

        // The player and lock-on objects are looked up as named children of the instantiated
        // player set.
        m_playerDev = obj.transform.Find("Saizo").gameObject;
        m_lockOnDev = obj.transform.Find("LockOn").gameObject;

        file = "Assets/GameResource/ActionSceneResources/ActionSceneUICamera.prefab";

        prefab = StAssetBundleManager.getAsset<GameObject>(file);
        obj = GameObject.Instantiate(prefab);
        // Both the UI manager and the talk window come from the UI camera prefab, found by child
        // path.
        m_uiManager = obj.transform.Find("GameSceneUICanvas").GetComponent<GameSceneUIManager>();
        m_eventManager = obj.transform.Find("GameSceneUICanvas2").Find("TalkWindow").GetComponent<TalkWindow>();

        StageData stageData = null;

        // For example, area 1, stage 2 reads Stage01_02.asset. Its BGM ID replaces the default
        // start track.
        file = "Assets/GameResource/ActionSceneResources/MapData/StageParam/Stage" + AREA_ID.ToString("00") + "_" + STAGE_ID.ToString("00") + ".asset";
        stageData = StAssetBundleManager.getAsset<StageData>(file);

        m_startBgm = stageData.m_bgmID;

        file = string.Format("Assets/GameResource/ActionSceneResources/MapData/StageModel/Stage{0:00}_{1:00}_model/Stage{0:00}_{1:00}.prefab", AREA_ID, STAGE_ID);
        prefab = StAssetBundleManager.getAsset<GameObject>(file);
        obj = GameObject.Instantiate(prefab);
        // The stage model sits at the world origin, and the placement prefab is also created at
        // the origin with default rotation.
        obj.transform.localPosition = Vector3.zero;

        file = string.Format("Assets/GameResource/ActionSceneResources/MapData/StagePlacement/Stage{0:00}_{1:00}_Placement_{2:00}.prefab", AREA_ID, STAGE_ID, m_fileDifficult);
        prefab = StAssetBundleManager.getAsset<GameObject>(file);
        obj = GameObject.Instantiate(prefab, Vector3.zero, default(Quaternion));
        m_mapObjectsParent = obj.transform;

        StageStartSetter setter = obj.GetComponent<StageStartSetter>();

        // Without a StageStartSetter on the placement, the player is not positioned or parented,
        // the camera gets no bounds and no start event is set.
        if (setter != null)
        {
            m_eventStart = setter.getStartEvent();
            m_eventStartChara = setter.getStartEventChara();

            m_lockOnDev.transform.SetParent(m_mapObjectsParent, false);
            m_playerDev.transform.SetParent(m_mapObjectsParent, false);
            m_playerDev.transform.position = setter.getStartPosition();

            // Camera bounds come from the stage data, and the same bottom value sets the fall-out
            // height.
            m_cameraShake.setup(m_playerDev.transform, stageData.m_cameraL, stageData.m_cameraR, stageData.m_cameraT, stageData.m_cameraB);
            setupHoleHeight(stageData.m_cameraB);

            if (setter.checkStartCameraFix())
            {
                // A fixed start camera also prepares the camera for the opening event.
                m_cameraShake.fixV2(true, setter.getStartCameraFixPos());//プレイヤーの上下移動を止める
                m_cameraShake.setupStartEvent();
            }
        }
    }

    /// <summary>
    /// Pausing suspends pausable objects, makes the GameScene task group skip its updates and
    /// disables the player component. Resuming undoes all three. PAUSE is set last, so LateUpdate
    /// stops or restarts physics from the next step.
    /// </summary>
    public void pause(bool flag)
    {
        if (!flag)
        {
            StPauser.Resume();
            StMonoBehaviourTaskManager.setSkipUpdate("GameScene", 0);

            m_player.enabled = true;
        }
        else
        {
            StPauser.Pause();
            StMonoBehaviourTaskManager.setSkipUpdate("GameScene", (int)StMonoBehaviourTaskManager.SKIP_UPDATE.PAUSE);

            m_player.enabled = false;
        }

        PAUSE = flag;
    }

    public static bool checkPause()
    {
        return PAUSE;
    }

    /// <summary>
    /// True only during normal play, phase 10; events, menus and results all count as not playing.
    /// </summary>
    public static bool checkGamePlay()
    {
        if (GAME_PHASE == 10)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Called from Update while m_phase is 0. Each call runs one step, so steps such as fade-in
    /// waiting span several frames.
    /// </summary>
    public void phaseStart()
    {
        if (!LOAD_ASSET_BUNDLE)
        {
            switch (m_phaseStart)
            {
                case 0:
                    {
                        StageStartSetter setter = m_setterDev;

                        if (setter != null)
                        {
                            // If no placement parent was found by name in Start, the setter's own
                            // transform is used as the parent.
                            if (m_mapObjectsParent == null)
                            {
                                m_mapObjectsParent = setter.transform;
                            }

                            m_lockOnDev.transform.SetParent(m_mapObjectsParent, false);
                            m_playerDev.transform.SetParent(m_mapObjectsParent, false);
                            m_playerDev.transform.position = setter.getStartPosition();

                            m_eventStart = setter.getStartEvent();
                            m_eventStartChara = setter.getStartEventChara();

                            if (setter.checkStartCameraFix())
                            {
                                m_cameraShake.fixV2(true, setter.getStartCameraFixPos());//プレイヤーの上下移動を止める
                            }
                        }

                        // On this path m_startBgm is still the default track, since only
                        // createObjects reads it from stage data.
                        StSoundManager.playBgm(m_startBgm, true);
                        CommonSystem.fadeStart(FadeSystem.FADE.IN, 0.5f);

                        CommonSystem.showNowLoading(false);

                        ++m_phaseStart;
                    }
                    break;

                case 1:
                    {
                        // Waits for the 0.5 second fade-in before the opening event starts.
                        if (CommonSystem.isFadeActive() == false)
                        {
                            ++m_phaseStart;
                        }
                        break;
                    }

                case 2:
                    {
                        // The player and any extra start characters are registered as event actors
                        // before event mode is switched on. m_phase then becomes 10, which hands
                        // over to phase 50 while EVENT is set.
                        m_eventManager.eventStart(m_eventStart);

                        m_eventManager.resetActionEventChara();
                        m_eventManager.addActionEventChara(m_player);
                        if (m_eventStartChara != null)
                        {
                            for (int i = 0; i < m_eventStartChara.Count; i++)
                            {
                                m_eventManager.addActionEventChara(m_eventStartChara[i]);
                            }
                        }

                        m_eventManager.shiftEventModeChara(true);

                        ++m_phaseStart;
                        m_phase = 10;
                    }
                    break;

                default:
                    break;
            }
        }
        else
        {
            // The bundle path adds loading, waiting and object creation before the same BGM, fade
            // and event steps as the scene-object path.
            switch (m_phaseStart)
            {
                case 0:
                {
                    loadAssetBundles();
                    ++m_phaseStart;
                }
                break;

                case 1:
                {
                    // Stays on this step each frame until all queued bundles report loaded.
                    if(StAssetBundleManager.checkFinishLoad() == false)
                    {
                        break;
                    }

                    ++m_phaseStart;
                    break;
                }

                case 2:
                {
                    // Runs one frame after loading finishes, so every asset path used in
                    // createObjects is available.
                    createObjects();

                    ++m_phaseStart;
                    break;
                }

                case 3:
                    {
                        StSoundManager.playBgm(m_startBgm, true);
                        CommonSystem.fadeStart(FadeSystem.FADE.IN, 0.5f);

                        CommonSystem.showNowLoading(false);

                        ++m_phaseStart;
                    }
                    break;

                case 4:
                    {
                        if (CommonSystem.isFadeActive() == false)
                        {
                            ++m_phaseStart;
                        }
                        break;
                    }

                case 5:
                    {
                        m_eventManager.eventStart(m_eventStart);

                        m_eventManager.resetActionEventChara();
                        m_eventManager.addActionEventChara(m_player);
                        if (m_eventStartChara != null)
                        {
                            for (int i = 0; i < m_eventStartChara.Count; i++)
                            {
                                m_eventManager.addActionEventChara(m_eventStartChara[i]);
                            }
                        }

                        m_eventManager.shiftEventModeChara(true);

                        ++m_phaseStart;
                        m_phase = 10;
                    }
                    break;

                default:
                    break;
            }
        }
    }
}
