// Stand-in for the Unity engine (UnityEngine): assets (Sprite, Texture, clips, animator
// controllers, Material) and Resources, which gives blank placeholders since no art ships.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public class AnimationClip : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class RuntimeAnimatorController : Object
    {
    }

    /// <summary>
    /// A controller that plays another controller with some of its clips swapped, by name.
    /// </summary>
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        private readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public AnimationClip this[string name]
        {
            get { return clips.TryGetValue(name, out AnimationClip clip) ? clip : null; }
            set { clips[name] = value; }
        }
    }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }

        public Vector2 mainTextureOffset { get; set; }
    }

    public static class Resources
    {
        /// <summary>
        /// A blank asset of type T named after the last segment of path.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            T asset = Activator.CreateInstance<T>();
            asset.name = path.Substring(path.LastIndexOf('/') + 1);
            return asset;
        }

        /// <summary>
        /// No sprite sheets ship, so this is always empty.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            return new T[0];
        }
    }
}
