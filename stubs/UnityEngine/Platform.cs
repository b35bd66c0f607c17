// Stand-in for the Unity engine (UnityEngine): the platform around the game (Debug, Application,
// Screen) and the immediate-mode GUI used for the FPS label. Standard output is the screen;
// logs go to standard error.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public enum RuntimePlatform
    {
        Android,
        IPhonePlayer
    }

    public static class Application
    {
        // A blank 1x1 PNG image.
        private const string BlankPng = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=";

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// The folder named by PERSISTENT_DATA_PATH, else "ore" in the user's local application
        /// data; made when missing.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ore");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// The game's target device.
        /// </summary>
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static void OpenURL(string url)
        {
            Console.Out.WriteLine("(OpenURL) " + url);
        }

        /// <summary>
        /// Writes a blank image to the file in persistentDataPath (nothing is drawn here).
        /// </summary>
        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(Path.Combine(persistentDataPath, filename), Convert.FromBase64String(BlankPng));
        }
    }

    public static class Screen
    {
        public static int width
        {
            get { return 720; }
        }

        public static int height
        {
            get { return 1280; }
        }
    }

    public enum TextAnchor
    {
        UpperLeft
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>
        /// The text of the last label drawn (labels are not printed).
        /// </summary>
        public static string lastLabel { get; private set; }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            lastLabel = text;
        }
    }
}
