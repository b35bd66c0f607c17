// Stand-in for the Unity engine (UnityEngine): GameObject, an object of the scene (or of a prefab)
// with a tag, an active flag, a Transform and components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps each object's components, active flag and Transform here, and passes root
    /// registration, component registration and awakening to Engine, which does the scene
    /// bookkeeping in this stub.
    /// </summary>
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool sceneRoot;
        internal bool destroyed;
        private bool active = true;
        private readonly Transform ownTransform;

        /// <summary>
        /// Makes a root object in the current scene.
        /// </summary>
        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            tag = "Untagged";
            ownTransform = new Transform();
            Attach(ownTransform);
            if (inScene)
            {
                Engine.AddRoot(this);
            }
        }

        public string tag { get; set; }

        public Transform transform
        {
            get { return ownTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !active)
                {
                    return false;
                }
                Transform parent = ownTransform.parent;
                return parent is null ? sceneRoot : parent.gameObject.activeInHierarchy;
            }
        }

        internal override bool IsDestroyed
        {
            get { return destroyed; }
        }

        internal void SetActiveFlag(bool value)
        {
            active = value;
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            active = value;
            if (value)
            {
                Engine.AwakeTree(this);
            }
            else
            {
                Engine.EndInactiveCoroutines();
                HideTexts();
            }
        }

        /// <summary>
        /// Tells the texts of this object and its children that they have left the screen.
        /// </summary>
        private void HideTexts()
        {
            foreach (Component component in components)
            {
                if (component is UI.Text text)
                {
                    text.Hide();
                }
            }
            foreach (Transform child in ownTransform.children)
            {
                child.gameObject.HideTexts();
            }
        }

        internal void Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
            Engine.Register(component);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            Component component = (Component)Activator.CreateInstance(componentType);
            Attach(component);
            if (activeInHierarchy)
            {
                Engine.RunAwake(component);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (!component.destroyed && component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Looks on this object first, then on its children depth-first, inactive ones included.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            // Inactive children are searched too, unlike Unity, whose GetComponentInChildren skips
            // inactive objects unless asked to include them.
            T found = GetComponent<T>();
            if (found != null)
            {
                return found;
            }
            foreach (Transform child in ownTransform.children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>
        /// The scene's objects that are active in hierarchy and carry the tag, in tree order.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that no object carries just gives an empty array in this stub, while Unity
            // throws when the tag is not defined in its tag list.
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject root in Engine.roots)
            {
                Collect(root, tag, found);
            }
            return found.ToArray();
        }

        private static void Collect(GameObject obj, string tag, List<GameObject> found)
        {
            if (!obj.activeInHierarchy)
            {
                return;
            }
            if (obj.tag == tag)
            {
                found.Add(obj);
            }
            foreach (Transform child in obj.ownTransform.children)
            {
                Collect(child.gameObject, tag, found);
            }
        }
    }
}
