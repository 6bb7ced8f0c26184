/*
 * Creates a GallerySceneManager and a canvas with a background image and four texts, handing each
 * text to one of the manager's fields.
 */
using UnityEngine;
using UnityEngine.UI;

// GalleryScene: the enemies met so far, one at a time (name, reading, sex, comment).
public static class GalleryScene
{
    public static void build()
    {
        GallerySceneManager manager = new GameObject("GallerySceneManager").AddComponent<GallerySceneManager>();
        GameObject canvas = new GameObject("GalleryCanvas", typeof(RectTransform));
        Loader.add<Image>(canvas, "Bg").sprite = new Sprite();
        Loader.set(manager, "m_nameText", Loader.text(canvas, "Name"));
        Loader.set(manager, "m_furiganaText", Loader.text(canvas, "Furigana"));
        Loader.set(manager, "m_sexText", Loader.text(canvas, "Sex"));
        Text comment = Loader.text(canvas, "Comment");
        comment.fontSize = 32;
        // The comment field is given the GalleryText added on the Comment text's object, not the
        // Text itself.
        Loader.set(manager, "m_commentText", comment.gameObject.AddComponent<GalleryText>());
    }
}
