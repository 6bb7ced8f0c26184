using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The room's and the tutorial's conversations (RoomTalkWindow); the base of the gallery's and
// the letters' tests, which start in the room.
public abstract class RoomTest : GameTest
{
    protected string talk()
    {
        return shown("RoomCanvas/TalkWindow/Text");
    }

    protected Image portrait(int point)
    {
        return GameObject.Find("RoomCanvas/Bs" + point).GetComponent<Image>();
    }

    // holds B (the talk goes on line by line) until the condition holds, then lets go
    protected bool holdB(Func<bool> done, int maxFrames)
    {
        // done is checked before every frame, so a condition that is already true holds B for no
        // frames.
        for (int i = 0; i < maxFrames && !done(); i++) m_host.run(1, KeyCode.J);
        // This is checked once more because the last held frame may have made it true.
        bool held = done();
        // A frame with no key lets go of B, so the caller's next press is read as a new one.
        m_host.run(1);
        return held;
    }

    protected bool reached(int mark, string scene)
    {
        // Only lines after mark count, so a scene from an earlier visit is ignored.
        return m_host.m_log.Skip(mark).Any(l => l.Contains("[scene] " + scene));
    }

    // a slot that cleared 1-1, continued from the title: the stage select's scene
    protected void startMenu()
    {
        startTitle();
        LocalSaveManager.initParam();
        LocalSaveManager.setFlagStageClear(1, 1, 0, 1);
        save(0);
        startTitle();
        int m = mark();
        // K opens the slots, picks slot 1 and confirms its load.
        press(KeyCode.K, KeyCode.K, KeyCode.K);
        Assert.True(m_host.runUntil(() => reached(m, "MenuScene"), 120));
        m_host.run(150);
    }

    // X in the stage select: the room
    protected void enterRoom()
    {
        int m = mark();
        press(KeyCode.I);
        Assert.True(m_host.runUntil(() => reached(m, "RoomScene"), 120));
    }

    // the room's conversation, skipped with B, until the room offers where to go
    protected void talkInRoom()
    {
        Assert.True(holdB(() => guidance() != null && guidance().Contains("Gallery"), 900));
    }

    protected string guidance()
    {
        return shown("CommonSystem/CommonCanvas/Guidance");
    }
}

public class RoomTests : RoomTest
{
    [Fact]
    public void a_new_game_plays_the_opening_with_portraits_bgm_fades_and_voice_then_goes_to_stage_1_1()
    {
        startTitle();
        // On the empty slot the three K start a new game, whose opening talk comes up within 300
        // frames.
        press(KeyCode.K, KeyCode.K, KeyCode.K);
        Assert.True(m_host.runUntil(() => talk() == "Saizo. You came.", 300));
        Assert.True(logged("[BGM] 2"));
        Assert.Equal("11", portrait(2).sprite.texture.name);
        // The speaker's portrait is full white, and the other is dimmed to half.
        Assert.Equal(Color.white, portrait(2).color);
        Assert.Equal("1", portrait(0).sprite.texture.name);
        Assert.Equal(0.5f, portrait(0).color.r);

        m_host.run(5);
        int m = mark();
        press(KeyCode.K);
        // Advancing a line plays SE 10, and the next speaker's portrait turns white.
        Assert.True(loggedSince(m, "[SE] 10"));
        Assert.True(m_host.runUntil(() => talk() == "Lord Yukimura! What has happened to Ueda?", 200));
        Assert.Equal(Color.white, portrait(0).color);

        // the window closes, the screen goes black, the background changes and it comes back
        Image filter = GameObject.Find("CommonSystem/CommonCanvas").transform.Find("Filter").GetComponent<Image>();
        bool black = false;
        // The filter is back at alpha 0 by the end, so the black frame can only be seen by
        // recording it while B is held.
        Assert.True(holdB(() => { black |= filter.color.a >= 1f; return talk() == "Kirigakure Saizo, setting out!"; }, 900));
        Assert.True(black);
        Assert.Equal(0f, filter.color.a);
        Assert.Equal("Bg1(Clone)", GameObject.Find("RoomCanvas/Bg").transform.GetChild(0).name);

        m_host.run(5);
        Assert.True(logged("[Voice] 56"));
        m = mark();
        press(KeyCode.K);
        // K on the last line leaves for stage 1-1.
        Assert.True(m_host.runUntil(() => reached(m, "ActionScene"), 300));
        Assert.Equal(1, GameSceneManager.AREA_ID);
        Assert.Equal(1, GameSceneManager.STAGE_ID);
    }

    [Fact]
    public void a_talk_whose_last_rows_are_commands_runs_them_and_ends()
    {
        startTitle();
        press(KeyCode.K, KeyCode.K, KeyCode.K);
        Assert.True(m_host.runUntil(() => talk() == "Saizo. You came.", 300));
        // The talk's rows are a TALK_ID and an END, and its last text is a scene command. Holding
        // B must run that command and reach MenuScene rather than stop.
        EventTalk ev = ScriptableObject.CreateInstance<EventTalk>();
        ev.data = new List<EventTalkData> {
            new EventTalkData { m_command = EventTalkData.COMMAND.TALK_ID },
            new EventTalkData { m_command = EventTalkData.COMMAND.END },
        };
        UnityEngine.Object.FindObjectsOfType<RoomTalkWindow>().Single().eventStartEvent(ev, new List<DB_RoomTalkInfo> {
            new DB_RoomTalkInfo { m_charaID = 1, m_text = "One more thing." },
            new DB_RoomTalkInfo { m_text = "[SCENE_MENU]" },
        });
        int m = mark();
        Assert.True(holdB(() => reached(m, "MenuScene"), 300));
    }

    [Fact]
    public void stage_1_1_after_the_opening_plays_its_bgm_though_the_talk_faded_the_same_bgm_out()
    {
        startTitle();
        press(KeyCode.K, KeyCode.K, KeyCode.K);
        int m = mark();
        Assert.True(holdB(() => reached(m, "ActionScene"), 1500));
        m_host.run(60);
        // the talk's BGM 2, faded out at its end, then the stage's
        Assert.Equal(2, m_host.m_log.Skip(m).Count(l => l.EndsWith("[BGM] 2")));
    }

    [Fact]
    public void the_how_to_play_shows_its_boards_and_returns_to_the_stage_select()
    {
        startMenu();
        int m = mark();
        press(KeyCode.U);
        Assert.True(m_host.runUntil(() => reached(m, "TutorialScene"), 120));
        Assert.Equal(11, TutorialSceneManager.TUTORIAL_EVENT_ID);
        Assert.Equal(1, LocalSaveManager.getFlag(801));
        // Each holdB stops at its own line, so the board is checked on the line that shows it.
        Assert.True(holdB(() => talk() == "Let me go over the basics.", 300));
        Assert.True(holdB(() => talk() != null && talk().StartsWith("Find three scrolls"), 600));
        Assert.Equal("Board1(Clone)", GameObject.Find("RoomCanvas/Board").transform.GetChild(0).name);
        Assert.True(holdB(() => reached(m, "MenuScene"), 300));
    }

    [Fact]
    public void x_in_the_stage_select_opens_the_room_whose_talk_leads_to_the_gallery_and_back_and_b_to_the_stage_select()
    {
        startMenu();
        enterRoom();
        // The room opens with this line before the rest can be skipped.
        Assert.True(holdB(() => talk() == "Rest a while, Saizo. You have earned it.", 300));
        talkInRoom();
        int m = mark();
        // In the room X goes to the gallery with SE 1. B from the gallery comes back to the room,
        // whose talk plays again.
        press(KeyCode.I);
        Assert.True(loggedSince(m, "[SE] 1"));
        Assert.True(m_host.runUntil(() => reached(m, "GalleryScene"), 120));

        m_host.run(60);
        m = mark();
        press(KeyCode.J);
        Assert.True(m_host.runUntil(() => reached(m, "RoomScene"), 120));
        talkInRoom();
        m = mark();
        press(KeyCode.J);
        Assert.True(loggedSince(m, "[SE] 2"));
        Assert.True(m_host.runUntil(() => reached(m, "MenuScene"), 120));
    }

    // the ruby texts: RubyTest on a TextMesh, RubyTestUGUI (the talk's TalkText) on a Text
    private RubyTest rubyTest()
    {
        m_host.start();
        GameObject go = new GameObject("RubyTest");
        go.AddComponent<TextMesh>();
        RubyTest ruby = go.AddComponent<RubyTest>();
        m_host.run(1);
        // After one frame the component's own start text is in the mesh. Each test enters its text
        // over it.
        Assert.Equal("ふぉあこえがえｒｇこあえｒごあへあｒｈ", go.GetComponent<TextMesh>().text);
        return ruby;
    }

    [Fact]
    public void a_second_ruby_text_places_only_its_own_ruby()
    {
        RubyTest ruby = rubyTest();
        // The mesh shows only the base text, and nothing of the first text's ruby stays.
        ruby.enterText("〇1:x●ab");
        Assert.Equal("ab", ruby.GetComponent<TextMesh>().text);
    }

    [Fact]
    public void a_text_without_ruby_is_shown()
    {
        RubyTest ruby = rubyTest();
        ruby.enterText("plain");
        Assert.Equal("plain", ruby.GetComponent<TextMesh>().text);
    }

    [Fact]
    public void show_all_during_the_reveal_keeps_the_whole_text_and_ends_it()
    {
        m_host.start();
        GameObject go = new GameObject("Ruby", typeof(RectTransform));
        Text text = go.AddComponent<Text>();
        RubyTestUGUI ruby = go.AddComponent<RubyTestUGUI>();
        m_host.run(1);
        ruby.enterText("Shinobi");
        ruby.showStart();
        // showAll comes six frames into the reveal and must leave the whole text and end the
        // reveal.
        m_host.run(6);
        ruby.showAll();
        m_host.run(6);
        Assert.Equal("Shinobi", text.text);
        Assert.False(ruby.isActive());
    }
}
