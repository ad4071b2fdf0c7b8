// Stand-in for Unity's UI (UnityEngine.UI) and event system (UnityEngine.EventSystems): the components keep
// what the scripts set (text, colour, sprite, fill amount, interactable) so the host can print the screen.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// Holds UI and pointer-event state as plain fields, with no layout, rendering or event
    /// dispatch.
    /// </summary>
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public Material material;
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public Type type;
        [SerializeField] float fill = 1;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class RawImage : MaskableGraphic { public Texture texture; }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
        public TextAnchor alignment;
    }

    public class Selectable : Behaviour { public bool interactable = true; public Graphic targetGraphic; }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class ScrollRect : Behaviour
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        public RectTransform content;
        /// <summary>
        /// vertical defaults to false in this stub, while Unity's ScrollRect scrolls both ways by
        /// default.
        /// </summary>
        public bool horizontal = true, vertical;
        public Vector2 velocity;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
    }

    public class Canvas : Behaviour { public int sortingOrder; }
    public class CanvasScaler : Behaviour { }
    public class GraphicRaycaster : Behaviour { }
    public class CanvasGroup : Behaviour { public float alpha = 1; public bool interactable = true, blocksRaycasts = true; }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current => Object.FindObjectOfType<EventSystem>();
        // False unless the host says the pointer is over the UI.
        public bool IsPointerOverGameObject() => Host.PointerOverUI;
        public bool IsPointerOverGameObject(int id) => Host.PointerOverUI;
    }

    public class BaseEventData { }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class PointerEventData : BaseEventData
    {
        public EventSystem eventSystem;
        public PointerEventData(EventSystem es) { eventSystem = es; }
        public Vector2 position;
        public RaycastResult pointerCurrentRaycast;
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData e); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData e); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData e); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData e); }
}
