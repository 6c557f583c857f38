// Stand-in for Unity's engine: a scene object with its components, tag, layer and active state.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        /// <summary>
        /// False for a prefab: an object made by the host while no scene is loaded.
        /// </summary>
        internal readonly bool inScene;

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            inScene = SceneManager.isLoaded;
            if (inScene)
            {
                Engine.objects.Add(this);
            }
        }

        public bool activeSelf => active;

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.parent;
                return active && (parent is null || parent.gameObject.activeInHierarchy);
            }
        }

        /// <summary>
        /// Deactivating stops the coroutines of this object and its children; the first activation
        /// runs Awake.
        /// </summary>
        public void SetActive(bool value)
        {
            if (destroyed)
            {
                throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            }
            if (active == value)
            {
                return;
            }
            active = value;
            if (value)
            {
                Engine.Awake(this);
            }
            else
            {
                Engine.StopCoroutines(script => script.transform.IsChildOf(transform));
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public Component GetComponent(Type type)
        {
            return components.Find(component => type.IsInstanceOfType(component));
        }

        /// <summary>
        /// Looks at this object first, then depth first at its active children.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            // Gives the object's own components even when it is inactive; Unity returns a
            // component only from an active object unless includeInactive is passed.
            T found = GetComponent<T>();
            if (found != null)
            {
                return found;
            }
            foreach (Transform child in transform.children)
            {
                if (child.gameObject.active)
                {
                    found = child.gameObject.GetComponentInChildren<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default;
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            Attach(component);
            Engine.Awake(this);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // Tags are not checked against a defined list: an unknown tag just finds nothing and
            // gives null, where Unity throws for a tag that is not defined.
            return Engine.objects.Find(gameObject => gameObject.tag == tag && gameObject.activeInHierarchy);
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message)
        {
        }
    }
}
