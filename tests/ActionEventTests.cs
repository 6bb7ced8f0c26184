using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ActionEventTests : GameTest
{
    private const string TALK = "TalkWindow/Window/Text";

    // straight into a stage, through its start talk, then Saizo walks right into its first event
    private void startStage(int area, int stage)
    {
        startTitle();
        GameSceneManager.AREA_ID = area;
        GameSceneManager.STAGE_ID = stage;
        CommonSystem.changeScene("ActionScene");
        Assert.True(m_host.runUntil(() => logged("[scene] ActionScene"), 120));
        talkUntil(() => !GameSceneManager.EVENT);
    }

    private void walkIntoEvent()
    {
        for (int i = 0; i < 600 && !GameSceneManager.EVENT; i++) m_host.run(1, KeyCode.D);
        Assert.True(GameSceneManager.EVENT);
    }

    // A on each line until the event gives play back or the text is shown
    private void talkUntil(System.Func<bool> done)
    {
        for (int i = 0; i < 30 && !done(); i++)
        {
            m_host.run(50);
            m_host.press(KeyCode.K);
        }
        Assert.True(done());
    }

    private Vector3 pos { get { return ActionScene.m_saizo.transform.position; } }

    private static Image image(string path)
    {
        return GameObject.Find("TalkWindow").transform.Find(path).GetComponent<Image>();
    }

    [Fact]
    public void walking_into_an_event_area_fixes_the_camera_closes_the_walls_and_plays_the_talk_with_ruby_name_and_portraits()
    {
        startStage(1, 2);
        walkIntoEvent();
        Assert.Equal(new Vector3(24f, 0f, 0f), GameSceneManager.m_cameraShake.getEventCenter());
        Assert.True(ActionEvents.m_areas[0] == null);                // the area is used up
        Assert.True(m_host.runUntil(() => shown(TALK) == "Beasts again... The ninjas of Sanada never run!", 300));
        float x = pos.x;
        StageEventWall wall = Object.FindObjectsOfType<StageEventWall>().Single();
        Assert.Equal(16f, wall.transform.Find("Left").position.x);
        Assert.Equal(32f, wall.transform.Find("Right").position.x);
        Assert.Equal("shinobi", shown(TALK + "/Ruby(Clone)"));
        Assert.Equal("Name0", image("Window/Name").sprite.name);
        Assert.Equal("BsSaizo", image("Bs0").sprite.name);
        Assert.False(image("Bs1").gameObject.activeSelf);
        m_host.run(10);
        int since = mark();
        m_host.press(KeyCode.K);
        Assert.True(loggedSince(since, "[SE] 10"));
        Assert.True(m_host.runUntil(() => shown(TALK) == "Two beasts leap down from the rocks and bar the way.", 300));
        Assert.False(image("Window/Name").gameObject.activeSelf);
        Assert.Null(shown(TALK + "/Ruby(Clone)"));
        Assert.True(pos.x - x < 0.5f);                              // he stands while they talk
    }
}
