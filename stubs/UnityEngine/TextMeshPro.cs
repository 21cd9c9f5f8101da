// Stand-in for the TextMeshPro package (TMPro): text components and font assets as plain holders of
// what the scripts set; preferred size is a rough estimate from the text length and font size.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum AtlasPopulationMode { Static, Dynamic }
    public enum TextAlignmentOptions { Center, Bottom, Top, Left, Right }

    public class TMP_FontAsset : Object
    {
        public AtlasPopulationMode atlasPopulationMode;
        /// <summary>Without a font there is no face to load, so no asset is made.</summary>
        public static TMP_FontAsset CreateFontAsset(Font font) => font == null ? null : new TMP_FontAsset { name = font.name };
    }

    public static class ShaderUtilities
    {
        public static int ID_FaceDilate = 1;
        public static int ID_OutlineSoftness = 2;
    }

    public class TMP_Text : Graphic
    {
        [SerializeField] private string m_Text = "";
        private Material material;
        public string text { get => m_Text; set => m_Text = value ?? ""; }
        public float fontSize = 36;
        public TMP_FontAsset font;
        public TextAlignmentOptions alignment;
        public bool extraPadding, enableWordWrapping;
        public Material fontMaterial => material ??= new Material(Shader.Find("TextMeshPro/Distance Field"));

        public Vector2 GetPreferredValues(string text, float width, float height)
        {
            float textWidth = (text ?? "").Length * fontSize * 0.5f;
            int lines = width > 0 && !float.IsInfinity(width) ? (int)System.Math.Ceiling(textWidth / width) : 1;
            return new Vector2(System.Math.Min(textWidth, width), System.Math.Max(1, lines) * fontSize * 1.2f);
        }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
