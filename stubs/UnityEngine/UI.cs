// Stand-in for Unity's UI (UnityEngine.UI: Graphic, Text, Image, CanvasScaler; UnityEngine: Canvas,
// CanvasRenderer, TextMesh, TextGenerator, Font, Sprite): components keep what the game sets.
// Nothing is drawn or laid out: a character is FONT_WIDTH of the font size wide (a full one for
// characters past Latin-1), and the text generator puts characters on one line per text line.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps what the game sets on text, image and canvas components. Text.preferredWidth and
    /// TextGenerator.Populate both take their widths from TextGenerator.charWidth. Populate fills
    /// the array that GetCharactersArray returns, with one extra zero-width entry at the end
    /// cursor.
    /// </summary>
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum VerticalWrapMode { Truncate, Overflow }
    public enum HorizontalWrapMode { Wrap, Overflow }

    public class Font : Object { }

    public class Canvas : Behaviour { }

    public class CanvasRenderer : Component { }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor anchor { get; set; }
        public float lineSpacing { get; set; } = 1f;
        public bool richText { get; set; } = true;
        public Color color { get; set; } = Color.white;
    }

    public struct TextGenerationSettings
    {
        public Font font;
        public int fontSize;
        public FontStyle fontStyle;
        public TextAnchor textAnchor;
        public float lineSpacing;
        public bool richText;
        public Color color;
        public Vector2 generationExtents;
        public Vector2 pivot;
        public VerticalWrapMode verticalOverflow;
        public HorizontalWrapMode horizontalOverflow;
        public bool generateOutOfBounds;
        public bool resizeTextForBestFit;
        public float scaleFactor;
    }

    public struct UICharInfo
    {
        public Vector2 cursorPos;
        public float charWidth;
    }

    public class TextGenerator
    {
        public const float FONT_WIDTH = 0.5f;
        private UICharInfo[] m_chars = new UICharInfo[0];

        public static float charWidth(char c, int fontSize) { return c < 0x100 ? fontSize * FONT_WIDTH : fontSize; }

        /// <summary>
        /// This stub ignores the extents and wrap modes and always returns true, unlike Unity,
        /// which lays the text out within the extents according to the settings.
        /// </summary>
        public bool Populate(string str, TextGenerationSettings settings)
        {
            int size = settings.fontSize > 0 ? settings.fontSize : 14;
            List<UICharInfo> list = new List<UICharInfo>();
            float x = 0;
            float y = 0;
            foreach (char c in str)
            {
                float w = c == '\n' ? 0 : charWidth(c, size);
                list.Add(new UICharInfo { cursorPos = new Vector2(x, y), charWidth = w });
                x += w;
                if (c == '\n')
                {
                    x = 0;
                    y -= size * (settings.lineSpacing > 0 ? settings.lineSpacing : 1f);
                }
            }
            list.Add(new UICharInfo { cursorPos = new Vector2(x, y), charWidth = 0 });
            m_chars = list.ToArray();
            return true;
        }

        public UICharInfo[] GetCharactersArray() { return m_chars; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, name = texture == null ? "" : texture.name };
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public virtual Material material { get; set; }
        /// <summary>
        /// This stub gives null, while Unity's Graphic returns a white texture when none is set.
        /// </summary>
        public virtual Texture mainTexture { get { return null; } }

        protected virtual void OnPopulateMesh(VertexHelper vh) { }
    }

    public class Text : Graphic
    {
        private string m_text = "";

        public string text { get { return m_text; } set { m_text = value ?? ""; } }
        public int fontSize { get; set; } = 14;
        public Font font { get; set; }
        public float lineSpacing { get; set; } = 1f;

        public float preferredWidth
        {
            get
            {
                float max = 0;
                foreach (string line in m_text.Split('\n'))
                {
                    float w = 0;
                    foreach (char c in line) w += TextGenerator.charWidth(c, fontSize);
                    max = Math.Max(max, w);
                }
                return max;
            }
        }

        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            return new TextGenerationSettings { font = font, fontSize = fontSize, lineSpacing = lineSpacing, color = color, generationExtents = extents, scaleFactor = 1 };
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class CanvasScaler : Behaviour
    {
        public float scaleFactor { get; set; } = 1f;
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
        public Vector2 uv0;

        public static UIVertex simpleVert { get { return new UIVertex { color = new Color32(255, 255, 255, 255) }; } }
    }

    public class VertexHelper
    {
        private readonly List<UIVertex> m_verts = new List<UIVertex>();
        private readonly List<int> m_indices = new List<int>();

        public void Clear()
        {
            m_verts.Clear();
            m_indices.Clear();
        }

        public void AddVert(UIVertex v) { m_verts.Add(v); }

        public void AddTriangle(int a, int b, int c) { m_indices.AddRange(new[] { a, b, c }); }
    }
}
