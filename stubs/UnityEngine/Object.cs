// Stand-in for Unity's engine: the base of every engine object, with Unity's null test for
// destroyed objects, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        internal virtual bool isDestroyed => destroyed;

        /// <summary>
        /// As in Unity, a destroyed object compares equal to null.
        /// </summary>
        public static bool operator ==(Object x, Object y)
        {
            bool xIsNull = x is null || x.isDestroyed;
            bool yIsNull = y is null || y.isDestroyed;
            if (xIsNull || yIsNull)
            {
                return xIsNull && yIsNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return exists != null;
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Copies a GameObject with its children and components, named "Name(Clone)"; Awake runs at
        /// once on an active copy.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject is copied here, whereas Unity also accepts a component and returns
            // that component's copy on a clone of its whole object.
            GameObject source = original as GameObject;
            return Clone(source, source.transform.localPosition) as T;
        }

        /// <summary>
        /// The rotation is ignored here, while Unity applies it, and the position is set as the
        /// clone's local position, which equals its world position only while it has no parent.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Clone(original as GameObject, position) as T;
        }

        /// <summary>
        /// Takes effect at the end of the frame, or after t seconds of scaled time.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.Destroy(obj, t);
        }

        static GameObject Clone(GameObject source, Vector3 position)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(source, copies);
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = position;
            foreach (KeyValuePair<Object, Object> pair in copies)
            {
                if (pair.Key is MonoBehaviour script)
                {
                    CopyFields(script, (MonoBehaviour)pair.Value, copies);
                }
            }
            Engine.Awake(copy);
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(original.name);
            copy.tag = original.tag;
            copy.layer = original.layer;
            copy.active = original.active;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component component in original.components)
            {
                if (component is Transform)
                {
                    continue;
                }
                // A script starts as a new instance, its private fields from their initialisers.
                Component made = component is MonoBehaviour
                    ? (Component)Activator.CreateInstance(component.GetType(), true)
                    : component.Copy();
                copy.Attach(made);
                copies[component] = made;
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, copies).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static void CopyFields(MonoBehaviour original, MonoBehaviour copy, Dictionary<Object, Object> copies)
        {
            copy.enabled = original.enabled;
            // Only public fields are carried over here; Unity also copies private fields marked
            // SerializeField, which here keep their initialisers' values.
            foreach (FieldInfo field in original.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                field.SetValue(copy, Remap(field.GetValue(original), copies));
            }
        }

        /// <summary>
        /// References into the copied hierarchy point at the copy; arrays and lists are copied too.
        /// </summary>
        static object Remap(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object engineObject)
            {
                return copies.TryGetValue(engineObject, out Object copy) ? copy : value;
            }
            if (value is Array array)
            {
                Array copied = (Array)array.Clone();
                for (int i = 0; i < copied.Length; i++)
                {
                    copied.SetValue(Remap(copied.GetValue(i), copies), i);
                }
                return copied;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copied = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copied.Add(Remap(item, copies));
                }
                return copied;
            }
            return value;
        }
    }
}
