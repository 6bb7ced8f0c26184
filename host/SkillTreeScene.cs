/*
 * Builds the skill tree scene: a SkillTreeSceneManager holding a SkillTree on the MAP object, one
 * SkillPiece per skill row, a line from each piece to its first root, a frame line around the
 * screen, the skill window, the spirit count and the reset window. piece places each piece on a
 * six-column grid and lists the pieces the four directions lead to; treeLine and frameLine build
 * lines that carry a trace particle system. build reads DatabaseManager's skill data for counts
 * and names, so that data has to be available when it runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// SkillTreeScene: the skill tree ("MAP") with a piece for each skill row of data/ laid out on a
// grid (piece 0 is the start point above it), the skill window, the spirit count, the reset
// window, and the tree and frame lines.
public static class SkillTreeScene
{
    /// <summary>
    /// Grid width: ids 1..6 form row 0, ids 7..12 row 1, and so on.
    /// </summary>
    private const int COLUMNS = 6;

    public static void build()
    {
        SkillTreeSceneManager manager = new GameObject("SkillTreeSceneManager").AddComponent<SkillTreeSceneManager>();

        GameObject canvas = new GameObject("SkillTreeCanvas", typeof(RectTransform));
        CanvasScaler scaler = canvas.AddComponent<CanvasScaler>();
        GameObject lines = Loader.child(canvas, "Lines", typeof(RectTransform));
        GameObject effects = Loader.child(canvas, "Effects", typeof(RectTransform));
        GameObject map = Loader.child(canvas, "MAP", typeof(RectTransform));
        SkillTree tree = map.AddComponent<SkillTree>();
        Loader.set(manager, "m_skillTree", tree);
        Loader.set(tree, "m_mapCanvasScaler", scaler);
        // The Lines and Effects rectangles are handed over in that order.
        Loader.set(tree, "m_treeObjRtList", new List<RectTransform> { (RectTransform)lines.transform, (RectTransform)effects.transform });
        Loader.set(tree, "m_cursorObj", Loader.add<Image>(map, "Cursor").gameObject);
        Loader.set(tree, "m_lvSpriteSetter", Loader.sprites(4));
        Loader.set(tree, "m_prefabUpEffect", effect("SkillUpEffect"));
        Loader.set(tree, "m_prefabUnlockEffet", effect("SkillUnlockEffect"));

        // The row count includes id 0, the start point.
        int count = DatabaseManager.getSkillParam().getDataCount();
        List<SkillPiece> pieces = new List<SkillPiece>();
        // Pieces are added in id order, so pieces[id] is the piece with that id.
        for (int id = 0; id < count; id++) pieces.Add(piece(map, id, count));
        Loader.set(tree, "m_pieceList", pieces);
        // Starts at 1, because the start point has no line into it.
        for (int id = 1; id < count; id++)
        {
            List<int> roots = DatabaseManager.getSkillParam(id).m_rootFlagList;
            Vector2 to = ((RectTransform)pieces[id].transform).anchoredPosition;
            // Only the first root is drawn. A root of 0 means the start point; any other root is
            // used as a piece id plus 300, so root 305 draws from pieces[5].
            Vector2 from = roots[0] == 0 ? ((RectTransform)pieces[0].transform).anchoredPosition : ((RectTransform)pieces[roots[0] - 300].transform).anchoredPosition;
            // Lines go under Lines and are named by their target id, TreeLine01 onward.
            treeLine(lines, id, from, to);
        }
        frameLine(canvas);

        SkillWindow window = Loader.add<SkillWindow>(canvas, "SkillWindow");
        Loader.set(window, "m_animator", window.gameObject.AddComponent<Animator>());
        Loader.set(window, "m_nameText", Loader.text(window.gameObject, "Name"));
        Loader.set(window, "m_lvText", Loader.text(window.gameObject, "Lv"));
        Loader.set(window, "m_spiritMojiText", Loader.word(window.gameObject, "SpiritLabel", 104));
        Loader.set(window, "m_spiritNumText", Loader.text(window.gameObject, "SpiritNum"));
        Loader.set(window, "m_maxImage", Loader.add<Image>(window.gameObject, "Max"));
        SkillDetailText detail = Loader.add<SkillDetailText>(window.gameObject, "Detail");
        ((RectTransform)detail.transform).sizeDelta = new Vector2(960, 200);
        // The detail text's icon set adds LS and RS to the guidance icons built in TitleScene.
        Loader.set(detail, "m_itemPrefab", Loader.icons("A", "B", "X", "Y", "L", "R", "ZL", "ZR", "PLUS", "MINUS", "UP", "DOWN", "LEFT", "RIGHT", "LS", "RS"));
        Loader.set(detail, "m_text", detail.gameObject.AddComponent<Text>());
        Loader.set(window, "m_detailText2", detail);
        // The scroll icons start inactive; image i goes with sprite i, three of each.
        GameObject makimono = Loader.inactive(Loader.child(window.gameObject, "Scrolls", typeof(RectTransform)));
        List<Image> scrollImages = new List<Image>();
        for (int i = 0; i < 3; i++) scrollImages.Add(Loader.add<Image>(makimono, "Scroll" + i));
        Loader.set(window, "m_getMakimonoIcon", makimono);
        Loader.set(window, "m_getMakimonoIconImageList", scrollImages);
        Loader.set(window, "m_getMakimonoSpriteList", Loader.sprites(3));

        SkillTreeSpiritCount spirit = Loader.add<SkillTreeSpiritCount>(canvas, "SpiritCount");
        Loader.set(spirit, "m_countNumText", Loader.text(spirit.gameObject, "Num"));

        SkillResetWindow reset = Loader.add<SkillResetWindow>(canvas, "ResetWindow");
        // The reset window's text is set to show a sentence.
        Loader.set(Loader.text(reset.gameObject, "Text").gameObject.AddComponent<CommonTextDataDrawUI>(), "m_type", CommonTextDataDrawUI.TYPE.SENTENCE);
        // GetChild(0) finds that same text only because it is the first child created under the
        // reset window; adding another child before it would change which object is read.
        Loader.set(reset.transform.GetChild(0).GetComponent<CommonTextDataDrawUI>(), "m_elementID", 15);
        // Deactivated after its text is wired.
        Loader.inactive(reset.gameObject);
        Loader.set(tree, "m_resetWindow", reset);
        Loader.set(tree, "m_skillWindow", window);
    }

    // a piece on the grid; the D-pad moves to the neighbours on the grid
    private static SkillPiece piece(GameObject map, int id, int count)
    {
        // Id 1 is column 0, row 0; id 8 gives 7%6 = 1 and 7/6 = 1. Id 0 gives -1 and 0 in C#, but
        // its position and keys are handled separately below.
        int col = (id - 1) % COLUMNS;
        int row = (id - 1) / COLUMNS;
        // Id 0 sits at (0, 600); other pieces sit at x = -500+200*col and y = 400-120*row, so id 8
        // lands at (-300, 280).
        SkillPiece piece = Loader.add<SkillPiece>(map, "Piece" + id.ToString("00"));
        ((RectTransform)piece.transform).anchoredPosition = id == 0 ? new Vector2(0, 600) : new Vector2(-500 + 200 * col, 400 - 120 * row);
        Loader.set(piece, "m_id", id);
        // Every piece except the start point takes its name from the skill detail rows.
        Loader.set(piece, "m_name", id == 0 ? "Start" : DatabaseManager.getSkillDetail(id).m_name);
        List<GameObject> frames = new List<GameObject>();
        // Three frame objects, in list order Lock, Open, Active.
        foreach (string name in new[] { "Lock", "Open", "Active" }) frames.Add(Loader.add<Image>(piece.gameObject, "Piece" + name).gameObject);
        Loader.set(piece, "m_pieceObj", frames);
        Loader.set(piece, "m_lockAnimator", Loader.add<Animator>(piece.gameObject, "LockAnim"));
        Loader.set(piece, "m_selectCursorObj", Loader.add<Image>(piece.gameObject, "CanLearn").gameObject);
        GameObject level = Loader.child(piece.gameObject, "Level", typeof(RectTransform));
        Loader.set(piece, "m_levelObj", level);
        Loader.set(piece, "m_levelImage", Loader.add<Image>(level, "LvImage"));
        Loader.set(piece, "m_pointNum", Loader.text(level, "Cost"));
        Loader.set(piece, "m_skillImageObj", Loader.add<Image>(piece.gameObject, "Icon").gameObject);
        // The New icon starts inactive.
        Loader.set(piece, "m_newIconObj", Loader.inactive(Loader.add<Image>(piece.gameObject, "New").gameObject));
        if (id == 0)
        {
            // Entries follow the order below (up, down, left, right): up and left stay on 0, down
            // and right go to piece 1.
            Loader.set(piece, "m_keyShiftID", new List<int> { 0, 1, 0, 1 });
            return piece;
        }
        // Up goes one row up, or to the start point 0 from row 0; down, left and right stay on id
        // at the grid edge or past the last piece. With count 20 and id 17: up 11, down 17 (23 is
        // not below 20), left 16, right 18.
        Loader.set(piece, "m_keyShiftID", new List<int> {
            id - COLUMNS >= 1 ? id - COLUMNS : 0,
            id + COLUMNS < count ? id + COLUMNS : id,
            col > 0 ? id - 1 : id,
            col < COLUMNS - 1 && id + 1 < count ? id + 1 : id });
        return piece;
    }

    private static void treeLine(GameObject parent, int id, Vector2 from, Vector2 to)
    {
        GameObject go = Loader.child(parent, "TreeLine" + id.ToString("00"), typeof(RectTransform));
        UILineGraphics line = go.AddComponent<UILineGraphics>();
        // A straight line between the two piece positions, 4 units wide.
        line.m_points = new List<Vector2> { from, to };
        line.m_lineWidth = 4;
        TreeLine trace = go.AddComponent<TreeLine>();
        Loader.set(trace, "m_traceEf", Loader.child(go, "Trace").AddComponent<ParticleSystem>());
        // The point limit equals the line's two points.
        Loader.set(trace, "m_pointLimit", 2);
    }

    private static void frameLine(GameObject parent)
    {
        GameObject go = Loader.child(parent, "FrameLine");
        LineRenderer line = go.AddComponent<LineRenderer>();
        // Five positions close the rectangle by repeating the first corner; the limit of 5 below
        // equals that count.
        line.m_positions = new[] { new Vector3(-900, 500), new Vector3(900, 500), new Vector3(900, -500), new Vector3(-900, -500), new Vector3(-900, 500) };
        FrameLine frame = go.AddComponent<FrameLine>();
        Loader.set(frame, "m_traceEf", Loader.child(go, "Trace").AddComponent<ParticleSystem>());
        Loader.set(frame, "m_pointLimit", 5);
    }

    // an effect prefab: SkillUpEffect with the animator on its first child
    private static GameObject effect(string name)
    {
        // The up and unlock effect prefabs are both built here, so they differ only in name.
        GameObject prefab = Engine.NewPrefab(name, typeof(RectTransform));
        prefab.AddComponent<SkillUpEffect>();
        Loader.add<Animator>(prefab, "Anim");
        return prefab;
    }
}
