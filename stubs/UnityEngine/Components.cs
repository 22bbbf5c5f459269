// Stand-in for the Unity engine (UnityEngine): Component and the built-in components (Transform, Camera, Renderer, Rigidbody, Collider, Animation, CanvasGroup) and Collision.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public string tag
        {
            get => gameObject.tag;
            set => gameObject.tag = value;
        }

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    /// <summary>Positions only add up along the parents: rotation and scale don't move children.</summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        public Transform parent { get; private set; }

        public Vector3 position
        {
            get => parent is null ? localPosition : parent.position + localPosition;
            set => localPosition = parent is null ? value : value - parent.position;
        }

        /// <summary>
        /// Always the world x axis in this stub; in Unity it turns with the rotation.
        /// </summary>
        public Vector3 right => Vector3.right;
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public Transform Find(string childName) => children.Find(c => c.name == childName);

        public void SetParent(Transform p)
        {
            Vector3 world = position;
            Attach(p);
            position = world;
            Engine.Refresh(gameObject);
        }

        internal void Attach(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        /// <summary>
        /// Only subtracts the position, unlike Unity, which also undoes rotation and scale.
        /// </summary>
        public Vector3 InverseTransformPoint(Vector3 point) => point - position;

        public void Rotate(float x, float y, float z) => rotation = Quaternion.Euler(rotation.eulerAngles.x + x, rotation.eulerAngles.y + y, rotation.eulerAngles.z + z);
    }

    public class Camera : Component
    {
        public static Camera main => (Camera)Engine.Components.Find(c => c is Camera && c.tag == "MainCamera" && c.gameObject.activeInHierarchy);

        public Color backgroundColor { get; set; }

        /// <summary>A plain projection: the screen spans 10 units each way around the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 screen) =>
            transform.position + new Vector3((screen.x / Screen.width - 0.5f) * 10, (screen.y / Screen.height - 0.5f) * 10, screen.z);
    }

    public class Renderer : Component
    {
        Material created;

        public Material material => created ??= new Material();
    }

    /// <summary>MovePosition lands after the frame's FixedUpdate pass, as Unity's physics step does.</summary>
    public class Rigidbody : Component
    {
        internal static readonly List<Rigidbody> Moving = new List<Rigidbody>();
        Vector3 target;

        public void MovePosition(Vector3 position)
        {
            target = position;
            if (!Moving.Contains(this))
                Moving.Add(this);
        }

        internal static void ApplyMoves()
        {
            foreach (Rigidbody body in Moving)
                if (body != null)
                    body.transform.position = body.target;
            Moving.Clear();
        }
    }

    /// <summary>
    /// Has none of Unity's collider members.
    /// </summary>
    public class Collider : Component
    {
    }

    public class Collision
    {
        public Collision(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
    }

    /// <summary>The engine's animation isn't rebuilt here.</summary>
    public class Animation : Component
    {
        /// <summary>
        /// Does nothing here; in Unity it plays the default clip.
        /// </summary>
        public void Play()
        {
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1f;
        public bool blocksRaycasts { get; set; } = true;
    }
}
