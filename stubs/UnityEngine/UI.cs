// Part of the stand-in for the Unity engine: its UI (UnityEngine.UI) and TextMesh Pro (TMPro).
using System.Linq;
using UnityEngine;

namespace UnityEngine.UI
{
    /// <summary>A drawn UI element with a colour (white by default).</summary>
    public class Graphic : MonoBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    /// <summary>Legacy UI text.</summary>
    public class Text : Graphic
    {
        public virtual string text { get; set; }
    }

    /// <summary>A UI image.</summary>
    public class Image : Graphic
    {
    }

    /// <summary>A clickable UI button.</summary>
    public class Button : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }
}

namespace TMPro
{
    /// <summary>How TextMesh Pro text is aligned.</summary>
    public enum TextAlignmentOptions
    {
        Center
    }

    /// <summary>TextMesh Pro text; renderedWidth is measured from the visible text (rich-text tags dropped).</summary>
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text { get; set; }
        public float fontSize { get; set; } = 36f;
        public TextAlignmentOptions alignment { get; set; }
        public Vector4 margin { get; set; }

        /// <summary>Width of the longest visible line, at an average glyph advance of 0.5 em.</summary>
        public float renderedWidth
        {
            get
            {
                string visible = System.Text.RegularExpressions.Regex.Replace(text ?? "", "<[^>]*>", "");
                return visible.Split('\n').Max(line => line.Length) * fontSize * 0.5f;
            }
        }
    }

    /// <summary>TextMesh Pro text on a canvas.</summary>
    public class TextMeshProUGUI : TMP_Text
    {
    }

    /// <summary>TextMesh Pro text in the 3D scene.</summary>
    public class TextMeshPro : TMP_Text
    {
    }
}
