// Stand-in for the Unity engine: the UI components, events and pointer events that the scripts use.
// Nothing is drawn; the host clicks buttons and presses pointers through these types.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) Engine.Guard(() => call());
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour { }

    public class Image : Graphic { }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public abstract class LayoutGroup : Behaviour { }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup { }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        private void OnEnable() { current = this; }

        /// <summary>Whether the host says the pointer is over a UI object.</summary>
        public bool IsPointerOverGameObject() { return Engine.pointerOverUI; }

        /// <summary>
        /// The pointer id is ignored in this stub, unlike Unity, which asks about that one pointer.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId) { return Engine.pointerOverUI; }
    }

    public class EventTrigger : MonoBehaviour
    {
        /// <summary>
        /// These are empty in this stub, unlike Unity, where each runs the entries added to the
        /// trigger for its event type.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
        public virtual void OnPointerClick(PointerEventData eventData) { }
    }
}
