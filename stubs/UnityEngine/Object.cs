// Stand-in for the Unity engine (UnityEngine): Object, the base of scene objects, components and
// assets (with Unity's "a destroyed object equals null"), ScriptableObject and the inspector
// attributes.
using System;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        internal virtual bool IsDestroyed
        {
            get { return false; }
        }

        public static GameObject Instantiate(GameObject original)
        {
            return Engine.Copy(original);
        }

        /// <summary>
        /// Copies a GameObject's tree, or the tree of a component's GameObject (giving back the
        /// copy's matching component).
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is Component component)
            {
                GameObject copy = Engine.Copy(component.gameObject);
                int index = component.gameObject.components.IndexOf(component);
                return (T)(Object)copy.components[index];
            }
            return (T)(Object)Engine.Copy((GameObject)(Object)original);
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        internal Object CopyFields()
        {
            return (Object)MemberwiseClone();
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.IsDestroyed;
            bool bNull = ReferenceEquals(b, null) || b.IsDestroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// A data asset; the game's tables derive from it and are filled by a JSON reader.
    /// </summary>
    public class ScriptableObject : Object
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}
