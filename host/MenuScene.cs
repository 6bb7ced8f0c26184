/*
 * Builds the menu scene: a MenuSceneManager given an option canvas and one of two stage-select
 * canvases, chosen by build's flag. The release select wires an SSelectController to a map of 20
 * points with unlock flag lists, a cursor with its effect, a decide object, a photo window, three
 * record windows (one per difficulty) and an item window. The first select wires a StageSelectUI
 * to canvases set up by animated, which adds a MyAnimatorController, its own Animator and a
 * ClipEnd. Each component's fields are filled through Loader.set, keyed by the field name as a
 * string.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// MenuScene: MenuSceneManager with the option panel and one stage select or the other, as a
// scene would hold it: the release one (SSelectController with its map, cursors, record, photo
// and item windows), or when asked (first) the first one (StageSelectUI).
public static class MenuScene
{
    /// <summary>
    /// Number of map points and stage photos; the point names split it into 5 groups of 4.
    /// </summary>
    public const int STAGE_COUNT = 20;

    public static void build(bool first)
    {
        MenuSceneManager manager = new GameObject("MenuSceneManager").AddComponent<MenuSceneManager>();
        // Both selects go into the same manager field, so a scene holds only one of them.
        Loader.set(manager, "m_sselectUIObj", first ? buildStageSelectUI() : buildSSelect());
        Loader.set(manager, "m_menuOptionUIObj", buildOption());
    }

    private static GameObject buildSSelect()
    {
        GameObject canvas = new GameObject("SSelectCanvas", typeof(RectTransform));
        SSelectController controller = canvas.AddComponent<SSelectController>();

        SSelectMapImage mapImage = Loader.add<SSelectMapImage>(canvas, "MapImage");
        // The map's Image goes on the map image's own object, not on a child.
        mapImage.gameObject.AddComponent<Image>().sprite = new Sprite();
        SSelectMap map = Loader.add<SSelectMap>(canvas, "Map");
        List<SSelectMapPoint> points = new List<SSelectMapPoint>();
        for (int i = 0; i < STAGE_COUNT; i++)
        {
            // Names run Point1-1 to Point5-4: i = 6 gives 6/4+1 = 2 and 6%4+1 = 3, so Point2-3.
            SSelectMapPoint point = Loader.add<SSelectMapPoint>(map.gameObject, "Point" + (i / 4 + 1) + "-" + (i % 4 + 1));
            Loader.set(point, "m_imagePoint", point.gameObject.AddComponent<Image>());
            Loader.set(point, "m_imageNextLine", Loader.add<Image>(point.gameObject, "Line"));
            // a point shows once the stage before it is cleared, its line to the next once its own is
            Loader.set(point, "m_pointOpenFlagList", i == 0 ? new List<int>() : clearFlags(i - 1));
            // For i = 5, the point opens on stage 4's flags {25, 45, 65} and its line on its own
            // {26, 46, 66}; point 0 gets an empty open list.
            Loader.set(point, "m_lineOpenFlagList", clearFlags(i));
            points.Add(point);
        }
        // List order is stage order, so index i holds stage i's point.
        Loader.set(map, "m_pointList", points);

        SSelectCursor cursor = Loader.add<SSelectCursor>(canvas, "Cursor");
        Loader.set(cursor, "m_animator", Loader.add<Animator>(cursor.gameObject, "Saizo"));
        // The cursor effect and the decide object below are both created inactive before their
        // components are added.
        Loader.set(cursor, "m_effect", Loader.inactive(Loader.child(canvas, "CursorEffect", typeof(ParticleSystem))).AddComponent<SSelectPEffect>());
        SSelectDecide decide = Loader.inactive(Loader.child(canvas, "Decide", typeof(RectTransform), typeof(Animator))).AddComponent<SSelectDecide>();

        SSelectPhotoWindow photo = Loader.add<SSelectPhotoWindow>(canvas, "PhotoWindow");
        Loader.set(photo, "m_animator", photo.gameObject.AddComponent<Animator>());
        Loader.set(photo, "m_stagePhoto", Loader.add<Image>(photo.gameObject, "Photo"));
        // One sprite per stage, so the photo list has STAGE_COUNT entries.
        Loader.set(photo, "m_stagePhotoList", Loader.sprites(STAGE_COUNT));

        List<SSelectRecordWindow> records = new List<SSelectRecordWindow>();
        // dif 0..2 gives RecordWindow0..2; each window keeps its own dif, and its difficulty label
        // gets element ID 110+dif.
        for (int dif = 0; dif < 3; dif++)
        {
            SSelectRecordWindow record = Loader.add<SSelectRecordWindow>(canvas, "RecordWindow" + dif);
            Loader.set(record, "m_animator", record.gameObject.AddComponent<Animator>());
            Loader.set(record, "m_dif", dif);
            // The record's contents sit under an inactive Scroll child; every text and image below
            // is created under it.
            GameObject scroll = Loader.inactive(Loader.child(record.gameObject, "Scroll", typeof(RectTransform)));
            Loader.set(record, "m_scroll", scroll);
            Text difficulty = Loader.text(scroll, "Difficulty");
            Loader.set(difficulty.gameObject.AddComponent<CommonTextDataDrawUI>(), "m_elementID", 110 + dif);
            List<Text> missions = new List<Text>();
            List<Text> rewards = new List<Text>();
            List<Image> clears = new List<Image>();
            // Three missions per difficulty; mission text, reward text and clear image share the
            // same list index.
            for (int n = 1; n <= 3; n++)
            {
                missions.Add(Loader.text(scroll, "Mission" + n));
                rewards.Add(Loader.text(scroll, "Reward" + n));
                clears.Add(Loader.add<Image>(scroll, "Clear" + n));
            }
            Loader.set(record, "m_missionText", missions);
            Loader.set(record, "m_rewardText", rewards);
            Loader.set(record, "m_missionClear", clears);
            Loader.set(record, "m_timeText", Loader.text(scroll, "Time"));
            Loader.set(record, "m_comboText", Loader.text(scroll, "Combo"));
            Loader.set(record, "m_killText", Loader.text(scroll, "Kills"));
            Loader.set(record, "m_spiritText", Loader.text(scroll, "Spirits"));
            records.Add(record);
        }

        SSelectItemWindow item = Loader.add<SSelectItemWindow>(canvas, "ItemWindow");
        Loader.set(item, "m_makimonoText", Loader.text(item.gameObject, "Scrolls"));
        Loader.set(item, "m_letterText", Loader.text(item.gameObject, "Letters"));
        // The item window is deactivated only after its two texts are attached.
        Loader.inactive(item.gameObject);

        Text stageName = Loader.text(canvas, "StageName");
        // The stage name is the only text here given an explicit font size.
        stageName.fontSize = 48;
        Loader.set(controller, "m_recordWindow", records);
        Loader.set(controller, "m_photWindow", photo);
        Loader.set(controller, "m_itemWindow", item);
        Loader.set(controller, "m_map", map);
        Loader.set(controller, "m_mapImage", mapImage);
        Loader.set(controller, "m_cursorSelect", cursor);
        Loader.set(controller, "m_cursorDecide", decide);
        Loader.set(controller, "m_spiritText", Loader.text(canvas, "Spirit"));
        Loader.set(controller, "m_stageName", stageName);
        // DEV_STAGE_OPEN gets an empty list.
        Loader.set(controller, "DEV_STAGE_OPEN", new List<int>());
        return canvas;
    }

    // the stage's clear flags on the three difficulties (LocalSaveManager.setFlagStageClear)
    private static List<int> clearFlags(int stage)
    {
        // Stage 0 gives {21, 41, 61} and stage 19 gives {40, 60, 80}, so for 20 stages the three
        // ranges 21-40, 41-60 and 61-80 never overlap.
        return new List<int> { 21 + stage, 41 + stage, 61 + stage };
    }

    private static GameObject buildStageSelectUI()
    {
        // The canvas, stage view, the frame's child and the stage table each get the animated
        // setup; Frame itself does not.
        GameObject canvas = animated(new GameObject("StageSelectCanvas", typeof(RectTransform)));
        StageSelectUI select = canvas.AddComponent<StageSelectUI>();
        GameObject view = animated(Loader.child(canvas, "StageView", typeof(RectTransform)));
        GameObject frame = Loader.child(canvas, "Frame", typeof(RectTransform));
        animated(Loader.child(frame, "Saizo", typeof(RectTransform)));
        Loader.set(select, "m_ssTable", animated(Loader.child(canvas, "StageTable", typeof(RectTransform))));
        Loader.set(select, "m_ssView", view);
        Loader.set(select, "m_ssOptionB", Loader.child(canvas, "OptionB", typeof(RectTransform)));
        Loader.set(select, "m_ssSaizo", frame);
        Loader.set(select, "m_ssAreaImage", Loader.add<Image>(view, "AreaImage"));
        Loader.set(select, "m_ssAreaText", Loader.text(view, "AreaName"));
        // Five area sprites for the area image.
        Loader.set(select, "m_areaImageList", Loader.sprites(5));
        return canvas;
    }

    private static GameObject buildOption()
    {
        // The option canvas is built inactive and then given its animator components.
        GameObject canvas = animated(Loader.inactive(new GameObject("MenuOptionCanvas", typeof(RectTransform))));
        MenuOption option = canvas.AddComponent<MenuOption>();
        List<Image> titles = new List<Image>();
        // Four title images, in row order.
        foreach (string row in new[] { "ScreenTitle", "QualityTitle", "SETitle", "BackTitle" }) titles.Add(Loader.add<Image>(canvas, row));
        Loader.set(option, "m_title", titles);
        // texts makes one Text per label, so list order is the order the labels are passed.
        Loader.set(option, "m_screenList", texts(canvas, "1280x720", "1920x1080", "2560x1440"));
        Loader.set(option, "m_qualityList", texts(canvas, "Low", "Medium", "High"));
        Loader.set(option, "m_seText", Loader.text(canvas, "SE"));
        return canvas;
    }

    // a MyAnimatorController on its own Animator, whose clips end (ClipEnd)
    private static GameObject animated(GameObject go)
    {
        // The Animator is added to the same object and handed to the controller's m_animator;
        // ClipEnd goes on that object too.
        Loader.set(go.AddComponent<MyAnimatorController>(), "m_animator", go.AddComponent<Animator>());
        go.AddComponent<ClipEnd>();
        return go;
    }

    private static List<Text> texts(GameObject parent, params string[] labels)
    {
        List<Text> list = new List<Text>();
        foreach (string label in labels)
        {
            Text text = Loader.text(parent, label);
            // Each label serves as both the object's name and its displayed text.
            text.text = label;
            list.Add(text);
        }
        return list;
    }
}
