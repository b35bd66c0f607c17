// Stand-in for the Unity engine (UnityEngine): the built-in components the game uses besides UI
// (Renderer, Animator, AudioSource, CanvasGroup). Nothing is drawn or heard; they keep their
// state.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material ownMaterial;

        /// <summary>
        /// This renderer's own material, made on first use.
        /// </summary>
        public Material material
        {
            get
            {
                if (ownMaterial is null)
                {
                    ownMaterial = new Material();
                }
                return ownMaterial;
            }
        }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public float speed { get; set; } = 1f;

        /// <summary>
        /// No animation plays here.
        /// </summary>
        public void SetTrigger(string name)
        {
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public bool loop { get; set; }

        public void Play()
        {
        }

        /// <summary>
        /// A sound effect over what plays; nothing is heard here.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }
}
