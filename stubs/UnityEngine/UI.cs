// Stand-in for Unity's UI, events and event-system types: written from the callers in src/ and the
// example host, not Unity's code. Nothing is drawn; the host clicks and reads these.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>Pointer down and up on an on-screen control.</summary>
    public class EventTrigger : MonoBehaviour
    {
        public UnityEvent onPointerDown = new UnityEvent();
        public UnityEvent onPointerUp = new UnityEvent();
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour { public Color color = Color.white; }
    public class Text : Graphic { public string text = ""; }
    public class Image : Graphic { public Sprite sprite; }
    public class RawImage : Graphic { public Texture texture; }

    public class Selectable : Behaviour { public bool interactable = true; }
    public class Button : Selectable { public UnityEvent onClick = new UnityEvent(); }
    public class Scrollbar : Selectable { public float size; }

    public class Slider : Selectable
    {
        public float minValue = 0, maxValue = 1;
        float current;
        public float value { get { return current; } set { current = Mathf.Clamp(value, minValue, maxValue); } }
    }

    public class ToggleGroup : Behaviour { internal readonly List<Toggle> toggles = new List<Toggle>(); }

    /// <summary>A toggle turned on turns the others of its group off.</summary>
    public class Toggle : Selectable
    {
        bool on;
        ToggleGroup toggleGroup;
        public ToggleGroup group
        {
            get { return toggleGroup; }
            set { toggleGroup = value; value.toggles.Add(this); }
        }
        public bool isOn
        {
            get { return on; }
            set
            {
                on = value;
                if (value && toggleGroup != null)
                    foreach (Toggle other in toggleGroup.toggles) if (other != this) other.on = false;
            }
        }
    }
}
