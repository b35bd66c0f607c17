// Stand-in for the Unity engine (UnityEngine): what a coroutine can wait on (Coroutine,
// WaitForSeconds, AsyncOperation). Engine resumes coroutines each frame after Update.
using System.Collections;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        internal object wait;
        internal int yieldFrame;
        internal double resumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    /// <summary>
    /// Resumes the coroutine in the first frame whose engine time has reached the wait's end.
    /// </summary>
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// A scene load asked for with SceneManager.LoadSceneAsync; done in the next frame.
    /// </summary>
    public class AsyncOperation
    {
        internal string sceneName;
        internal int queuedFrame;

        public bool isDone { get; private set; }

        internal void Finish()
        {
            isDone = true;
        }
    }
}
