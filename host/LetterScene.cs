/*
 * Builds the letter scene: a LetterSceneManager, then a canvas with two background images and two
 * pages, each holding a Piece object of 18 letter images, with LetterUI given the Title text.
 */
using UnityEngine;
using UnityEngine.UI;

// LetterScene: Masayuki's 36 letters on two pages of 18, over two scrolling backgrounds.
public static class LetterScene
{
    public static void build()
    {
        new GameObject("LetterSceneManager").AddComponent<LetterSceneManager>();
        GameObject canvas = new GameObject("LetterCanvas", typeof(RectTransform));
        for (int i = 1; i <= 2; i++) Loader.add<Image>(canvas, "BG" + i).sprite = new Sprite();
        for (int page = 0; page < 2; page++)
        {
            GameObject piece = Loader.child(Loader.child(canvas, "Page " + (page + 1), typeof(RectTransform)), "Piece", typeof(RectTransform));
            // Names run 01 to 36 across both pages: page 1 with i = 18 gives 1*18+18 = 36, and
            // "D2" pads single digits to 01..09.
            for (int i = 1; i <= 18; i++) Loader.add<Image>(piece, (page * 18 + i).ToString("D2")).sprite = new Sprite();
        }
        Loader.set(canvas.AddComponent<LetterUI>(), "titleText", Loader.text(canvas, "Title"));
    }
}
