/*
 * Runs the skill tree screen as a per-frame state machine in Update, keyed on m_phase. Phase 0
 * calls phaseStart every frame until it moves m_phase to 10. With LOAD_ASSET_BUNDLE set, that
 * startup registers bundles, waits for them, and then instantiates the prefab to obtain
 * m_skillTree. Phases 10 to 13 fade the screen in, wait for the open input, and then handle
 * selection. Phases 20 to 25 run the reset window and return to 13. OnDestroy clears the static
 * instance, deletes the bundle group and saves.
 */
using UnityEngine;
using Talvenor;

/// <summary>
/// スキルツリーシーン　管理クラス
/// </summary>
public class SkillTreeSceneManager : MonoBehaviour {
    /// <summary>
    /// Set in Start and cleared in OnDestroy, so it is non-null only while this scene object
    /// exists.
    /// </summary>
    public static SkillTreeSceneManager m_instance = null;

    //ローカルのアセットバンドルを使用するか
    [SerializeField] private bool LOAD_ASSET_BUNDLE;

    /// <summary>
    /// シングルトン初期化
    /// </summary>
    void Start() {
        m_instance = this;

		//ガイダンス発動
		CommonSystem.guidance(41);
    }

    private void Update() {
        switch (m_phase) {
            case 0:
                phaseStart();
                break;
            case 10:
                // Phase 10 runs for a single frame: it starts the fade and hides the loading icon,
                // then advances to 11.
                StPadController.setActiveStickSync(true);

                //画面フェードイン開始
                CommonSystem.fadeStart(FadeSystem.FADE.IN, 0.5f);
                //ロードアイコン終了
                CommonSystem.showNowLoading(false);

                m_phase++;
                break;

            case 11://フェード満了待ち
                if (CommonSystem.isFadeActive()) break;    //フェード中
                m_phase++;
                break;
                
            case 12://開くボタン入力待ち
                // Stays in phase 12 until execKeyOpne reports true.
                if (m_skillTree.execKeyOpne()) {
                    m_phase++;
                }
                break;
            case 13://入力受付中
                if (StPadController.getTrigger(StPadController.KEY.B)) {//ゲームに戻る
                    // m_phase becomes 14, which has no case, so Update does nothing more and the
                    // scene change and sound are not requested again.
                    CommonSystem.changeScene("MenuScene", true);
                    m_phase++;
                    StSoundManager.playSe(2);
                }
                else if (StPadController.getTrigger(StPadController.KEY.X)){//リセットウィンドウを開く
                    // Jumps straight to 20, skipping phases 14 to 19.
                    m_phase = 20;
                    StSoundManager.playSe(1);
                }
                else {
                    // Selection input is processed only on frames where neither B nor X was
                    // triggered.
                    m_skillTree.execSelect();
                }
                break;
            case 20://リセットウィンドウ　開始
                m_skillTree.openSkillResetWindow();

                m_phase++;
                break;
            case 21://リセットウィンドウ　選択
                // B goes to 25, which closes the window without resetting. MINUS advances to 22,
                // which performs the reset.
                if (StPadController.getTrigger(StPadController.KEY.B)) {
                    //キャンセル
                    m_phase = 25;
                    StSoundManager.playSe(2);
                }
                else if (StPadController.getTrigger(StPadController.KEY.MINUS)) {
                    //実行
                    m_phase++;
                    StSoundManager.playSe(67);
                }
                else {
                    //なにもしない
                }
                break;
            case 22://リセット実行

                // スキルをリセットする
                LocalSaveManager.resetSkill(true);


                // スキルツリーを見た目の更新
                m_skillTree.updateAllSkill();


                m_phase = 25;
                break;
            case 25://リセットウィンドウ　閉じる
                m_skillTree.closeSkillResetWindow();

                // Returns to normal input handling rather than to the open-wait phase.
                m_phase = 13;
                break;
        }
    }
	//------------------------------
	/// <summary>
    /// 解放処理
    /// </summary>
    void OnDestroy() {
		// The bundle group deleted here is the one named in loadAssetBundles.
		m_instance = null;
		
		//AssetBundle削除
		StAssetBundleManager.deleteGroup("SkillTreeScene");

		//新規スキルフラグをリセット
		LocalSaveManager.resetSkillNewFlag();

		//ツリーの変更を保存
		LocalSaveManager.saveActiveData();
    }

    /// <summary>
    /// 開始時処理
    /// </summary>
    public void phaseStart(){
        // m_phaseStart advances at most one step per frame, so bundle loading spans several
        // frames. Case 1 can repeat until checkFinishLoad returns true.
        if (LOAD_ASSET_BUNDLE) {
            switch (m_phaseStart) {
                case 0:
                    //ローカルアセットバンドル読み込みリスト登録
                    loadAssetBundles();
                    m_phaseStart++;
                    break;
                case 1:
                    //ローカルアセットバンドル読み込み待ち
                    if (StAssetBundleManager.checkFinishLoad()) {
                        m_phaseStart++;
                    }
                    break;
                case 2:
                    //読み込んだアセットバンドルの情報を使い、オブジェクトを作成
                    createObjects();
                    m_phaseStart++;
                    break;
                case 3:
                    // m_phase becomes 10, so Update stops calling phaseStart and this case is
                    // reached only once.
                    m_phase = 10;
                    break;
                default:
                    break;
            }
        }
        else {
            // Without bundle loading no objects are created, so m_skillTree must already be
            // assigned on the serialized field.
            if (m_phaseStart == 0) {
                m_phase = 10;
            }
        }
    }

    /// <summary>
    /// Registers three bundles under the "SkillTreeScene" group: one localization bundle, the UI
    /// and the background objects. Japanese selects the .jp bundle; every other language falls back
    /// to .en.
    /// </summary>
    public void loadAssetBundles(){
        //グループを設定
        StAssetBundleManager.setCurrentGroup("SkillTreeScene", false);

        string basePath = StAssetBundleManager.AssetsBundlePath;
        string assetName = "";

        //jp or en
        if (StLanguage.getGameLanguage() == StLanguage.LANGUAGE.JAPANESE) {
            assetName = "skilltreesceneresources/skilltree_localize.jp";
            StAssetBundleManager.addLoadList(basePath + assetName);
        }
        else {
            assetName = "skilltreesceneresources/skilltree_localize.en";
            StAssetBundleManager.addLoadList(basePath + assetName);
        }
        
        //ui
        assetName = "skilltreesceneresources/skilltreeui";
        StAssetBundleManager.addLoadList(basePath + assetName);
        //背景モデル
        assetName = "skilltreesceneresources/skilltreeobjects";
        StAssetBundleManager.addLoadList(basePath + assetName);

        
    }

    /// <summary>
    /// Reads the prefab by its full asset path from the loaded bundles, instantiates it, and takes
    /// the SkillTree component from its child named "MAP". This must run only after checkFinishLoad
    /// has returned true.
    /// </summary>
    public void createObjects() {
        GameObject asset = null;
        GameObject go = null;

        string assetName = "";
        assetName = "Assets/GameResource/SkillTreeSceneResources/SkillTreeAll_ver3.prefab";
        asset = StAssetBundleManager.getAsset<GameObject>(assetName);

        go = Instantiate(asset);
        m_skillTree = go.transform.Find("MAP").GetComponent<SkillTree>();
    }

    [SerializeField] SkillTree m_skillTree;

    protected int m_phase = 0;
    private int m_phaseStart = 0;
}
