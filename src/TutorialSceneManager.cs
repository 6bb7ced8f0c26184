/*
 * Runs a scene as a phase counter. On the first frame it fades in and starts the talk named by the
 * static TUTORIAL_EVENT_ID. When the talk window reports the end, it changes to the scene the talk
 * names. startTalk parses the CSV database again on each call and passes the chosen talk and
 * m_event to m_talkWindow.
 */
using UnityEngine;

public class TutorialSceneManager : MonoBehaviour
{
    // 再生する会話ID（10:オープニング 11:遊び方）
    public static int TUTORIAL_EVENT_ID = 10;

    // 会話データベース
    [SerializeField] private TextAsset m_roomTalkDB_Csv;
    // 会話の進行（会話IDの行を順に流して終わる）
    [SerializeField] private EventTalk m_event;
    [SerializeField] protected RoomTalkWindow m_talkWindow;

    protected int m_phase = 0;

    // ---------------------------------------------
    // 更新
    // ---------------------------------------------
    void Update()
    {
        switch (m_phase)
        {
            case 0:
                startTalk(TUTORIAL_EVENT_ID);
                m_phase++;
                break;
            case 1:
                // 会話が終わったら会話の指定したシーンへ
                if (m_talkWindow.checkEventEnd())
                {
                    CommonSystem.changeScene(m_talkWindow.getReturnSceneName(), true);
                    // Moving past phase 1 stops the scene change from being requested again on
                    // later frames.
                    m_phase++;
                }
                break;
        }
    }

    // ---------------------------------------------
    // フェードインして会話を始める
    // ---------------------------------------------
    protected void startTalk(int id)
    {
        CommonSystem.fadeStart(FadeSystem.FADE.IN, 0.5f);
        CommonSystem.showNowLoading(false);

        DB_RoomTalk db = new DB_RoomTalk();
        db.init(m_roomTalkDB_Csv.bytes);
        m_talkWindow.eventStartEvent(m_event, db.getTalk(id));
    }
}
