// Stand-in for the Unity engine (UnityEngine): value types and helpers (Vector2, Vector3, Color,
// Rect, Mathf, Random, Time).
namespace UnityEngine
{
    /// <summary>
    /// Plain value holders and helpers with no operators; all random numbers come from one shared
    /// System.Random, which the seed setter replaces.
    /// </summary>
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y)
        {
            this.x = x;
            this.y = y;
            z = 0f;
        }

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red
        {
            get { return new Color(1f, 0f, 0f, 1f); }
        }

        public static Color white
        {
            get { return new Color(1f, 1f, 1f, 1f); }
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t)
        {
            if (t < 0f)
            {
                t = 0f;
            }
            else if (t > 1f)
            {
                t = 1f;
            }
            return a + (b - a) * t;
        }
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();
        private static int currentSeed;

        /// <summary>
        /// Setting the seed starts the sequence over from it.
        /// </summary>
        public static int seed
        {
            get { return currentSeed; }
            set
            {
                currentSeed = value;
                generator = new System.Random(value);
            }
        }

        public static float value
        {
            // NextDouble stays below 1, so this never returns 1, unlike Unity, whose Random.value
            // can.
            get { return (float)generator.NextDouble(); }
        }

        /// <summary>
        /// An int from min up to max, max excluded.
        /// </summary>
        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            // Max itself is never returned here, since NextDouble stays below 1, while Unity's
            // float Range includes max.
            return min + (max - min) * (float)generator.NextDouble();
        }
    }

    public static class Time
    {
        /// <summary>
        /// The step that the caller passed to the current frame.
        /// </summary>
        public static float deltaTime { get; internal set; }
    }
}
