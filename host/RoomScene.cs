/*
 * Builds the room scene or the tutorial scene; both managers get the same setup: the room-talk CSV
 * read from the data folder, a two-command EventTalk, and a RoomTalkWindow canvas. The window
 * holds a room image, background and board holders, four portrait images, the animated talk window
 * with its text, name plate and two wait cursors, 60 portrait textures, 30 name sprites, and two
 * background and two board prefabs.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

// RoomScene and TutorialScene: a conversation of the room-talk table in RoomTalkWindow, run by
// RoomSceneManager (then on to the gallery, the letters or back) or TutorialSceneManager.
public static class RoomScene
{
    // portrait textures (a character's four poses, then +30 for the other four) and name plates
    public const int CHARA_COUNT = 30;

    public static void build()
    {
        setManager(new GameObject("RoomSceneManager").AddComponent<RoomSceneManager>());
    }

    public static void buildTutorial()
    {
        setManager(new GameObject("TutorialSceneManager").AddComponent<TutorialSceneManager>());
    }

    /// <summary>
    /// Typed as MonoBehaviour so RoomSceneManager and TutorialSceneManager share one setup.
    /// </summary>
    private static void setManager(MonoBehaviour manager)
    {
        // The TextAsset is named after the file without its extension.
        Loader.set(manager, "m_roomTalkDB_Csv", new TextAsset(File.ReadAllBytes(GameHost.dataFile("roomTalk.csv"))) { name = "roomTalk" });
        // the talk runs through the conversation's rows, then ends
        EventTalk ev = ScriptableObject.CreateInstance<EventTalk>();
        // Two commands, TALK_ID at index 0 and END at index 1; the list order is the order they
        // run.
        ev.data = new List<EventTalkData> {
            new EventTalkData { m_command = EventTalkData.COMMAND.TALK_ID },
            new EventTalkData { m_command = EventTalkData.COMMAND.END },
        };
        Loader.set(manager, "m_event", ev);
        Loader.set(manager, "m_talkWindow", buildTalkWindow());
    }

    private static RoomTalkWindow buildTalkWindow()
    {
        GameObject canvas = new GameObject("RoomCanvas", typeof(RectTransform));
        RoomTalkWindow talk = canvas.AddComponent<RoomTalkWindow>();
        Loader.add<Image>(canvas, "Room").sprite = new Sprite();
        GameObject bg = Loader.child(canvas, "Bg", typeof(RectTransform));
        Loader.set(talk, "m_bgObj", bg);
        Loader.set(talk, "m_boardObj", Loader.child(canvas, "Board", typeof(RectTransform)));
        List<Image> bsList = new List<Image>();
        // Bs0..Bs3 in list order, one Image each.
        for (int i = 0; i < 4; i++) bsList.Add(Loader.add<Image>(canvas, "Bs" + i));
        Loader.set(talk, "m_bsList", bsList);

        GameObject window = Loader.child(canvas, "TalkWindow", typeof(RectTransform), typeof(Animator));
        // The talk window's Animator is created with the object; the animator controller component
        // is then added on top of it.
        Loader.set(talk, "m_windowAnim", window.AddComponent<Talvenor.StAnimatorController>());
        Text text = Loader.text(window, "Text");
        Loader.set(talk, "m_talkText", text.gameObject.AddComponent<TalkText>());
        Image name = Loader.add<Image>(window, "Name");
        Loader.set(talk, "m_nameBase", name.gameObject);
        Loader.set(talk, "m_nameImage", name);
        // Both wait cursors start inactive.
        Loader.set(talk, "m_talkWaitCursor", Loader.inactive(Loader.add<Image>(window, "WaitCursor").gameObject));
        Loader.set(talk, "m_pressWaitCursorObj", Loader.inactive(Loader.add<Image>(window, "PressWaitCursor").gameObject));

        List<Texture2D> textures = new List<Texture2D>();
        List<Sprite> names = new List<Sprite>();
        // CHARA_COUNT*2 = 60 textures named by index 0..59; the second 30 are the +30 set of the
        // constant's note.
        for (int i = 0; i < CHARA_COUNT * 2; i++) textures.Add(new Texture2D(1024, 1024) { name = i.ToString() });
        // One name sprite per character, Name0..Name29.
        for (int i = 0; i < CHARA_COUNT; i++) names.Add(new Sprite { name = "Name" + i });
        Loader.set(talk, "m_bsTexList", textures);
        Loader.set(talk, "m_nameSpriteList", names);

        List<GameObject> bgPrefabs = new List<GameObject>();
        List<GameObject> boardPrefabs = new List<GameObject>();
        // Bg and Board prefabs are made in the same loop, so index i pairs Bg i with Board i.
        for (int i = 0; i < 2; i++)
        {
            // a background plays its entrance (one placeholder clip) and the talk waits for it
            GameObject prefab = Engine.NewPrefab("Bg" + i);
            prefab.AddComponent<Image>().sprite = new Sprite();
            prefab.AddComponent<Animator>();
            // TutorialBgWaitBase gets the prefab's own animator controller as m_anim.
            Loader.set(prefab.AddComponent<TutorialBgWaitBase>(), "m_anim", prefab.AddComponent<Talvenor.StAnimatorController>());
            bgPrefabs.Add(prefab);
            prefab = Engine.NewPrefab("Board" + i);
            // Boards get only an image, with no animator and no wait.
            prefab.AddComponent<Image>().sprite = new Sprite();
            boardPrefabs.Add(prefab);
        }
        Loader.set(talk, "m_bgPrefabList", bgPrefabs);
        Loader.set(talk, "m_boardPrefabList", boardPrefabs);
        return talk;
    }
}
