// Stand-in for the Unity engine (UnityEngine): GameObject, with its components, tag, activation and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool keepOnLoad;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            Engine.Objects.Add(this);
            transform = Attach(new Transform());
        }

        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        internal T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            Engine.Components.Add(component);
            return component;
        }

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            active = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component
        {
            T component = Attach(Activator.CreateInstance<T>());
            if (component is MonoBehaviour behaviour)
                Engine.SetState(behaviour, activeInHierarchy);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Objects.Find(o => o.tag == tag && o.activeInHierarchy);

        /// <summary>Calls methodName on each behaviour that has it, with value when it takes a parameter.</summary>
        public void SendMessage(string methodName, object value)
        {
            if (!activeInHierarchy)
                return;
            // A method name that no behaviour has is skipped silently here. Unity's default
            // requires a receiver and logs an error.
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
                if (!behaviour.destroyed)
                    Engine.Call(behaviour, methodName, value);
        }
    }
}
