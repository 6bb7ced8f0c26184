/*
 * Drives the title scene as a phase machine that advances in Update, one step per frame. It can
 * first load the title asset bundles and build the screens from them. It then loads system save
 * data, creating it when the validity check reports an error, and reads the three save slots. Only
 * after that does it fade in, play a title call and open the title. From the title, the player
 * moves between the save data menu, the option menu and a quit confirmation. In each case one
 * phase opens a screen and the next phase polls for input.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;
using Talvenor;

public class TitleSceneManager : MonoBehaviour
{
    // アセットバンドルロードトリガー
    [SerializeField]
    private bool LOAD_ASSET_BUNDLE;

    // タイトル背景
    [SerializeField]
    private TitleBg m_titleBg;

    // タイトルの画像
    [SerializeField]
    private TitleMain m_mainTitle;

    // セーブデータ画面
    [SerializeField]
    private TitleSaveData m_savedataMenu;

    // オプション画面
    [SerializeField]
    private TitleOption m_optionMenu;

    // ゲーム終了確認画像
    [SerializeField]
    private GameObject m_gameEndObj;

    // 音テスト
    [SerializeField]
    private DebugSoundTest m_debugSoundTest;

    // フェーズ
    private int m_phase;

    // 戻ってくる際のフェーズ
    private int m_phaseReturn;

    // フェーズ初期化
    private int m_phaseStart;

    // バックアップ用システムデータ
    private SaveDataSystem m_sysData;

    // セーブデータ
    private SaveData[] m_saveData = new SaveData[3];

    // タイトルコール音声コード
    private int[] m_titleVoiceList = new int[]{
    56,     // 0
    125,    // 1
    225,    // 2
    325,    // 3
    425,    // 4
    526,    // 5
    627,    // 6
    727,    // 7
    827,    // 8
    929,    // 9
    1005,   // 10
    60};    // 全員
    
    // 初期化
    private void Start()
    {
        // BGMを止める
        StSoundManager.stopBgm(0);

        // ガイダンス無し
        CommonSystem.setGuidanceActive(false);
    }

    // 更新
    private void Update()
    {
        // Startup order is 0, 100, 101 (going through 102 and back to 101 on a validity error),
        // 200 to 206, then 1, 2, 3 and 4.
        switch (m_phase)
        {
            // 初期化
            case 0:
                phaseStart();
                break;

            case 1:
                // Saves are loaded by now, so the screen fades in over 0.5 seconds and the loading
                // indicator is hidden.
                CommonSystem.fadeStart(FadeSystem.FADE.IN, 0.5f);
                CommonSystem.showNowLoading(false);
                m_phase++;
                break;

            // フェードが開いたらタイトルを開く
            case 2:
                // フェードが開いたらタイトルを開く
                if (!CommonSystem.isFadeActive())
                {
                    // タイトルコール
                    StSoundManager.playVoice(getTitleCallVoiceID());
                    // The unlock list reads all three slots, which the startup order has already
                    // filled.
                    m_mainTitle.setupCharacterOpen(getCharaOpenList());
                    m_mainTitle.open();
                    m_phase++;
                }
                break;

            // ボタン押下でメニューへ
            case 3:
                // Once the title allows it, the save data window receives the slot array and each
                // slot's timestamp. A zero timestamp shows as dashes there.
                if (m_mainTitle.checkNextEnable())
                {
                    StSoundManager.playBgm(1, true);

                    // セーブデータを設定
                    m_savedataMenu.setSaveData(m_saveData);
                    m_savedataMenu.setDate(0, m_saveData[0].m_saveDate);
                    m_savedataMenu.setDate(1, m_saveData[1].m_saveDate);
                    m_savedataMenu.setDate(2, m_saveData[2].m_saveDate);

                    m_phase++;
                }

                break;

            // Waits on the title screen: A, X or Y opens the save data menu, and B opens the quit
            // confirmation.
            case 4:
                // セーブデータ画面へ
                if (StPadController.getTrigger(StPadController.KEY.A) ||
                    StPadController.getTrigger(StPadController.KEY.X) ||
                    StPadController.getTrigger(StPadController.KEY.Y))
                {
                    // 通常遷移
                    {
                        m_titleBg.setBg(1);

                        m_mainTitle.close();
                        m_savedataMenu.open();

                        m_phase++;

                        StSoundManager.playSe(1);
                    }
                    
                }
                // ゲーム終了確認へ
                else if (StPadController.getTrigger(StPadController.KEY.B))
                {
                    m_phase = 20;
                    StSoundManager.playSe(2);
                }
                break;

            // Polls the save data menu each frame for a request to go to options or back to the
            // title. Going back reuses phase 4 without fading again or reloading saves.
            case 5:
                // オプション画面へ
                if (m_savedataMenu.checkShiftOption())
                {
                    m_phase = 10;
                }
                // タイトル画面へ
                else if (m_savedataMenu.checkShiftTitle())
                {
                    m_mainTitle.openBack();
                    m_savedataMenu.close();

                    m_phase = 4;
                    CommonSystem.setGuidanceActive(false);
                }
                break;

            // Opens the option menu once. Phase 11 then waits until the menu asks to return,
            // reopens the save data menu and goes back to phase 5.
            case 10:
                m_optionMenu.open();
                m_phase++;
                break;

            case 11:
                if (m_optionMenu.checkShiftSaveData())
                {
                    m_optionMenu.close();
                    m_savedataMenu.open();

                    m_phase = 5;
                }
                break;

            // Shows the quit window and its guidance once. Phase 21 then quits on A, or on B hides
            // both and returns to phase 4.
            case 20:
                m_gameEndObj.SetActive(true);
                CommonSystem.guidance(5);
                m_phase++;
                break;

            case 21:
                if (StPadController.getTrigger(StPadController.KEY.A))
                {
                    StSoundManager.playSe(1);
                    Application.Quit();
                }
                else if (StPadController.getTrigger(StPadController.KEY.B))
                {
                    m_gameEndObj.SetActive(false);
                    CommonSystem.setGuidanceActive(false);
                    m_phase = 4;

                    StSoundManager.playSe(2);
                }
                break;

            // セーブデータロード
            case 100:
                // Loads with index -1, the result that phase 101 treats as system data. Completion
                // is polled in the next phase.
                LocalSaveManager.loadData(-1);
                m_phase++;
                break;
            
            case 101:
                if (LocalSaveManager.checkSaveLoadEnd())
                {
                    // 正当性エラー
                    if (LocalSaveManager.checkError() == 1)
                    {
                        // Error code 1 leads to phase 102, which creates new system data, saves it
                        // and returns to phase 101 to poll again.
                        m_phase++;
                        break;
                    }

                    LocalSaveManager.startParamSystem();

                    // バックアップ保存
                    m_sysData = LocalSaveManager.SAVE_DATA_SYSTEM;

                    // System data is ready, so slot loading starts.
                    m_phase = 200;
                }
                break;

            // セーブデータ作成
            case 102:
                // Fresh system parameters are saved with index -1, and phase 101 then waits on
                // checkSaveLoadEnd again before reading them.
                LocalSaveManager.initParamSystem();
                LocalSaveManager.saveData(-1, true);
                m_phase = 101;
                break;

            // 3つのデータを読み込む
            case 200:
                // Slots load one at a time. Each even phase starts a load, and the following odd
                // phase copies LocalSaveManager.SAVE_DATA into the slot once it finishes, so each
                // copy is taken before the next load starts.
                LocalSaveManager.loadData(0);
                m_phase++;
                break;

            case 201:
                if (LocalSaveManager.checkSaveLoadEnd())
                {
                    m_saveData[0] = LocalSaveManager.SAVE_DATA;
                    m_phase++;
                }
                break;

            case 202:
                LocalSaveManager.loadData(1);
                m_phase++;
                break;

            case 203:
                if (LocalSaveManager.checkSaveLoadEnd())
                {
                    m_saveData[1] = LocalSaveManager.SAVE_DATA;
                    m_phase++;
                }
                break;

            case 204:
                LocalSaveManager.loadData(2);
                m_phase++;
                break;

            case 205:
                if (LocalSaveManager.checkSaveLoadEnd())
                {
                    m_saveData[2] = LocalSaveManager.SAVE_DATA;
                    m_phase++;
                }
                break;

            case 206:
                // フェード開始
                m_phase = 1;
                break;
        }
    }

    // 削除時
    private void OnDestroy()
    {
        // Deletes the group name that loadAssetBundles sets, when this object is destroyed.
        StAssetBundleManager.deleteGroup("TitleScene");
    }

    // フェーズ初期化
    public void phaseStart()
    {
        // アセットバンドルを使用しない場合はロード無し
        if (!LOAD_ASSET_BUNDLE)
        {
            // Without bundles, only step 0 exists, and it jumps straight to save loading.
            switch (m_phaseStart)
            {
                // ロード不必要
                case 0:
                    m_phase = 100;
                    break;
            }
        }
        else
        {
            switch (m_phaseStart)
            {
                // ファイルの読み込み開始
                case 0:
                    // Step 0 queues the bundles, step 1 waits for them, step 2 builds the screens
                    // and step 3 hands over to phase 100. createObjects must come after the
                    // finished load because it reads an asset from these bundles.
                    loadAssetBundles();
                    m_phaseStart++;
                    break;

                // ファイルの読み込み中
                case 1:
                    if (StAssetBundleManager.checkFinishLoad())
                    {
                        m_phaseStart++;
                    }
                    break;

                case 2:
                    createObjects();
                    m_phaseStart++;
                    break;

                case 3:
                    m_phase = 100;
                    break;
            }
        }
    }

    public void loadAssetBundles()
    {
        // Makes TitleScene the current group before queuing. OnDestroy deletes the same group
        // name.
        StAssetBundleManager.setCurrentGroup("TitleScene", false);

        string path = StAssetBundleManager.AssetsBundlePath;
        string name = string.Empty;

        // 字幕データ
        if (StLanguage.getGameLanguage() == StLanguage.LANGUAGE.JAPANESE) name = "titlesceneresources/title_localize.jp";
        else name = "titlesceneresources/title_localize.en";
        // Any language other than Japanese gets the .en localized bundle.
        StAssetBundleManager.addLoadList(path + name);

        // タイトルUIデータ
        name = "titlesceneresources/titleui";
        StAssetBundleManager.addLoadList(path + name);

        // タイトルデモデータ
        name = "titlesceneresources/titledemo";
        StAssetBundleManager.addLoadList(path + name);

        // タイトルオブジェクトデータ
        name = "titlesceneresources/titleobjects";
        StAssetBundleManager.addLoadList(path + name);
    }

    public void createObjects()
    {
        // タイトル背景
        {
            // Instantiates one prefab and takes the screens from its named children, overwriting
            // the serialized references. If a child name no longer matches, Find returns null and
            // the GetComponent call on it throws.
            var asset = StAssetBundleManager.getAsset<GameObject>("Assets/GameResource/TitleSceneResources/TitleAll.prefab");
            var inst = Instantiate(asset);

            m_titleBg = inst.transform.Find("TitleBgCanvas").GetComponent<TitleBg>();
            m_mainTitle = inst.transform.Find("TitleCanvas").GetComponent<TitleMain>();
            m_savedataMenu = inst.transform.Find("SaveDataCanvas").GetComponent<TitleSaveData>();
            m_optionMenu = inst.transform.Find("OptionCanvas").GetComponent<TitleOption>();
            m_gameEndObj = inst.transform.Find("GameEndCanvas").gameObject;
        }
    }

    // 解放メンバー開放ステータスを取得
    public List<bool> getCharaOpenList()
    {
        List<bool> list = new List<bool>();

        // One entry per character index from 0 to 11. A character counts as unlocked if any slot
        // with a nonzero save date has flag 500 plus the index set to 1, so empty slots are
        // ignored. For example, if only slot 2 is in use and its flag 503 is 1, entry 3 is true.
        for (int i = 0; i < 12; i++)
        {
            list.Add(false);

            if (m_saveData[0].m_saveDate != 0 && m_saveData[0].m_flag[500 + i] == 1) list[i] = true;
            if (m_saveData[1].m_saveDate != 0 && m_saveData[1].m_flag[500 + i] == 1) list[i] = true;
            if (m_saveData[2].m_saveDate != 0 && m_saveData[2].m_flag[500 + i] == 1) list[i] = true;
        }

        return list;
    }

    // 開始ごえIDを取得
    public int getTitleCallVoiceID()
    {
        // Candidates come from unlocked characters 1 to 11 in the page order below, and index 0
        // never adds a voice.
        List<bool> list = getCharaOpenList();
        List<int> idList = new List<int>();

        // 1ページ
        if (list[1] == true) idList.Add(m_titleVoiceList[0]);
        if (list[2] == true) idList.Add(m_titleVoiceList[1]);
        if (list[3] == true) idList.Add(m_titleVoiceList[2]);
        if (list[7] == true) idList.Add(m_titleVoiceList[3]);
        // 2ページ
        if (list[6] == true) idList.Add(m_titleVoiceList[4]);
        if (list[4] == true) idList.Add(m_titleVoiceList[5]);
        if (list[5] == true) idList.Add(m_titleVoiceList[6]);
        if (list[8] == true) idList.Add(m_titleVoiceList[7]);
        // 3ページ
        if (list[9] == true) idList.Add(m_titleVoiceList[8]);
        if (list[10] == true) idList.Add(m_titleVoiceList[9]);
        if (list[11] == true) idList.Add(m_titleVoiceList[10]);

        // プレイヤー解放が11人以上で全員の音声追加
        if (idList.Count >= 11) idList.Add(m_titleVoiceList[11]);

        // With all eleven characters unlocked the count is 11, so the group voice joins as a
        // twelfth candidate. With none unlocked, 0 is returned and passed to playVoice.
        // Random.Range with int bounds excludes the upper bound, so it picks an index from 0 to
        // Count - 1.
        if (idList.Count <= 0) return 0;
        else return idList[Random.Range(0, idList.Count)];
    }
}
