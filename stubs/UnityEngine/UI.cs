// Stand-in for the Unity engine (UnityEngine): the UI components of UnityEngine.UI (Graphic, Image, Text, Slider, Button), UnityEvent of UnityEngine.Events and EventSystem of UnityEngine.EventSystems.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    public class Text : Graphic
    {
        public string text { get; set; }
        public int fontSize { get; set; }
    }

    public class Slider : MonoBehaviour
    {
        public float value { get; set; }
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick { get; } = new UnityEvent();
        public Graphic targetGraphic { get; set; }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction listeners;

        public void AddListener(UnityAction call) => listeners += call;

        public void Invoke() => listeners?.Invoke();
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>The scene's event system; whether the pointer is over a UI object is what the host said.</summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        void OnEnable() => current = this;

        public bool IsPointerOverGameObject() => Input.overUi;

        public bool IsPointerOverGameObject(int pointerId) => Input.overUi;
    }
}
