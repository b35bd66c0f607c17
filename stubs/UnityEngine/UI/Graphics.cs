// Stand-in for Unity's UI (UnityEngine.UI): Graphic, Text and Image. The screen is the console:
// a Text that is in the scene prints "object name: text" when its text changes to a value that it
// has not shown since its object last became visible.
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
        private string shown;

        /// <summary>
        /// Prints when it changes to a value that it has not shown since its object last became
        /// visible.
        /// </summary>
        public string text
        {
            get { return current; }
            set
            {
                current = value;
                if (value != shown && gameObject.activeInHierarchy)
                {
                    shown = value;
                    Console.Out.WriteLine(gameObject.name + ": " + RichTextTag.Replace(value ?? string.Empty, string.Empty));
                }
            }
        }

        /// <summary>
        /// Its object was hidden: what it showed is gone from the screen.
        /// </summary>
        internal void Hide()
        {
            shown = null;
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }

        public float fillAmount { get; set; } = 1f;
    }
}
