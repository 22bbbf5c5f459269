// Stand-in for the Unity engine (UnityEngine): Object (destroyed objects equal null, Instantiate, Destroy, Find), ScriptableObject, Sprite, Material.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name
        {
            get => objectName;
            set => objectName = value;
        }

        /// <summary>A destroyed object equals null, as in Unity; otherwise references are compared.</summary>
        public static bool operator ==(Object a, Object b)
        {
            if (a is null || b is null)
                return (a is null || a.destroyed) && (b is null || b.destroyed);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, copies);
            copy.name = original.name + "(Clone)";
            foreach (Object made in copies.Values)
                if (made is Component && !(made is Transform))
                    Relink(made, copies);
            copy.transform.Attach(parent);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Refresh(copy);
            return copy;
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(source.name) { tag = source.tag, active = source.active };
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.rotation = source.transform.rotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                // This copy takes every field, private and unserialized fields included, and
                // shares lists and arrays with the original. Unity copies through serialization.
                var clone = (Component)component.MemberwiseClone();
                if (clone is MonoBehaviour behaviour)
                    behaviour.awoken = behaviour.started = behaviour.enabledNow = false;
                copies[component] = copy.Attach(clone);
            }
            foreach (Transform child in source.transform.children)
                Copy(child.gameObject, copies).transform.Attach(copy.transform);
            return copy;
        }

        /// <summary>Points a copy's GameObject and Component fields that name the original hierarchy at the copies.</summary>
        static void Relink(Object copy, Dictionary<Object, Object> copies)
        {
            for (Type type = copy.GetType(); type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (typeof(Object).IsAssignableFrom(field.FieldType) && field.GetValue(copy) is Object value && copies.TryGetValue(value, out Object replacement))
                        field.SetValue(copy, replacement);
        }

        /// <summary>Inside a frame the object goes at the frame's end; outside one, at once.</summary>
        public static void Destroy(Object obj)
        {
            if (Engine.InFrame)
                Engine.PendingDestroys.Add(obj);
            else
                Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Transform root = (target as GameObject)?.transform ?? ((Component)target).transform;
            while (!(root.parent is null))
                root = root.parent;
            root.gameObject.keepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

        /// <summary>
        /// Only components are searched here, so a GameObject type finds nothing, unlike Unity.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type) =>
            Engine.Components.Where(c => type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy).ToArray<Object>();
    }

    public class ScriptableObject : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
    }
}
