using UnityEngine;

public class TutorialSceneManager : MonoBehaviour
{
    // 再生する会話ID（10:オープニング 11:遊び方）
    public static int TUTORIAL_EVENT_ID = 10;
}
