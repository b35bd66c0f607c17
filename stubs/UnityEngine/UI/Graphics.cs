// Stand-in for Unity's UI (UnityEngine.UI): Graphic, Text and Image. The screen is the console:
// a Text that is in the scene prints "object name: text" when its text changes.
using System;
using System.Text.RegularExpressions;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        private static readonly Regex RichTextTag = new Regex("</?(color|b|i|size)(=[^>]*)?>");
        private string current = string.Empty;

        public string text
        {
            get { return current; }
            set
            {
                if (value == current)
                {
                    return;
                }
                current = value;
                if (gameObject.activeInHierarchy)
                {
                    Console.Out.WriteLine(gameObject.name + ": " + RichTextTag.Replace(value ?? string.Empty, string.Empty));
                }
            }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }

        public float fillAmount { get; set; } = 1f;
    }
}
