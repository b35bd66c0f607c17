// Stand-in for the Unity engine (UnityEngine): the engine's own part. Engine is this stand-in's
// driver (not a Unity type): the example program and the tests call Step to run frames, NewPrefab
// to make prefabs and Clear to empty the scene. It keeps the scene, runs the lifecycle methods and
// coroutines, copies objects for Instantiate and destroys objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static double time;
        internal static int frame;
        internal static readonly DateTime startClock = DateTime.Now;
        internal static readonly List<GameObject> roots = new List<GameObject>();

        private static bool inFrame;
        private static bool deferAwake;
        private static readonly List<Component> behaviours = new List<Component>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> pendingDestroys = new List<Object>();
        private static readonly List<AsyncOperation> pendingLoads = new List<AsyncOperation>();
        private static readonly Dictionary<Type, MethodInfo[]> methodCache = new Dictionary<Type, MethodInfo[]>();
        /// <summary>
        /// Only these four messages are ever called. Unity also calls OnEnable, OnDisable,
        /// OnDestroy, LateUpdate and FixedUpdate, and none of them run here.
        /// </summary>
        private static readonly string[] methodNames = { "Awake", "Start", "Update", "OnGUI" };

        /// <summary>
        /// Runs one frame: scene loads asked for in an earlier frame, Start, Update, coroutines,
        /// tweens, OnGUI, then the destroys asked for during the frame.
        /// </summary>
        public static void Step(float deltaTime)
        {
            frame++;
            time += deltaTime;
            Time.deltaTime = deltaTime;
            inFrame = true;
            LoadPendingScenes();
            foreach (Component component in behaviours.ToArray())
            {
                if (!component.started && IsRunning(component))
                {
                    component.started = true;
                    Call(component.start);
                }
            }
            foreach (Component component in behaviours.ToArray())
            {
                if (component.started && IsRunning(component))
                {
                    Call(component.update);
                }
            }
            RunCoroutines();
            DG.Tweening.DOTween.Step(deltaTime);
            foreach (Component component in behaviours.ToArray())
            {
                if (component.started && IsRunning(component))
                {
                    Call(component.onGUI);
                }
            }
            inFrame = false;
            Object[] destroys = pendingDestroys.ToArray();
            pendingDestroys.Clear();
            foreach (Object obj in destroys)
            {
                DestroyNow(obj);
            }
        }

        /// <summary>
        /// Makes a prefab: an object outside the scene. Objects parented under it leave the scene
        /// with it; Instantiate makes scene copies of it.
        /// </summary>
        public static GameObject NewPrefab(string name)
        {
            return new GameObject(name, false);
        }

        /// <summary>
        /// Destroys every scene object at once and ends all coroutines, tweens and pending scene
        /// loads. Engine time keeps running on.
        /// </summary>
        public static void Clear()
        {
            foreach (GameObject root in roots.ToArray())
            {
                DestroyNow(root);
            }
            pendingDestroys.Clear();
            pendingLoads.Clear();
            foreach (Coroutine coroutine in coroutines)
            {
                coroutine.done = true;
            }
            coroutines.Clear();
            DG.Tweening.DOTween.KillAll();
        }

        private static bool IsRunning(Component component)
        {
            return !component.destroyed && ((Behaviour)component).enabled && component.owner.activeInHierarchy;
        }

        private static void Call(Action method)
        {
            if (method == null)
            {
                return;
            }
            try
            {
                method();
            }
            catch (Exception e)
            {
                // As in Unity, an exception in a script is logged and the frame goes on.
                Report(e);
            }
        }

        internal static void Report(Exception e)
        {
            Console.Error.WriteLine(e);
        }

        internal static void AddRoot(GameObject obj)
        {
            obj.sceneRoot = true;
            roots.Add(obj);
        }

        internal static void Register(Component component)
        {
            if (!(component is MonoBehaviour))
            {
                return;
            }
            MethodInfo[] methods = Methods(component.GetType());
            component.awake = Bind(methods[0], component);
            component.start = Bind(methods[1], component);
            component.update = Bind(methods[2], component);
            component.onGUI = Bind(methods[3], component);
            behaviours.Add(component);
        }

        private static Action Bind(MethodInfo method, Component component)
        {
            return method == null ? null : (Action)method.CreateDelegate(typeof(Action), component);
        }

        private static MethodInfo[] Methods(Type type)
        {
            if (methodCache.TryGetValue(type, out MethodInfo[] found))
            {
                return found;
            }
            found = new MethodInfo[methodNames.Length];
            for (int i = 0; i < methodNames.Length; i++)
            {
                for (Type t = type; t != typeof(MonoBehaviour) && found[i] == null; t = t.BaseType)
                {
                    MethodInfo method = t.GetMethod(methodNames[i],
                        BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                        null, Type.EmptyTypes, null);
                    // Only void methods with no parameters are bound. A Start written as an
                    // IEnumerator, which Unity runs as a coroutine, is skipped here and never
                    // runs.
                    if (method != null && method.ReturnType == typeof(void))
                    {
                        found[i] = method;
                    }
                }
            }
            methodCache[type] = found;
            return found;
        }

        internal static void RunAwake(Component component)
        {
            if (deferAwake)
            {
                return;
            }
            component.awoken = true;
            Call(component.awake);
        }

        /// <summary>
        /// Runs Awake, once, for the components of obj and its children that are active in
        /// hierarchy.
        /// </summary>
        internal static void AwakeTree(GameObject obj)
        {
            if (deferAwake)
            {
                return;
            }
            foreach (Component component in obj.components.ToArray())
            {
                if (obj.activeInHierarchy && !component.awoken && !component.destroyed)
                {
                    RunAwake(component);
                }
            }
            if (!obj.activeInHierarchy)
            {
                return;
            }
            foreach (Transform child in obj.transform.children.ToArray())
            {
                AwakeTree(child.gameObject);
            }
        }

        internal static void SetParent(Transform transform, Transform parent)
        {
            GameObject obj = transform.gameObject;
            bool wasActive = obj.activeInHierarchy;
            if (transform.parentTransform is null)
            {
                roots.Remove(obj);
            }
            else
            {
                transform.parentTransform.children.Remove(transform);
            }
            transform.parentTransform = parent;
            if (parent is null)
            {
                AddRoot(obj);
            }
            else
            {
                parent.children.Add(transform);
            }
            bool nowActive = obj.activeInHierarchy;
            if (nowActive && !wasActive)
            {
                AwakeTree(obj);
            }
            else if (wasActive && !nowActive)
            {
                EndInactiveCoroutines();
            }
        }

        // ---- destroying ----

        internal static void Destroy(Object obj)
        {
            if (obj is null)
            {
                return;
            }
            if (inFrame)
            {
                // Calls made outside Step destroy at once, as in the tests or between frames.
                // Unity always waits for the end of the current frame before destroying.
                pendingDestroys.Add(obj);
            }
            else
            {
                DestroyNow(obj);
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                if (gameObject.destroyed)
                {
                    return;
                }
                Transform parent = gameObject.transform.parentTransform;
                if (parent is null)
                {
                    roots.Remove(gameObject);
                }
                else
                {
                    parent.children.Remove(gameObject.transform);
                }
                MarkDestroyed(gameObject);
            }
            else if (obj is Component component && !(component is Transform))
            {
                if (component.destroyed)
                {
                    return;
                }
                component.destroyed = true;
                component.owner.components.Remove(component);
            }
            else
            {
                // A Transform is ignored here without a message, while Unity logs an error when
                // asked to destroy one.
                return;
            }
            behaviours.RemoveAll(b => b.destroyed);
            EndInactiveCoroutines();
            DG.Tweening.DOTween.KillDead();
        }

        private static void MarkDestroyed(GameObject obj)
        {
            obj.destroyed = true;
            foreach (Component component in obj.components)
            {
                component.destroyed = true;
            }
            foreach (Transform child in obj.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        // ---- Instantiate ----

        /// <summary>
        /// Copies the tree of original as a new scene root. References inside the copy that
        /// point into the original tree are pointed at the copy; events start empty.
        /// </summary>
        internal static GameObject Copy(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CopyTree(original, null, map);
            AddRoot(root);
            foreach (Object copy in map.Values)
            {
                if (copy is Component component && !(component is Transform))
                {
                    Remap(component, map);
                }
            }
            AwakeTree(root);
            return root;
        }

        private static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            // The copy keeps the original's name. Unity's Instantiate appends "(Clone)" to it.
            GameObject copy = new GameObject(original.name, false);
            copy.tag = original.tag;
            copy.SetActiveFlag(original.activeSelf);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            map[original] = copy;
            map[original.transform] = copy.transform;
            if (!(parent is null))
            {
                copy.transform.parentTransform = parent;
                parent.children.Add(copy.transform);
            }
            foreach (Component component in original.components)
            {
                if (component is Transform || component.destroyed)
                {
                    continue;
                }
                Component componentCopy = (Component)component.CopyFields();
                componentCopy.awoken = false;
                componentCopy.started = false;
                copy.Attach(componentCopy);
                map[component] = componentCopy;
            }
            foreach (Transform child in original.transform.children)
            {
                CopyTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        private static void Remap(Component component, Dictionary<Object, Object> map)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(flags))
                {
                    object value = field.GetValue(component);
                    if (value is Object obj)
                    {
                        if (map.TryGetValue(obj, out Object copy))
                        {
                            field.SetValue(component, copy);
                        }
                    }
                    else if (value is UnityEventBase)
                    {
                        // Unity would copy the serialized persistent listeners of an event. Here
                        // they are lost.
                        field.SetValue(component, Activator.CreateInstance(value.GetType()));
                    }
                    else if (value is IList list && SceneObjectElement(value.GetType()) != null)
                    {
                        field.SetValue(component, RemapList(list, value.GetType(), map));
                    }
                }
            }
        }

        /// <summary>
        /// The element type of a List or array of GameObjects or components, else null.
        /// </summary>
        private static Type SceneObjectElement(Type type)
        {
            Type element = null;
            if (type.IsArray)
            {
                element = type.GetElementType();
            }
            else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                element = type.GetGenericArguments()[0];
            }
            if (element != null && (typeof(GameObject).IsAssignableFrom(element) || typeof(Component).IsAssignableFrom(element)))
            {
                return element;
            }
            return null;
        }

        private static IList RemapList(IList list, Type type, Dictionary<Object, Object> map)
        {
            IList result = type.IsArray
                ? Array.CreateInstance(type.GetElementType(), list.Count)
                : (IList)Activator.CreateInstance(type);
            for (int i = 0; i < list.Count; i++)
            {
                object item = list[i];
                if (item is Object obj && map.TryGetValue(obj, out Object copy))
                {
                    item = copy;
                }
                if (type.IsArray)
                {
                    result[i] = item;
                }
                else
                {
                    result.Add(item);
                }
            }
            return result;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner.destroyed || !owner.owner.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(owner, routine);
            coroutines.Add(coroutine);
            Resume(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine coroutine in coroutines)
            {
                if (ReferenceEquals(coroutine.owner, owner) && (routine == null || coroutine.routine == routine))
                {
                    coroutine.done = true;
                }
            }
        }

        /// <summary>
        /// Ends the coroutines of behaviours that are destroyed or no longer active in the scene.
        /// </summary>
        internal static void EndInactiveCoroutines()
        {
            foreach (Coroutine coroutine in coroutines)
            {
                if (coroutine.owner.destroyed || !coroutine.owner.owner.activeInHierarchy)
                {
                    coroutine.done = true;
                }
            }
        }

        private static void Resume(Coroutine coroutine)
        {
            bool more;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                more = false;
            }
            if (!more)
            {
                coroutine.done = true;
                // A coroutine waiting on this one goes on at once, as in Unity.
                foreach (Coroutine waiting in coroutines.ToArray())
                {
                    if (!waiting.done && waiting.wait == coroutine)
                    {
                        Resume(waiting);
                    }
                }
                return;
            }
            coroutine.wait = coroutine.routine.Current;
            coroutine.yieldFrame = frame;
            if (coroutine.wait is WaitForSeconds wait)
            {
                coroutine.resumeTime = time + wait.seconds;
            }
            else if (coroutine.wait is IEnumerator nested)
            {
                coroutine.wait = StartCoroutine(coroutine.owner, nested);
            }
        }

        private static bool IsReady(Coroutine coroutine)
        {
            if (frame <= coroutine.yieldFrame)
            {
                return false;
            }
            switch (coroutine.wait)
            {
                case WaitForSeconds _:
                    return time >= coroutine.resumeTime;
                case Coroutine other:
                    return other.done;
                case AsyncOperation operation:
                    return operation.isDone;
                // Any other yielded value, null included, resumes in the next frame. A yielded
                // IEnumerator was already turned into a Coroutine by Resume.
                default:
                    return true;
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!coroutine.done && IsReady(coroutine))
                {
                    Resume(coroutine);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- scene loading ----

        internal static void QueueLoad(AsyncOperation operation)
        {
            operation.queuedFrame = frame;
            pendingLoads.Add(operation);
        }

        private static void LoadPendingScenes()
        {
            foreach (AsyncOperation operation in pendingLoads.ToArray())
            {
                if (operation.queuedFrame >= frame)
                {
                    continue;
                }
                pendingLoads.Remove(operation);
                foreach (GameObject root in roots.ToArray())
                {
                    // Every root is destroyed. There is no exception for objects that Unity keeps
                    // across scene loads with DontDestroyOnLoad.
                    DestroyNow(root);
                }
                // As when Unity loads a scene, Awake runs after the whole scene is built.
                deferAwake = true;
                try
                {
                    SceneManager.Build(operation.sceneName);
                }
                finally
                {
                    deferAwake = false;
                }
                foreach (GameObject root in roots.ToArray())
                {
                    AwakeTree(root);
                }
                operation.Finish();
            }
        }
    }
}
