/*
 * Drives the gallery scene as a per-frame phase machine. Phase 0 runs phaseStart, which either
 * jumps straight to phase 10 or first loads the scene's asset bundles, waits for them and
 * instantiates the gallery prefab. Phase 10 fades in, collects the gallery numbers whose save flag
 * is set and shows the first one. Phase 11 cycles through them with left and right, or returns to
 * RoomScene on B. OnDestroy releases the asset bundle group the scene loaded.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GallerySceneManager :MonoBehaviour {

    public static GallerySceneManager m_instance = null;

    [SerializeField]
    bool LOAD_ASSET_BUNDLE = false;

    protected int m_phase = 0;      // 通常時のフェーズ
    protected int m_phaseStart = 0; // 初期化割り込み時のフェーズ

    // 図鑑の表示
    [SerializeField] Text m_nameText;
    [SerializeField] Text m_furiganaText;
    [SerializeField] Text m_sexText;
    [SerializeField] GalleryText m_commentText;

    // 登録済みの図鑑番号（図鑑n番のフラグは511+n）
    List<int> m_galleryList = new List<int>();
    /// <summary>
    /// Position in m_galleryList of the entry on screen, not a gallery number.
    /// </summary>
    int m_galleryIndex = 0;

    // ---------------------------------------------
    // 開始
    // ---------------------------------------------
    void Start()
    {
        m_instance = this;
        CommonSystem.guidance(80);
    }

    // ---------------------------------------------
    // 更新
    // ---------------------------------------------
    void Update()
    {
        switch(m_phase)
        {
            case 0: phaseStart(); break;
            case 10:
                Talvenor.StPadController.setActiveStickSync(true);
                CommonSystem.fadeStart(FadeSystem.FADE.IN, 0.5f);
                CommonSystem.showNowLoading(false);
                // Starts at 1, so gallery entry 0 is never listed; this needs DatabaseManager's
                // optional gallery table to exist.
                for (int i = 1; i < DatabaseManager.getGallery().getDataCount(); i++)
                {
                    if (LocalSaveManager.getFlag(511 + i) != 0) m_galleryList.Add(i);
                }
                // Shows m_galleryList[0] without moving; it does nothing if no flag was set.
                setGallery(0);
                m_phase++;
                break;
            case 11:
                if (Talvenor.StPadController.getTrigger(Talvenor.StPadController.KEY.B))
                {
                    CommonSystem.changeScene("RoomScene", true);
                    // Advancing to 12, which has no case, stops all input handling while the scene
                    // change runs.
                    m_phase++;
                    StSoundManager.playSe(2);
                }
                else if (m_galleryList.Count > 1 && (Talvenor.StPadController.getTrigger(Talvenor.StPadController.KEY.LEFT) || Talvenor.StPadController.getTrigger(Talvenor.StPadController.KEY.RIGHT)))
                {
                    // Left wins if both are pressed in the same frame; the check above requires
                    // more than one entry, so a single entry never cycles.
                    setGallery(Talvenor.StPadController.getTrigger(Talvenor.StPadController.KEY.LEFT) ? -1 : 1);
                    StSoundManager.playSe(5);
                }
                break;
        }
    }

    // ---------------------------------------------
    // 図鑑の表示（addだけ前後の登録済みへ）
    // ---------------------------------------------
    void setGallery(int add)
    {
        if (m_galleryList.Count == 0) return;

        // Adding Count before the modulo keeps the index non-negative, e.g. Count 3, index 0, add
        // -1 gives (0-1+3)%3 = 2, wrapping to the last entry.
        m_galleryIndex = (m_galleryIndex + add + m_galleryList.Count) % m_galleryList.Count;
        DB_GalleryInfo info = DatabaseManager.getGallery(m_galleryList[m_galleryIndex]);
        m_nameText.text = info.m_name;
        m_furiganaText.text = info.m_furigana;
        m_sexText.text = info.m_sex;
        m_commentText.galleryText(info.m_comment);
    }

    // ---------------------------------------------
    // 破棄
    // ---------------------------------------------
    void OnDestroy()
    {
        m_instance = null; 
        // Releases the same group name that loadAssetBundles set as current.
        Talvenor.StAssetBundleManager.deleteGroup("GalleryScene");
    }

    // ---------------------------------------------
    // 初期化開始
    // ---------------------------------------------
    public void phaseStart()
    {
        if (LOAD_ASSET_BUNDLE == false)
        {
            switch (m_phaseStart)
            {
                case 0: m_phase = 10; break;
            }
        }
        else
        {
            switch (m_phaseStart)
            {
                case 0:
                    loadAssetBundles();
                    m_phaseStart++;
                    break;
                case 1:
                    // Polled once per frame until loading ends; m_phase stays 0 meanwhile, so
                    // Update keeps calling phaseStart.
                    if (Talvenor.StAssetBundleManager.checkFinishLoad())
                    {
                        m_phaseStart++;
                    }
                    break;
                case 2:
                    createObjects();
                    m_phaseStart++;
                    break;
                case 3:
                    // Hands over to the normal phase 10 setup.
                    m_phase = 10;
                    break;
            }
        }
    }

    // ---------------------------------------------
    // アセットバンドル読み込み
    // ---------------------------------------------
    public void loadAssetBundles()
    {
        Talvenor.StAssetBundleManager.setCurrentGroup("GalleryScene", false);
        string path = Talvenor.StAssetBundleManager.AssetsBundlePath;

        // 言語切り替え
        string str = string.Empty;
        // Any language other than Japanese gets the en localisation bundle.
        if (Talvenor.StLanguage.getGameLanguage() == Talvenor.StLanguage.LANGUAGE.JAPANESE)
        {
            str = "gallerysceneresources/gallery_localize.jp";
            Talvenor.StAssetBundleManager.addLoadList(path + str);
        }
        else
        {
            str = "gallerysceneresources/gallery_localize.en";
            Talvenor.StAssetBundleManager.addLoadList(path + str);
        }

        // UI
        str = "gallerysceneresources/galleryui";
        Talvenor.StAssetBundleManager.addLoadList(path + str);

        // オブジェクト
        str = "gallerysceneresources/galleryobjects";
        Talvenor.StAssetBundleManager.addLoadList(path + str);
    }

    // ---------------------------------------------
    // オブジェクトの作成
    // ---------------------------------------------
    public void createObjects()
    {
        // 単体でおいてあるオブジェクト。ここで生成する
        GameObject prefab;
        GameObject go;
        string objPath = string.Empty;

        // オブジェクトの作成
        objPath = "Assets/GameResource/GallerySceneResources/GalleryAll.prefab";
        // Looks the prefab up by its asset path inside the loaded bundles, so createObjects must
        // run only after checkFinishLoad reports done.
        prefab = Talvenor.StAssetBundleManager.getAsset<GameObject>( objPath );
        go = GameObject.Instantiate(prefab);
    }
}
