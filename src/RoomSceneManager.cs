/*
 * Runs the room scene as a phase counter over the inherited talk setup. The first frame starts the
 * room talk. Once the talk window reports the end, it calls CommonSystem.guidance(100) and waits
 * for X, Y or B to pick the gallery, the letter scene or the talk's return scene. Each choice
 * advances the phase, so only one scene change is requested.
 */
using UnityEngine;
using Talvenor;

// 獣勇士の部屋（会話のあと、ギャラリー・手紙・戻るを選ぶ）
public class RoomSceneManager : TutorialSceneManager
{
    // 部屋の会話ID
    private const int ROOM_TALK_ID = 1;

    void Update()
    {
        switch (m_phase)
        {
            case 0:
                startTalk(ROOM_TALK_ID);
                m_phase++;
                break;
            case 1:
                // 会話が終わったら行き先を選ぶ
                if (m_talkWindow.checkEventEnd())
                {
                    CommonSystem.guidance(100);
                    m_phase++;
                }
                break;
            case 2:
                // X is checked before Y and B, so when several buttons trigger on the same frame X
                // wins.
                if (StPadController.getTrigger(StPadController.KEY.X))
                {
                    CommonSystem.changeScene("GalleryScene", true);
                    m_phase++;
                    StSoundManager.playSe(1);
                }
                else if (StPadController.getTrigger(StPadController.KEY.Y))
                {
                    CommonSystem.changeScene("LetterScene", true);
                    m_phase++;
                    StSoundManager.playSe(1);
                }
                else if (StPadController.getTrigger(StPadController.KEY.B))
                {
                    CommonSystem.changeScene(m_talkWindow.getReturnSceneName(), true);
                    m_phase++;
                    StSoundManager.playSe(2);
                }
                break;
        }
    }
}
