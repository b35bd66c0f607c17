// Stand-in for the Unity engine (UnityEngine): Component, Behaviour, MonoBehaviour (lifecycle and
// coroutines, run by Engine) and Transform (parent, children, local position and scale).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;
        internal bool destroyed;
        internal bool awoken;
        internal bool started;
        internal Action awake;
        internal Action start;
        internal Action update;
        internal Action onGUI;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        internal override bool IsDestroyed
        {
            get { return destroyed; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting this calls no OnEnable or OnDisable, unlike Unity. Engine only reads it before
        /// Start, Update and OnGUI.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.StopCoroutines(this, routine);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this, null);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

        public Transform parent
        {
            get { return parentTransform; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// Moves this object under parent (null: to the scene's root). Positions are local only,
        /// so worldPositionStays changes nothing here.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            Engine.SetParent(this, parent);
        }
    }
}
