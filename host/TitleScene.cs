/*
 * Builds the title scene. It first creates the CommonSystem object with its pad, database, save,
 * sound, fade and guidance children. Then it creates a TitleSceneManager and its screens: a
 * two-image background, the title with 12 character images, the three-slot save screen with its
 * confirm window, the option screen, an empty game-end canvas and an inactive sound-test panel.
 * Database fields are filled from CSV files and sound lists with blank clips. With
 * LOAD_ASSET_BUNDLE set, the screens are moved under one prefab, registered as an asset of an
 * empty bundle file.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

// TitleScene: the objects that persist under CommonSystem, and the title, save-slot,
// option and quit screens.
public static class TitleScene
{
    /// <summary>
    /// Sizes of the four clip lists; the sound test shows four digits only for voices, which 1100
    /// ids (up to 1099) need.
    /// </summary>
    public const int BGM_COUNT = 20;
    public const int SE_COUNT = 100;
    public const int JINGLE_COUNT = 10;
    public const int VOICE_COUNT = 1100;

    // the scene as built for the asset-bundle route (TitleSceneManager.LOAD_ASSET_BUNDLE)
    public static bool LOAD_ASSET_BUNDLE = false;

    // the CSV file of each of DatabaseManager's TextAssets
    private static readonly string[,] DATABASE = {
        { "m_wordDB_Csv", "word" }, { "m_sentenceDB_Csv", "sentence" }, { "m_guidanceDB_Csv", "guidance" },
        { "m_stageDB_Csv", "stage" }, { "m_skillDB_Csv", "skill" }, { "m_skillDetailDB_Csv", "skillDetail" },
        { "m_missionDB_Csv", "mission" }, { "m_galleryDB_Csv", "gallery" }, { "m_talkMainDB_Csv", "talkMain" },
    };

    public static void build()
    {
        // CommonSystem and its managers are built before any title screen.
        buildCommonSystem();

        TitleSceneManager manager = new GameObject("TitleSceneManager").AddComponent<TitleSceneManager>();

        TitleBg bg = new GameObject("TitleBgCanvas", typeof(RectTransform)).AddComponent<TitleBg>();
        List<GameObject> bgList = new List<GameObject>();
        for (int i = 0; i < 2; i++)
        {
            Image image = Loader.add<Image>(bg.gameObject, "Bg" + i);
            image.sprite = new Sprite();
            // Only Bg0 starts visible.
            image.gameObject.SetActive(i == 0);
            bgList.Add(image.gameObject);
        }
        Loader.set(bg, "m_bgList", bgList);

        // The title, save, option and game-end canvases are all created inactive.
        GameObject titleCanvas = Loader.inactive(new GameObject("TitleCanvas", typeof(RectTransform)));
        TitleMain title = titleCanvas.AddComponent<TitleMain>();
        Loader.set(title, "m_animator", titleCanvas.AddComponent<Animator>());
        List<GameObject> charaList = new List<GameObject>();
        // Character images are named Chara00..Chara11.
        for (int i = 0; i < 12; i++) charaList.Add(Loader.add<Image>(titleCanvas, "Chara" + i.ToString("00")).gameObject);
        Loader.set(title, "m_charaList", charaList);

        GameObject saveCanvas = Loader.inactive(new GameObject("SaveDataCanvas", typeof(RectTransform)));
        TitleSaveData saveData = saveCanvas.AddComponent<TitleSaveData>();
        List<TitleSaveDataWindow> windows = new List<TitleSaveDataWindow>();
        for (int i = 0; i < 3; i++)
        {
            TitleSaveDataWindow window = Loader.add<TitleSaveDataWindow>(saveCanvas, "Record" + (i + 1));
            // Slots step down 196 units from y 224, giving 224, 28 and -168.
            window.transform.localPosition = new Vector3(0, 224 - 196 * i, 0);
            Loader.set(window, "m_textDate", Loader.text(window.gameObject, "Date"));
            Loader.set(window, "m_textTime", Loader.text(window.gameObject, "Time"));
            windows.Add(window);
        }
        Loader.set(saveData, "m_windowList", windows);
        Loader.set(saveData, "m_blackCurtain", Loader.inactive(Loader.add<Image>(saveCanvas, "BlackCurtain").gameObject));
        TitleSaveDataConfirmWindow confirm = Loader.add<TitleSaveDataConfirmWindow>(saveCanvas, "ConfirmWindow");
        // The confirm window sits at y -320, below the lowest slot at -168.
        confirm.transform.localPosition = new Vector3(0, -320, 0);
        Loader.set(confirm, "m_text", Loader.text(confirm.gameObject, "Text"));
        Loader.inactive(confirm.gameObject);
        Loader.set(saveData, "m_confirmWindow", confirm);
        Loader.set(saveData, "m_cursorObj", Loader.add<Image>(saveCanvas, "Cursor").gameObject);

        TitleOption option = Loader.inactive(new GameObject("OptionCanvas", typeof(RectTransform))).AddComponent<TitleOption>();
        List<Text> values = new List<Text>();
        string[] rows = { "Bgm", "Se", "Voice", "Vibration", "Screen", "FullScreen" };
        // words[i] labels rows[i]; the loop runs over rows, so both arrays need the same length.
        int[] words = { 126, 127, 128, 129, 133, 134 };
        for (int i = 0; i < rows.Length; i++)
        {
            // Labels at x -200 and values at x 200, rows 100 apart from y 300 down, so Screen (i =
            // 4) sits at y -100.
            Loader.word(option.gameObject, rows[i], words[i]).transform.localPosition = new Vector3(-200, 300 - 100 * i, 0);
            values.Add(Loader.text(option.gameObject, rows[i] + "Value"));
            values[i].transform.localPosition = new Vector3(200, 300 - 100 * i, 0);
        }
        Loader.set(option, "m_valueList", values);
        Loader.set(option, "m_cursorObj", Loader.add<Image>(option.gameObject, "Cursor").gameObject);
        GameObject gameEnd = Loader.inactive(new GameObject("GameEndCanvas", typeof(RectTransform)));
        // Runs after every screen exists, so every screen is moved under TitleAll; the manager
        // still gets the same objects below.
        if (LOAD_ASSET_BUNDLE) buildBundles(manager, bg.gameObject, titleCanvas, saveCanvas, option.gameObject, gameEnd);

        Loader.set(manager, "m_titleBg", bg);
        Loader.set(manager, "m_mainTitle", title);
        Loader.set(manager, "m_savedataMenu", saveData);
        Loader.set(manager, "m_optionMenu", option);
        Loader.set(manager, "m_gameEndObj", gameEnd);
        Loader.set(manager, "m_debugSoundTest", buildSoundTest());
    }

    // the sound test, inactive as a debug panel is in a shipped scene
    private static DebugSoundTest buildSoundTest()
    {
        GameObject panel = Loader.inactive(new GameObject("DebugSoundTest", typeof(RectTransform)));
        DebugSoundTest test = panel.AddComponent<DebugSoundTest>();
        Loader.set(test, "m_cursorRT", (RectTransform)Loader.add<Image>(panel, "Cursor").transform);
        string[] rows = { "Bgm", "Se", "Jingle", "Voice" };
        for (int i = 0; i < rows.Length; i++)
        {
            Text label = Loader.text(panel, rows[i]);
            label.text = rows[i].ToUpper();
            Text num = Loader.text(label.gameObject, "Num");
            // Voice gets four digits, the other three rows three.
            num.text = i < 3 ? "000" : "0000";
            // The field name is built from the row, so Jingle gives m_jingleNumText.
            Loader.set(test, "m_" + rows[i].ToLower() + "NumText", num);
        }
        return test;
    }

    // the bundle route: the screens go into the prefab TitleAll, held by one of the scene's four
    // bundle files, which StAssetBundleManager loads
    private static void buildBundles(TitleSceneManager manager, params GameObject[] screens)
    {
        // Sets the manager's own LOAD_ASSET_BUNDLE field as well as the static one here.
        Loader.set(manager, "LOAD_ASSET_BUNDLE", true);
        Loader.set(new GameObject("StAssetBundleManager").AddComponent<Talvenor.StAssetBundleManager>(), "DONT_DESTROY_FLAG", true);
        GameObject prefab = Engine.NewPrefab("TitleAll");
        // SetParent with false keeps each screen's local position under the prefab.
        foreach (GameObject screen in screens) screen.transform.SetParent(prefab.transform, false);
        string dir = Application.streamingAssetsPath + "/AssetBundles/StandaloneWindows64/titlesceneresources/";
        // CreateDirectory does nothing when the folder already exists.
        Directory.CreateDirectory(dir);
        // Four empty bundle files; only titleobjects gets an asset registered.
        foreach (string bundle in new[] { "title_localize.en", "titleui", "titledemo", "titleobjects" }) File.WriteAllBytes(dir + bundle, new byte[0]);
        // TitleAll is registered under its asset path inside the titleobjects file.
        Engine.RegisterAsset(dir + "titleobjects", "Assets/GameResource/TitleSceneResources/TitleAll.prefab", prefab);
    }

    // CommonSystem's object and the managers under it, given to DontDestroyOnLoad by CommonSystem
    private static void buildCommonSystem()
    {
        GameObject system = new GameObject("CommonSystem");
        CommonSystem common = system.AddComponent<CommonSystem>();
        // The first scene name is TitleScene.
        Loader.set(common, "m_firstSceneName", "TitleScene");

        Loader.child(system, "StPadController").AddComponent<Talvenor.StPadController>();

        DatabaseManager database = Loader.child(system, "DatabaseManager").AddComponent<DatabaseManager>();
        // Each DATABASE row pairs a field name with a file base name; row 4 reads skill.csv into
        // m_skillDB_Csv as a TextAsset named skill.
        for (int i = 0; i < DATABASE.GetLength(0); i++)
        {
            Loader.set(database, DATABASE[i, 0], new TextAsset(File.ReadAllBytes(GameHost.dataFile(DATABASE[i, 1] + ".csv"))) { name = DATABASE[i, 1] });
        }

        Loader.child(system, "LocalSaveManager").AddComponent<LocalSaveManager>();

        GameObject sound = Loader.child(system, "StSoundManager");
        StSoundManager soundManager = sound.AddComponent<StSoundManager>();
        // One AudioSource per channel, each on its own child of the sound object.
        soundManager.m_audioSourceBgmSetter = Loader.child(sound, "BGM").AddComponent<AudioSource>();
        soundManager.m_audioSourceSeSetter = Loader.child(sound, "SE").AddComponent<AudioSource>();
        soundManager.m_audioSourceJingleSetter = Loader.child(sound, "Jingle").AddComponent<AudioSource>();
        soundManager.m_audioSourceVoiceSetter = Loader.child(sound, "Voice").AddComponent<AudioSource>();
        CommonSound commonSound = sound.AddComponent<CommonSound>();
        commonSound.m_bgmList = clips(BGM_COUNT);
        commonSound.m_seList = clips(SE_COUNT);
        commonSound.m_jingleList = clips(JINGLE_COUNT);
        commonSound.m_voiceList = clips(VOICE_COUNT);
        // Only SE and jingle get volume lists, with one entry per clip.
        commonSound.m_seVolumeList = volumes(SE_COUNT);
        commonSound.m_jingleVolumeList = volumes(JINGLE_COUNT);

        GameObject canvas = Loader.child(system, "CommonCanvas", typeof(RectTransform));
        FadeSystem fade = canvas.AddComponent<FadeSystem>();
        Loader.set(fade, "m_filterImage", Loader.add<Image>(canvas, "Filter"));
        Loader.set(common, "m_fadeSystem", fade);
        Loader.set(common, "m_nowloadingObj", Loader.inactive(Loader.add<Image>(canvas, "NowLoading").gameObject));

        CommonGuidance guidance = Loader.add<CommonGuidance>(canvas, "Guidance");
        ((RectTransform)guidance.transform).sizeDelta = new Vector2(1920, 60);
        // Guidance icons, without the LS and RS of the skill detail text.
        Loader.set(guidance, "m_itemPrefab", Loader.icons("A", "B", "X", "Y", "L", "R", "ZL", "ZR", "PLUS", "MINUS", "UP", "DOWN", "LEFT", "RIGHT"));
        Text guidanceText = guidance.gameObject.AddComponent<Text>();
        guidanceText.fontSize = 32;
        Loader.set(guidance, "m_text", guidanceText);
        // The New icon starts inactive.
        Loader.set(guidance, "m_newIconObj", Loader.inactive(Loader.add<Image>(guidance.gameObject, "New").gameObject));
        Loader.set(common, "m_guidance", guidance);
    }

    // blank placeholder clips named by their id
    private static List<AudioClip> clips(int count)
    {
        List<AudioClip> list = new List<AudioClip>();
        // AudioClip.Create with 44100 samples, 1 channel, 44100 Hz and no streaming makes each
        // clip one second of mono.
        for (int i = 0; i < count; i++) list.Add(AudioClip.Create(i.ToString(), 44100, 1, 44100, false));
        return list;
    }

    private static List<float> volumes(int count)
    {
        List<float> list = new List<float>();
        // Every clip is given full volume, 1.0.
        for (int i = 0; i < count; i++) list.Add(1.0f);
        return list;
    }
}
