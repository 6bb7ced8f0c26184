/*
 * Keeps one object alive across scene loads that runs scene changes and gives static access to the
 * shared fade, loading indicator and guidance objects. setNextScene or changeScene sets m_phase,
 * and Update moves one step per frame. Phases 10 and 11 fade out. Phases 20 to 26 load a loading
 * scene additively, unload the current scene, load the next scene additively, and then unload the
 * loading scene. The object then returns to idle at phase 0. The static helpers do nothing when no
 * instance exists. Awake also fixes the frame rate at 60 with vsync off and turns off Debug
 * logging.
 */
using UnityEngine;
using UnityEngine.SceneManagement;  //for scene

public class CommonSystem : MonoBehaviour
{
    /// <summary>
    /// The first Awake sets this, and any later copy destroys itself, so one instance lives across
    /// scene loads.
    /// </summary>
    public static CommonSystem m_instance = null;           //インスタンス
    [SerializeField] protected FadeSystem m_fadeSystem = null;
    [SerializeField] protected GameObject m_nowloadingObj = null;
    [SerializeField] protected CommonGuidance m_guidance = null;
    /// <summary>
    /// 0 is idle, and the other values are steps of the change run by Update; 10 starts with a fade
    /// and 20 starts without one.
    /// </summary>
    protected int m_phase = 0;
    protected AsyncOperation m_loadOperation = null;    //非同期ロード用の変数を用意
    protected AsyncOperation m_unloadOperation = null;

    [SerializeField] protected string m_firstSceneName = "";                 // 扱うシーン名
    /// <summary>
    /// Loaded during a change so that another scene stays loaded while the current one is unloaded.
    /// </summary>
    protected string m_loadingSceneName = "LoadingScene";    // ロード中のシーンをのシーン名を登録
    protected string m_sceneNow = "";                 // 現在のシーン
    protected string m_sceneNext = "";                 // 次のシーン

    private void Awake()
    {
        if (m_instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        m_instance = this;
        DontDestroyOnLoad(this.gameObject);
        // Phase 21 unloads the current scene by name, so the inspector name must match the scene
        // this object starts in.
        m_sceneNow = m_firstSceneName;
        Application.targetFrameRate = 60;
        QualitySettings.vSyncCount = 0;
        // Turns off every Debug log call for the rest of the run.
        Debug.unityLogger.logEnabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        switch (m_phase)
        {
            case 0:
                //中身なし
                break;

            case 10:
                // Fades out over 0.5 seconds, then phase 11 waits until the fade is no longer
                // active.
                m_fadeSystem.start(FadeSystem.FADE.OUT, 0.5f);
                m_phase++;
                break;
            case 11:
                if (m_fadeSystem.isActive() == false)
                {
                    m_phase = 20;
                }
                break;

            case 20:
                showNowLoading(true);
                setGuidanceActive(false);
                // The loading scene is added before phase 21 unloads the current scene, one frame
                // later.
                SceneManager.LoadScene(m_loadingSceneName, LoadSceneMode.Additive);
                m_phase++;
                break;
            case 21:
                m_unloadOperation = SceneManager.UnloadSceneAsync(m_sceneNow);
                m_phase++;
                break;
            case 22:
                if (m_unloadOperation.isDone == false)
                {
                    break;
                }
                m_phase++;
                break;
            case 23:
                m_loadOperation = SceneManager.LoadSceneAsync(m_sceneNext, LoadSceneMode.Additive);
                // The new scene counts as current as soon as its load starts, so the next change
                // will unload it.
                m_sceneNow = m_sceneNext;
                m_sceneNext = "";
                m_phase++;
                break;
            case 24:
                if (m_loadOperation.isDone == false)
                {
                    break;
                }
                m_phase++;
                break;
            case 25:
                m_unloadOperation = SceneManager.UnloadSceneAsync(m_loadingSceneName);
                m_phase++;
                break;
            case 26:
                if (m_unloadOperation.isDone == false)
                {
                }
                else
                {
                    // Returns to idle; the sequence does not hide the loading object or turn
                    // guidance back on.
                    m_phase = 0;
                }
                break;
        }
    }


    /// <summary>
    /// Stores the target and starts the sequence; for example, changeScene("Title", false) jumps
    /// straight to phase 20 and skips the fade.
    /// </summary>
    public void setNextScene(string name, bool fade=true)
    {
        m_sceneNext = name;
        if (fade == true)
        {
            m_phase = 10;
        }
        else
        {
            m_phase = 20;
        }
    }
    public GameObject getNowloadingObj()
    {
        return m_nowloadingObj;
    }
    public FadeSystem getFadeSystem()
    {
        return m_fadeSystem;
    }

    public CommonGuidance getGuidance()
    {
        return m_guidance;
    }

    /// <summary>
    /// Reports whether the persistent object exists yet.
    /// </summary>
    public static bool checkInstance()
    {
        if (m_instance == null)
        {
            return false;
        }
        return true;
    }
    public static void changeScene(string scene, bool fade=true)
    {
        if (m_instance == null)
        {
            return;
        }
        m_instance.setNextScene(scene, fade);
    }
    public static bool isFadeActive()
    {
        if (m_instance == null)
        {
            return false;
        }
        // Returns false when no instance exists, so callers waiting on a fade never block.
        return m_instance.getFadeSystem().isActive();
    }
    public static void fadeStart(FadeSystem.FADE fade, float time=0.5f)
    {
        if (m_instance == null)
        {
            return;
        }
        m_instance.getFadeSystem().start(fade, time);
    }
    public static void showNowLoading(bool flag)
    {
        if (m_instance == null)
        {
            return;
        }
        m_instance.getNowloadingObj().SetActive(flag);
    }

    public static void setGuidanceActive(bool flag)
    {
        if (m_instance == null)
        {
            return;
        }
        m_instance.getGuidance().setActive(flag);
    }

    public static void guidance(int id)
    {
        if (m_instance == null)
        {
            return;
        }
        m_instance.getGuidance().setText(id);
    }
    public static void guidance(string str)
    {
        if (m_instance == null)
        {
            return;
        }
        m_instance.getGuidance().setText(str);
    }

    /// <summary>
    /// Passes x straight to the guidance object's new icon setup.
    /// </summary>
    public static void guidanceNewIcon(float x)
    {
        if (m_instance == null)
        {
            return;
        }
        m_instance.getGuidance().setupNewIcon(x);
    }
}
