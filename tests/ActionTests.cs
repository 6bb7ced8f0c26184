using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ActionTests : GameTest
{
    private const string TALK = "TalkWindow/Window/Text";
    private const string HUD = "GameSceneUICanvas/Status/";

    // straight into the stage from the title (a new slot: 1-1 uncleared), through the start talk
    private void startStage()
    {
        startTitle();
        CommonSystem.changeScene("ActionScene");
        Assert.True(m_host.runUntil(() => logged("[scene] ActionScene"), 120));
        m_host.run(60);
        for (int i = 0; i < 20 && GameSceneManager.EVENT; i++)
        {
            m_host.press(KeyCode.K);
            m_host.run(60);
        }
        Assert.False(GameSceneManager.EVENT);
    }

    private static string digit(string path)
    {
        return GameObject.Find("GameSceneUICanvas").transform.Find(path.Substring("GameSceneUICanvas/".Length)).GetComponent<Image>().sprite.name;
    }

    [Fact]
    public void a_on_the_stage_select_starts_the_stage_with_its_talk_title_and_hud_and_play_counts_time()
    {
        startTitle();
        LocalSaveManager.initParam();
        LocalSaveManager.setFlagStageClear(1, 1, 0, 1);
        LocalSaveManager.setSpirit(1234);
        save(0);
        startTitle();
        press(KeyCode.K, KeyCode.K, KeyCode.K);
        Assert.True(m_host.runUntil(() => logged("[scene] MenuScene"), 120));
        m_host.run(150);
        int start = mark();
        press(KeyCode.K);
        Assert.True(m_host.runUntil(() => shown(TALK) == "The castle town is overrun with beasts.", 400));
        Assert.True(loggedSince(start, "[scene] ActionScene") && loggedSince(start, "[BGM] 2"));
        Assert.True(GameSceneManager.EVENT);
        m_host.run(10);
        int talk = mark();
        press(KeyCode.K);
        Assert.True(loggedSince(talk, "[SE] 10"));
        Assert.True(m_host.runUntil(() => shown(TALK) == "I have to reach Lord Yukimura before they do.", 200));
        m_host.run(10);
        press(KeyCode.K);
        Assert.True(m_host.runUntil(() => shown("GameSceneUICanvas/StageTitle/Text") == "Ueda Stage 1", 200));
        Assert.True(m_host.runUntil(() => !GameSceneManager.EVENT, 200));
        Assert.Equal(0f, GameSceneManager.PLAY_TIME);
        m_host.run(130);
        Assert.Equal("2", digit(HUD + "Counter/Time/Num0"));
        Assert.Equal("4", digit(HUD + "Counter/Spirit/Num0"));
        Assert.Equal(244f, ((RectTransform)GameObject.Find("GameSceneUICanvas").transform.Find("Status/PlayerParam/HpGauge")).sizeDelta.x);
    }
}
