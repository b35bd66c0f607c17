// Stand-in for the Unity engine's scene loading (UnityEngine.SceneManagement). Register is this
// stand-in's own: the example program registers a builder for each scene name.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        public static void Register(string name, Action build)
        {
            builders[name] = build;
        }

        /// <summary>
        /// In the next frame the current scene's objects are destroyed and the registered builder
        /// makes the new scene; then the operation is done.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation operation = new AsyncOperation();
            operation.sceneName = sceneName;
            Engine.QueueLoad(operation);
            return operation;
        }

        internal static void Build(string sceneName)
        {
            builders[sceneName]();
        }
    }
}
