/*
 * Holds the game's CSV tables as static databases and offers static lookups over them. The first
 * instance's Awake builds every table from its assigned TextAsset and then initialises
 * LocalSaveManager; later instances destroy themselves. Stage and mission lookups turn an area and
 * stage pair into a record id. Several helpers combine that record's flag lists with
 * LocalSaveManager.getFlag to count collected items or decide whether a skill is unlocked. Mission
 * text helpers assemble display strings from word-database entries and the mission's parameter.
 */
using UnityEngine;
public class DatabaseManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; its presence makes any later DatabaseManager destroy its GameObject.
    /// </summary>
    public static DatabaseManager m_instance = null;

    // Csv ファイル
    [SerializeField]
    private TextAsset m_wordDB_Csv;         // 単語データベース
    [SerializeField]
    private TextAsset m_sentenceDB_Csv;     // 文章データベース
    [SerializeField]
    private TextAsset m_guidanceDB_Csv;     // ガイダンスデータベース
    [SerializeField]
    private TextAsset m_stageDB_Csv;        // 物語ステージデータベース
    [SerializeField]
    private TextAsset m_skillDB_Csv;        // スキルデータベース
    [SerializeField]
    private TextAsset m_skillDetailDB_Csv;  // スキル詳細データベース
    [SerializeField]
    private TextAsset m_missionDB_Csv;      // ミッションデータベース
    [SerializeField]
    private TextAsset m_galleryDB_Csv;      // ギャラリーデータベース
    [SerializeField]
    private TextAsset m_talkMainDB_Csv;     // メインシナリオデータベース

    // データベース
    public static DB_Word m_wordDB;         // 単語データベース
    /// <summary>
    /// Word, sentence and guidance tables share the DB_Word type but load from separate CSVs, so
    /// the same id gives different text in each.
    /// </summary>
    public static DB_Word m_sentenceDB;     // 文章データベース
    public static DB_Word m_guidanceDB;     // ガイダンスデータベース
    public static DB_Stage m_stageDB;       // 物語ステージデータベース
    public static DB_Skill m_skillDB;       // スキルデータベース
    public static DB_SkillDetail m_skillDetailDB;   // スキル詳細データベース
    public static DB_Mission m_missionDB;   // ミッションデータベース
    public static DB_Gallery m_galleryDB;   // ギャラリーデータベース
    public static DB_TalkText m_talkMainDB; // メインシナリオデータベース

    // ---------------------------------------------
    // 初期化
    // ---------------------------------------------
    void Awake()
    {
        // インスタンスの確認
        if (m_instance != null)
        {
            // Returns before createDatabase, so a duplicate never rebuilds the shared static
            // tables.
            Destroy(this.gameObject);   // すでに登録済みなら、破棄
            return;
        }
        // The instance is claimed first, then createDatabase and LocalSaveManager.initParam run in
        // that order.
        m_instance = this;      // インスタンスの確保

        // データベースの作成(アドレスの確保...)
        createDatabase();

        // 各ローカルセーブ管理クラスの初期化
        LocalSaveManager.initParam();
    }

    // ---------------------------------------------
    // 開始
    // ---------------------------------------------
    void Start()
    {

    }

    // ---------------------------------------------
    // データベースの作成
    // ---------------------------------------------
    public void createDatabase()
    {
        // 単語データベース作成
        m_wordDB = new DB_Word();
        // The first seven assets are read without a null check, so each must be assigned in the
        // inspector.
        m_wordDB.init(m_wordDB_Csv.bytes);

        // 文章データベース作成
        m_sentenceDB = new DB_Word();
        m_sentenceDB.init(m_sentenceDB_Csv.bytes);

        // ガイダンスデータベース作成
        m_guidanceDB = new DB_Word();
        m_guidanceDB.init(m_guidanceDB_Csv.bytes);

        // 物語ステージデータベース作成
        m_stageDB = new DB_Stage();
        m_stageDB.init(m_stageDB_Csv.bytes);

        // スキルデータベース作成
        m_skillDB = new DB_Skill();
        m_skillDB.init(m_skillDB_Csv.bytes);

        // スキル詳細データベース作成
        m_skillDetailDB = new DB_SkillDetail();
        m_skillDetailDB.init(m_skillDetailDB_Csv.bytes);

        // ミッションデータベース作成
        m_missionDB = new DB_Mission();
        m_missionDB.init(m_missionDB_Csv.bytes);

        // ギャラリーデータベース作成
        if (m_galleryDB_Csv != null)
        {
            // The gallery and main-scenario tables are optional: with no asset assigned the field
            // keeps its previous value (null at start), and getGallery/getTalkMain return it as
            // is.
            m_galleryDB = new DB_Gallery();
            m_galleryDB.init(m_galleryDB_Csv.bytes);
        }

        // メインシナリオデータベース作成
        if (m_talkMainDB_Csv != null)
        {
            m_talkMainDB = new DB_TalkText();
            // Passes false, so the talk CSV is loaded as plain bytes rather than through the AES
            // path.
            m_talkMainDB.init(m_talkMainDB_Csv.bytes, false);
        }
    }

    // ============================================
    // 単語データベースへのアクセス
    // ============================================

    // ---------------------------------------------
    // 単語取得
    // ---------------------------------------------
    static public string getWord(int id)
    {
        // Returns the m_text of whatever record getData finds for id; nothing here handles a
        // missing record.
        return m_wordDB.getData(id).m_text;
    }

    // ---------------------------------------------
    // 文章取得
    // ---------------------------------------------
    static public string getSentence(int id)
    {
        return m_sentenceDB.getData(id).m_text;
    }

    // ---------------------------------------------
    // ガイダンス取得
    // ---------------------------------------------
    static public string getGuidance(int id)
    {
        return m_guidanceDB.getData(id).m_text;
    }

    // ============================================
    // ステージデータベースへのアクセス
    // ============================================

    // ---------------------------------------------
    // ステージ情報取得
    // ---------------------------------------------
    static public DB_StageInfo getStageInfo(int area, int stage)
    {
        // Area and stage are 1-based; four stages per area map to consecutive ids starting at 1,
        // e.g. area 2, stage 3 gives 1 + 4 + 2 = 7.
        int a = area - 1;
        int s = stage - 1;
        return m_stageDB.getInfo(1 + (a * 4) + s);
    }

    // ---------------------------------------------
    // ステージ内の巻物の数を取得
    // ---------------------------------------------
    static public int getStageMakimonoAll(int area, int stage)
    {
        DB_StageInfo info = getStageInfo(area, stage);
        // A first entry of 0 marks a stage with no makimono, so the list's length is counted only
        // when that entry is non-zero.
        if (info.m_makimonoFlag[0] == 0)
        {
            return 0;
        }
        else
        {
            return info.m_makimonoFlag.Count;
        }
    }

    // ---------------------------------------------
    // ステージ内の未獲得巻物の数を取得
    // ---------------------------------------------
    static public int getStageMakimonoRemain(int area, int stage)
    {
        DB_StageInfo info = getStageInfo(area, stage);

        if (info.m_makimonoFlag[0] == 0)
        {
            return 0;
        }
        int allCnt = info.m_makimonoFlag.Count;
        // The loop counts flags already set; subtracting from the total gives those still unset,
        // e.g. three flags with one set returns 2.
        int remainCnt = 0;
        for (int i = 0; i < allCnt; i++)
        {
            if (LocalSaveManager.getFlag(info.m_makimonoFlag[i]) > 0)
            {
                remainCnt++;
            }
        }
        return allCnt - remainCnt;
    }

    // ---------------------------------------------
    // ステージ内の手紙の数を取得
    // ---------------------------------------------
    static public int getStageLetterAll(int area, int stage)
    {
        DB_StageInfo info = getStageInfo(area, stage);
        // Same rule as the makimono count: a leading 0 means the stage has no letters.
        if (info.m_letterFlag[0] == 0)
        {
            return 0;
        }
        else
        {
            return info.m_letterFlag.Count;
        }
    }

    // ---------------------------------------------
    // ステージ内の未獲得手紙の数を取得
    // ---------------------------------------------
    static public int getStageLetterRemain(int area, int stage)
    {
        DB_StageInfo info = getStageInfo(area, stage);

        if (info.m_letterFlag[0] == 0)
        {
            return 0;
        }
        int allCnt = info.m_letterFlag.Count;
        int remainCnt = 0;
        for (int i = 0; i < allCnt; i++)
        {
            if (LocalSaveManager.getFlag(info.m_letterFlag[i]) > 0)
            {
                remainCnt++;
            }
        }
        // Total letter flags minus those LocalSaveManager reports as set.
        return allCnt - remainCnt;
    }

    // ============================================
    // スキルデータベースへのアクセス
    // ============================================

    // ---------------------------------------------
    // スキルパラメータ
    // ---------------------------------------------
    static public DB_Skill getSkillParam()
    {
        return m_skillDB;
    }

    // ---------------------------------------------
    // スキルパラメータ
    // ---------------------------------------------
    static public DB_SkillInfo getSkillParam(int idx)
    {
        return m_skillDB.getInfo(idx);
    }

    // ---------------------------------------------
    // スキル開放チェック
    // ---------------------------------------------
    static public bool checkSkillLockOpen(int idx)
    {
        DB_SkillInfo param = m_skillDB.getInfo(idx);
        // A leading 0 means the skill has no lock conditions, so it counts as open.
        if (param.m_lockFlagList[0] == 0)
        {
            return true;
        }
        for (int i = 0; i < param.m_lockFlagList.Count; i++)
        {
            // Every listed flag must be set; the first unset one keeps the lock closed.
            if (LocalSaveManager.getFlag(param.m_lockFlagList[i]) == 0)
            {
                return false;
            }
        }
        return true;
    }

    // ---------------------------------------------
    // スキル取得チェック
    // ---------------------------------------------
    static public bool checkSkillRootOpen(int idx)
    {
        DB_SkillInfo param = m_skillDB.getInfo(idx);
        // Same rule as checkSkillLockOpen, applied to m_rootFlagList.
        if (param.m_rootFlagList[0] == 0)
        {
            return true;
        }
        for (int i = 0; i < param.m_rootFlagList.Count; i++)
        {
            if (LocalSaveManager.getFlag(param.m_rootFlagList[i]) == 0)
            {
                return false;
            }
        }
        return true;
    }

    // ---------------------------------------------
    // 巻物取得数チェック
    // ---------------------------------------------
    static public int getSkillLockMakimonoGetCount(int idx)
    {
        DB_SkillInfo param = m_skillDB.getInfo(idx);
        if (param.m_lockFlagList[0] == 0)
        {
            return 0;
        }
        // Only a lock list of exactly three flags is counted; any other length returns 0, as does
        // a list whose first entry is 0.
        if (param.m_lockFlagList.Count != 3)
        {
            return 0;
        }

        int c = 0;
        for (int i = 0; i < param.m_lockFlagList.Count; i++)
        {
            // Counts how many of the three flags are set, so the result ranges from 0 to 3.
            if (LocalSaveManager.getFlag(param.m_lockFlagList[i]) != 0)
            {
                c++;
            }
        }
        return c;
    }

    // ---------------------------------------------
    // スキルレベルチェック
    // ---------------------------------------------
    static public int getSkillLvMaxNow(int idx)
    {
        DB_SkillInfo param = m_skillDB.getInfo(idx);
        int l = param.m_maxLv;
        // A maxLvFlag of 0 means no condition; otherwise the top level is held back until that
        // flag is set, e.g. m_maxLv 5 with the flag unset returns 4.
        if (param.m_maxLvFlag != 0)
        {
            if (LocalSaveManager.getFlag(param.m_maxLvFlag) == 0)
            {
                l--;
            }
        }
        return l;
    }

    // ============================================
    // スキル詳細データベースへのアクセス
    // ============================================

    // --------------------------------------------
    // スキル詳細データベース取得
    // --------------------------------------------
    static public DB_SkillDetail getSkillDetail()
    {
        return m_skillDetailDB;
    }

    // --------------------------------------------
    // スキル詳細情報の内容取得
    // --------------------------------------------
    static public DB_SkillDetailInfo getSkillDetail(int idx)
    {
        return m_skillDetailDB.getInfo(idx);
    }

    // ============================================
    // ミッションデータベースへのアクセス
    // ============================================

    // --------------------------------------------
    // ミッション取得
    // --------------------------------------------
    static public DB_MissionInfo getMission(int area, int stage)
    {
        int a = area - 1;
        int s = stage - 1;
        // Same id layout as getStageInfo: 1 + (area-1)*4 + (stage-1).
        return m_missionDB.getData(a * 4 + s + 1);
    }

    // --------------------------------------------
    // ミッションの詳細文章を取得
    // --------------------------------------------
    static public string getMissionDetail(int area, int stage, int diff, int num)
    {
        DB_MissionInfo info = m_missionDB.getData((area - 1) * 4 + (stage - 1) + 1);
        // Each difficulty holds three missions, so diff 1, num 2 reads entry 5 of the list.
        int mID = info.m_missionIDList[diff * 3 + num];
        int mParam = info.m_missionParamList[diff * 3 + num];

        bool isJapanese = true;
        // Only Japanese uses the 分/秒 units; every other language takes the numeric or English
        // forms below.
        if (Talvenor.StLanguage.getGameLanguage() != Talvenor.StLanguage.LANGUAGE.JAPANESE)
        {
            isJapanese = false;
        }

        string ret = string.Empty;
        // Mission 1 is a time value: word entries 21 and 22 wrap a time read from mParam as
        // minutes*100 + seconds.
        if (mID == 1)
        {
            ret += m_wordDB.getData(21).m_text;
            // E.g. mParam 130 gives 1 and 30, shown as 1分30秒 in Japanese or 1:30 elsewhere; 45
            // gives 45 sec and 200 gives 2 min.
            int minutes = mParam / 100;
            int seconds = mParam % 100;
            if (isJapanese)
            {
                // Zero parts are dropped, so in Japanese mParam 0 leaves only the two word
                // entries.
                if (minutes != 0)
                {
                    ret += minutes.ToString() + "分";
                }
                if (seconds != 0)
                {
                    ret += seconds.ToString("00") + "秒";
                }
            }
            else if (minutes != 0 && seconds != 0)
            {
                ret += minutes.ToString() + ":" + seconds.ToString("00");
            }
            else if (minutes != 0)
            {
                ret += minutes.ToString() + " min";
            }
            else
            {
                // Reached whenever minutes is 0, so outside Japanese mParam 0 shows as 0 sec.
                ret += seconds.ToString() + " sec";
            }
            ret += m_wordDB.getData(22).m_text;
        }
        else if (mID == 2)
        {
            // Types 2, 3, 4 and 7 place mParam between a prefix and a suffix word entry; 5 and 6
            // are fixed text, and any other id returns an empty string.
            ret = m_wordDB.getData(23).m_text + mParam.ToString() + m_wordDB.getData(24).m_text;
        }
        else if (mID == 3)
        {
            ret = m_wordDB.getData(25).m_text + mParam.ToString() + m_wordDB.getData(26).m_text;
        }
        else if (mID == 4)
        {
            ret = m_wordDB.getData(27).m_text + mParam.ToString() + m_wordDB.getData(28).m_text;
        }
        else if (mID == 5)
        {
            ret = m_wordDB.getData(29).m_text;
        }
        else if (mID == 6)
        {
            ret = m_wordDB.getData(30).m_text;
        }
        else if (mID == 7)
        {
            ret = m_wordDB.getData(31).m_text + mParam.ToString() + m_wordDB.getData(32).m_text;
        }
        return ret;
    }

    // --------------------------------------------
    // ミッションの報酬文字列を取得
    // --------------------------------------------
    static public string getMissionRewardStr(int area, int stage, int diff, int num)
    {
        DB_MissionInfo info = m_missionDB.getData((area - 1) * 4 + (stage - 1) + 1);
        int reward = info.m_missionRewardList[diff * 3 + num];

        bool isJapanese = true;

        string ret = string.Empty;
        // Rewards of 500 or more are shown as the plain amount followed by word entry 6.
        if (reward >= 500)
        {
            if (isJapanese)
            {
                ret = reward.ToString() + m_wordDB.getData(6).m_text;
            }
            else
            {
                ret = reward.ToString();
            }
        }
        else if (101 <= reward && reward <= 200)
        {
            if (isJapanese)
            {
                // Codes 101–200 name the skill detail at reward - 100 (103 gives detail 3),
                // followed by word entry 72.
                ret = getSkillDetail(reward - 100).m_name + m_wordDB.getData(72).m_text;
            }
            else
            {
                ret = getSkillDetail(reward - 100).m_name;
            }
        }
        else if (201 <= reward && reward <= 300)
        {
            if (isJapanese)
            {
                // Codes 201–300 use reward - 200 with word entry 71; values below 101 and from 301
                // to 499 give an empty string.
                ret = getSkillDetail(reward - 200).m_name + m_wordDB.getData(71).m_text;
            }
            else
            {
                ret = getSkillDetail(reward - 200).m_name;
            }
        }
        return ret;
    }

    // --------------------------------------------
    // ミッションの報酬数値を取得
    // --------------------------------------------
    static public int getMissionRewardNum(int area, int stage, int diff, int num)
    {
        DB_MissionInfo info = m_missionDB.getData((area - 1) * 4 + (stage - 1) + 1);
        // Returns the raw reward code, using the same id and diff*3 + num indexing as
        // getMissionRewardStr.
        return info.m_missionRewardList[diff * 3 + num];
    }

    // ============================================
    // ギャラリーデータベースへのアクセス
    // ============================================

    // --------------------------------------------
    // ギャラリーデータベース取得
    // --------------------------------------------
    static public DB_Gallery getGallery()
    {
        return m_galleryDB;
    }

    // --------------------------------------------
    // ギャラリー情報の内容取得
    // --------------------------------------------
    static public DB_GalleryInfo getGallery(int idx)
    {
        // Works only when a gallery CSV was assigned, since m_galleryDB is otherwise not created.
        return m_galleryDB.getInfo(idx);
    }

    // ============================================
    // メインシナリオデータベースへのアクセス
    // ============================================

    // --------------------------------------------
    // メインシナリオデータベース取得
    // --------------------------------------------
    static public DB_TalkText getTalkMain()
    {
        return m_talkMainDB;
    }

    // --------------------------------------------
    // メインシナリオ情報の内容取得
    // --------------------------------------------
    static public DB_TalkTextInfo getTalkMain(int idx)
    {
        // Record lookup by id in the main-scenario table; like getGallery, it needs that optional
        // table to exist.
        return m_talkMainDB.getData(idx);
    }
}
